/*
 * Extracts the text between a start marker and an end marker, searching case-insensitively but
 * returning the slice from the original, unlowered string. JustAfter uses the first start marker
 * and LastJustAfter the last one. Both return null when the start marker is absent and "" when any
 * exception occurs, such as a null argument.
 */
using System;

namespace DALMEVIA.PCSuit
{
    public static class StringUtil
    {
        public static string JustAfter(String str,String strstart,String strend)
        {
            String ret=str;
            try
            {
                
                    str=str.ToLower();
                    strstart=strstart.ToLower();
                    strend =strend.ToLower();
                    int istart=str.IndexOf(strstart);
                    if(istart < 0)
                        return null;
                    istart+=strstart.Length;
                    // Example: ("Name=Bob;Age=3", "name=", ";") lowers to "name=bob;age=3"; istart
                    // is 0+5=5, the ';' is at 8, so ilen is 3 and the result is "Bob". With no end
                    // marker, the slice runs to the end of the string.
                    int iend=str.IndexOf(strend,istart);
                    int ilen;
                    if(iend >0)
                        ilen = iend-istart;
                    else
                        ilen=str.Length-istart;
                    return ret.Substring(istart,ilen);
            }		
            catch(Exception )
            {
                return "";
            }
        }
        public static string LastJustAfter(String str,String strstart,String strend)
        {
            String ret=str;
            try
            {
                
                str=str.ToLower();
                strstart=strstart.ToLower();
                strend =strend.ToLower();
                // The only difference from JustAfter: the last start marker is used, and the end
                // marker is still the first one after it.
                int istart=str.LastIndexOf(strstart);
                if(istart < 0)
                    return null;
                istart+=strstart.Length;
                int iend=str.IndexOf(strend,istart);
                int ilen;
                if(iend >0)
                    ilen = iend-istart;
                else
                    ilen=str.Length-istart;
                return ret.Substring(istart,ilen);
            }		
            catch(Exception )
            {
                return "";
                }
        }
    }
}
