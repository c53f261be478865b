/*
 * Lists photo formats, numbered JPG 0, BMP 1, PNG 2, GIF 3.
 */
namespace DALMEVIA.PCSuit.View.Photo.Import
{
	public enum PhotoFormat
	{
		JPG,
		BMP,
		PNG,
		GIF
	}
}
