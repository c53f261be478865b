/*
 * Holds one package's saved comment: its text and an enjoy flag, which may be unset.
 */
namespace DALMEVIA.PCSuit
{
    public class SavedCommentData
    {
        public string packageName;
        public bool? enjoy;
        public string content;
    }
}
