/*
 * Console harness that fetches live pages and prints what the download-path and info parsers
 * extract from them. Main runs only the download-path test for a single fixed page URL, then
 * blocks on Console.Read so the output stays visible. The other private methods are separate
 * experiments around regex extraction, description lookup and path joining that Main does not
 * call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Video
{
    class videoTest
    {
        public static void Main(string[] args)
        {
            videoTest.TestKu6DownloadPath();
            Console.Read();
        }

        private static void PrintCombinedPath()
        {
            // Path.Combine adds the platform separator only when the left part does not already
            // end with one, so on Windows this prints "d:/a\abc\c", mixing both slash styles.
            string combinedPath = Path.Combine(Path.Combine("d:/a", "abc"), "c");
            Console.WriteLine(combinedPath);
        }

        private static void PrintSampleText()
        {
            Console.WriteLine("【拍客");
        }

        /// <summary>
        /// Only the ParsePath call on the Ku6 parser produces output; each returned command prints
        /// its code, its title and then every URL on its own line.
        /// </summary>
        private static void TestKu6DownloadPath()
        {
            string pageUrl = "http://v.ku6.com/show/1YcCYpLOuG8LpxOh.html";
            string httpResponseContent = CoreUtils.Network.Utilitis.VideoUtil.GetHttpResponseContent(pageUrl);
            YoukuDownloadPathParser youkuDownloadPathParser = new YoukuDownloadPathParser();
            Video.VideoDownloadPathParser.TudouDownloadPathParser tudouDownloadPathParser = new Video.VideoDownloadPathParser.TudouDownloadPathParser();
            Video.VideoDownloadPathParser.Ku6DownloadPathParser ku6DownloadPathParser = new Video.VideoDownloadPathParser.Ku6DownloadPathParser();
            Video.VideoDownloadPathParser.RenRenDownloadPathParser renRenDownloadPathParser = new Video.VideoDownloadPathParser.RenRenDownloadPathParser();
            Video.VideoDownloadPathParser.SinaDownloadPathParser sinaDownloadPathParser = new Video.VideoDownloadPathParser.SinaDownloadPathParser();
            List<Video.VideoDownloadPathParser.DownloadCommand> downloadCommands = ku6DownloadPathParser.ParsePath(pageUrl, httpResponseContent);
            foreach (Video.VideoDownloadPathParser.DownloadCommand downloadCommand in downloadCommands)
            {
                Console.WriteLine(downloadCommand.code);
                Console.WriteLine(downloadCommand.Title);
                foreach (string url in downloadCommand.Url)
                {
                    Console.WriteLine(url);
                }
            }
        }

        private static void TestExtensionMatch()
        {
            // With group 1 around "\.mp4", the subject "bbs.mp4&ddd" yields ".mp4".
            string extension = videoTest.GetFirstGroup("(\\.mp4)", "bbs.mp4&ddd");
            Console.WriteLine(extension);
            Console.Read();
        }

        /// <summary>
        /// Returns null when there is no match, otherwise the first capture group of the first
        /// match; IgnorePatternWhitespace means any literal spaces in the pattern are ignored
        /// unless escaped.
        /// </summary>
        private static string GetFirstGroup(string matchRegex, string subject)
        {
            Match match = (new Regex(matchRegex, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace)).Match(subject);
            if (!match.Success)
            {
                return null;
            }
            return match.Groups[1].Value;
        }

        private static void TestYoukuDescription()
        {
            string pageUrl = "http://v.youku.com/v_playlist/f4383908o1p0.html";
            string httpResponseContent = CoreUtils.Network.Utilitis.VideoUtil.GetHttpResponseContent(pageUrl);
            // The pattern is matched in single-line mode, and the count is printed first so that
            // zero matches still shows output.
            List<string> regexAsSingleLine = CoreUtils.Network.Utilitis.VideoUtil.getRegexAsSingleLine("<meta name=\"description\" content=\"([^<>]*?)\"/?>", httpResponseContent);
            Console.WriteLine(regexAsSingleLine.Count);
            foreach (string description in regexAsSingleLine)
            {
                Console.WriteLine(description);
            }
            Console.Read();
        }

        private static void TestSinaInfo()
        {
            string pageUrl = "http://video.sina.com.cn/starshow/2010-05-08/18.html?opsubject_id=top1";
            string httpResponseContent = CoreUtils.Network.Utilitis.VideoUtil.GetHttpResponseContent(pageUrl);
            VideoParser videoParser = new VideoParser();
            List<Video.VideoParserTemplate.InfoPair> infoPairs = videoParser.ParseInfo(pageUrl, httpResponseContent);
            if (infoPairs.Count > 0)
            {
                foreach (Video.VideoParserTemplate.InfoPair infoPair in infoPairs)
                {
                    Console.WriteLine(infoPair.Name);
                    foreach (string regex in infoPair.Regex)
                    {
                        Console.WriteLine(regex);
                    }
                    foreach (string result in infoPair.Result)
                    {
                        // Results longer than 50 characters are cut to their first 50, e.g. a
                        // 120-character capture prints characters 0 through 49.
                        if (result.Length <= 50)
                        {
                            Console.WriteLine(result);
                        }
                        else
                        {
                            Console.WriteLine(result.Substring(0, 50));
                        }
                    }
                }
            }
            Console.Read();
        }

        /// <summary>
        /// Singleline lets "." span newlines, and each match adds its group 1 value; no matches
        /// gives an empty list, and a pattern without a first group adds empty strings.
        /// </summary>
        internal static List<string> getRegexAsSingleLine(string Pattern, string Content)
        {
            List<string> results = new List<string>();
            foreach (Match match in Regex.Matches(Content, Pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                results.Add(match.Groups[1].Value);
            }
            return results;
        }
    }
}
