/*
 * Writes SMS messages to a text file, one block per message with a sender label, the short date
 * and time, and the body. SaveSmsList creates any missing folder, overwrites an existing file and
 * writes with Encoding.Default. On any exception it hands the error to the global handler and
 * returns false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Properties;

namespace SmsExport
{
     class SmsExporter2
     {
        /// <summary>
        /// Holds no state; the class's work is done by its static methods.
        /// </summary>
        public SmsExporter2()
        {

        }
         /// <summary>
         /// 生成txt格式的短信
         /// </summary>
         /// <param name="smsList"></param>
         /// <param name="filePath"></param>
         internal static bool SaveSmsList(List<DALMEVIA.PCSuit.SMS> smsList, string filePath)
         {
             try
             {
                 string dirName = Path.GetDirectoryName(filePath);
                 if (!Directory.Exists(dirName))
                 {
                     Directory.CreateDirectory(dirName);
                 }
                 //生成
                 using (FileStream fs = new FileStream(filePath , FileMode.Create, FileAccess.ReadWrite))
                 {
                     //使用TXT本身编码方式
                     using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                     {
                         // The using blocks flush and close the writer and the stream before true
                         // is returned.
                         WriteSmsList(sw, smsList);
                     }
                 }
                 return true;
             }
             catch (Exception ex)
             {
                 DALMEVIA.PCSuit.GlobalException.GetInstance().Handle(ex);
                 return false;
             }
         }



         private static void WriteSmsList(StreamWriter sw, List<DALMEVIA.PCSuit.SMS> smsList)
         {
             // A null list leaves an empty file.
             if (smsList != null)
             {
                 string strCache;
                 foreach (DALMEVIA.PCSuit.SMS sms in smsList)
                 {
                     strCache = null;
                     //合并联系人以后可能出现短信合并记录为空的情况
                     if (sms != null)
                     {
                         if (sms.type == DALMEVIA.PCSuit.SMS.Type.INBOX)
                         {
                             // Inbox messages are labeled with the contact name found by address,
                             // or with the address itself when no name is found.
                             string name = ContactsInfoProvider.GetInstance().GetPersonNameByPhone(sms.address);
                             if (name == null)
                             {
                                 name = sms.address;
                             }
                             strCache = name + "\t" + sms.date.ToShortDateString() + " " + sms.date.ToShortTimeString() + Environment.NewLine + sms.body + Environment.NewLine;
                         }
                         else if (sms.type == DALMEVIA.PCSuit.SMS.Type.SENT ||
                             sms.type == DALMEVIA.PCSuit.SMS.Type.QUEUED ||
                             sms.type == DALMEVIA.PCSuit.SMS.Type.FAILED)
                         {
                             // Sent, queued and failed messages share the ResourcesSMS.Me label;
                             // all other types produce no output.
                             strCache = ResourcesSMS.Me + "\t" + sms.date.ToShortDateString() + " " + sms.date.ToShortTimeString() + Environment.NewLine + sms.body + Environment.NewLine;
                         }
                     }

                     if (strCache != null)
                     {
                         // strCache already ends with a newline, so WriteLine leaves a blank line
                         // between messages.
                         sw.WriteLine(strCache);
                     }
                 }
             }
         }
     }
}
