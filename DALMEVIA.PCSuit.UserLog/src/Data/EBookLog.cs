namespace DALMEVIA.PCSuit.UserLog.Data
{
    /// <summary>
    /// How many e-books the phone holds; made by DataLogHelper.GenerateEBookLog.
    /// </summary>
    public class EBookLog : UserLogBase
    {
        public int count;

        public override string GetClassName()
        {
            return LogConstant.Data.EBOOK;
        }
    }
}
