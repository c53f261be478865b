/*
 * Lists photo import task states, numbered from NEW 0 to REMOVED 7.
 */
namespace DALMEVIA.PCSuit.View.Photo.Import
{
	internal enum ImportTaskState
	{
		NEW,
		DOWNLOADING,
		DOWNLOADED,
		DOWNLOAD_ERROR,
		TRANSFERRING,
		TRANSFERRED,
		TRANSFER_ERROR,
		REMOVED
	}
}
