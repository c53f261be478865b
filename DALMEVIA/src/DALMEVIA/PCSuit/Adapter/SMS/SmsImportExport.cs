/*
 * Writes a list of text messages to a plain-text file, one block per message: a sender label, a
 * tab, the short date and time, then the body. The public Export creates the folder and the file
 * and hands the writer to the private overload, which formats each message. Any exception goes to
 * the global handler, and the public method then returns false.
 */
using System.IO;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Properties;
using System.Collections.Generic;


namespace DALMEVIA.PCSuit.Adapter.SMS
{
    class SmsImportExport
    {
        internal static bool Export(List<DALMEVIA.PCSuit.SMS> smsList, string filePath)
        {
            bool ok = false;
            try
            {
                string dir = Path.GetDirectoryName(filePath);

                if(!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);

                // FileMode.Create overwrites an existing file; Encoding.Default writes in the
                // system's ANSI code page rather than UTF-8.
                using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (StreamWriter writer = new StreamWriter(stream, System.Text.Encoding.Default))
                    {
                        Export(writer, smsList);
                    }
                }
                ok = true;
            }
            catch (System.Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
                
            }
            return ok;
        }

        private static void Export(StreamWriter writer, List<DALMEVIA.PCSuit.SMS> smsList)
        {
            if (smsList != null)
            {
                foreach (DALMEVIA.PCSuit.SMS sms in smsList)
                {
                    string msg = null;
                    if (sms != null)
                    {  
                        // Received messages are labelled with the contact name, or with the raw
                        // address when no contact matches; other message types and null entries
                        // produce no output.
                        if (sms.type == DALMEVIA.PCSuit.SMS.Type.Received)
                        {
                            string contactName = DALMEVIA.PCSuit.ContactsInfoProvider.GetInstance().GetPersonNameByPhone(sms.address);
                            if (contactName == null)
                            {
                                contactName = sms.address;
                            }

                            msg = contactName + "\t" + sms.date.ToShortDateString() + " " + sms.date.ToShortTimeString()
                                + "\r\n" + sms.body + "\r\n";
                        }
                        else if (sms.type == DALMEVIA.PCSuit.SMS.Type.Sent || sms.type == DALMEVIA.PCSuit.SMS.Type.SendPending || sms.type == DALMEVIA.PCSuit.SMS.Type.Undelivered)
                        {
                            msg = ResourcesSMS.Me + "\t" + sms.date.ToShortDateString() + " " + sms.date.ToShortTimeString()
                                + "\r\n" + sms.body + "\r\n";
                        }
                    }

                    // The text already ends in CRLF and WriteLine adds another, leaving one blank
                    // line between entries.
                    if (msg != null)
                        writer.WriteLine(msg);
                }
            }
        }
    }
}
