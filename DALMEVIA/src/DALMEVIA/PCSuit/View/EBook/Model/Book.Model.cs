/*
 * Enums describing a book: state, content kind, license kind and file format, each starting at 0.
 */
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.View.EBook.Model
{
	public enum BookState { Unknown = 0, Updating, Part, Completed }

	public enum ContentType { Content = 0, Link }

	public enum LicenseType { Authorised = 0, Piracy }

	public enum BookFormat
	{
		TXT = 0,
		JAR,
		UMD,
		CHM,
		EPUB,
		FB2,
		LIT,
		LRF,
		MOBI,
		PDB,
		PDF,
		PMLZ,
		RB,
		RTF,
		TCR
	}
}
