/*
 * Lists e-book import task states, numbered from NEW 0 to REMOVED 7.
 */
namespace DALMEVIA.PCSuit.View.EBook.Import
{
	internal enum EBookImportTaskState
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
