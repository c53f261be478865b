/*
 * Request to import songs by integer id, with two flags and a target list name.
 */
namespace MusicImport.Requests
{
	internal class SongImportRequest
	{
		public int[] ids;

		public bool network;

		public bool kuwo;

		public string listname;
	}
}
