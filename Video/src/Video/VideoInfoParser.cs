/*
 * Fills each info template from the factory by running its regexes as a chain over the page
 * content, then appends an "infoKey" pair for the URL.
 */
using System;
using System.Collections.Generic;
using Video.VideoParserTemplate;
using CoreUtils.Network.Utilitis;
using System.Security.Permissions;

namespace Video
{
    [Serializable()]
    public class VideoInfoParser : IVideoInfoParser
    {
        public List<InfoPair> ParseInfo(string QueryUrl, string QueryContext)
        {
            List<InfoPair> infoTemplateList = VideoInfoTemplateFactory.GetVideoInfoTemplate(QueryUrl, QueryContext);
            if (infoTemplateList != null)
            {
                foreach (InfoPair infoTemplate in infoTemplateList)
                {
                    List<string> context = new List<string>();
                    context.Add(QueryContext);
                    // Each regex runs on every string the previous regex produced, and all matches
                    // are flattened into one list. If any stage matches nothing, the list is empty
                    // from then on.
                    foreach (string regex in infoTemplate.Regex)
                    {
                        List<string> tempContext = new List<string>();
                        foreach (string c in context)
                        {
                            List<string> matchValue = VideoUtil.getRegexAsSingleLine(regex, c);
                            tempContext.AddRange(matchValue);
                        }
                        context = tempContext;
                    }

                    // Result holds the matches from the last regex in the chain, or the whole
                    // content if the template has no regexes.
                    infoTemplate.Result = context;
                }
            }

            InfoPair infoKey = new InfoPair("infoKey", new List<string>() {""}, 
                new List<string>() { VideoInfoTemplateFactory.GetInfoKey(QueryUrl,"")});

            // When the factory returns null, the method returns null and the infoKey pair is not
            // added.
            if (infoTemplateList != null && infoKey != null)
            {
                infoTemplateList.Add(infoKey);
            }

            return infoTemplateList;
        }
    }
}
