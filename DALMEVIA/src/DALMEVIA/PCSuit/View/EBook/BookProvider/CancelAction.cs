/*
 * Shared mutable flag; every holder of the reference sees Cancel change.
 */
namespace DALMEVIA.PCSuit.View.EBook.BookProvider
{
    public class CancelAction
    {
        public bool Cancel = false;
    }
}
