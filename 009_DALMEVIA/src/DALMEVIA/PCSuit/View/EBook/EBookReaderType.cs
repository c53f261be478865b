using System.Windows.Forms;
using DALMEVIA.PCSuit.Common;
using System.IO;
using CoreUtils.Common;
using DALMEVIA.PCSuit.View.EBook.BookStore;

namespace DALMEVIA.PCSuit.View.EBook
{
	/// <summary>
	/// Path is 1, so the default value 0 matches no member.
	/// </summary>
	public enum EBookReaderType { Path = 1, Reader }
}
