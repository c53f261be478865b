/*
 * Callback signature that reports progress of reading Gmail or Outlook data.
 */
namespace DALMEVIA.PCSuit
{
	public delegate void ReadingGmailOutlookProgressCallBack (bool isAuthenticated, bool isSuccess, string message, float percentage, bool isCanceled);
}
