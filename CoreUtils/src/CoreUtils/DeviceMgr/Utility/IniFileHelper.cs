/*
 * Reads an INI-style file line by line and collects the key names of one section; GetDriverFiles
 * uses this to list the entries of the SourceDisksFiles section, as found in driver INF files.
 * Load checks the path before an instance exists, and each scan opens the file again.
 */
namespace CoreUtils.DeviceMgr.Utility
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class IniFileHelper
    {
        private string iniFileName;

        public static IniFileHelper Load(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException();
            }

            if (!File.Exists(path))
            {
                throw new FileNotFoundException();
            }

            return new IniFileHelper(path);
        }

        private IniFileHelper(string path)
        {
            iniFileName = path;
        }

        /// <summary>
        /// Matches headers by prefix "[section", so "[SourceDisksFiles.amd64]" is also read, and
        /// every matching section is scanned. Lines starting with ';' and lines without '=' are
        /// skipped, each key is the trimmed text before the first '=', and a key seen twice is kept
        /// once, in first-seen order.
        /// </summary>
        private void scanKeys(string section, List<string> keys)
        {
            string sectionHeader = string.Format("[{0}", section);
            StreamReader sr = new StreamReader(iniFileName);
            string line = sr.ReadLine();
            while(line != null)
            {
                if (line.StartsWith(sectionHeader))
                {
                    line = sr.ReadLine();
                    // A section ends at the next line starting with '['; that line is not read
                    // past, so the outer loop checks it as a header too.
                    while (line != null && !line.StartsWith("["))
                    {
                        if (!line.StartsWith(";") && line.Contains("="))
                        {
                            int index = line.IndexOf('=');
                            string key = line.Substring(0, index).Trim();
                            if (!keys.Contains(key))
                            {
                                keys.Add(key);
                            }
                        }
                        line = sr.ReadLine();
                    }
                }
                else
                {
                    line = sr.ReadLine();
                }
            }
            sr.Close();
        }

        public List<string> GetDriverFiles()
        {
            List<string> files = new List<string>();
            scanKeys("SourceDisksFiles", files);
            return files;
        }
    }
}
