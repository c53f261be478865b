/*
 * Enum of two values: Path is 1 and Reader is 2.
 */
using System.Windows.Forms;
using System.IO;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.View.EBook
{
	public enum EBookReaderType { Path = 1, Reader }
}
