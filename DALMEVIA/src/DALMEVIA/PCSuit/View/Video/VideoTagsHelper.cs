/*
 * Converts between a semicolon-joined tag string and a tag list, and sets or clears the star and
 * new marker tags in that list. GetTags appends the "all" tag after splitting, and CombineTags
 * strips it again, removes duplicates and sorts before joining, so a stored string never contains
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALMEVIA.PCSuit.View.Video
{
    public class VideoTagsHelper
    {
        public const string ALL = "all";
        public const string STAR = "star";
        public const string NEW = "new";
        public const string SEPARATOR = ";";

        public static List<string> GetTags(string tags)
        {
            var allTags = new List<string>();
            if (!string.IsNullOrEmpty(tags))
            {
                // RemoveEmptyEntries drops blanks left by doubled or trailing separators, so
                // "b;;a;" yields b and a, and then all is appended.
                allTags.AddRange(tags.Split(new string[] { VideoTagsHelper.SEPARATOR }, StringSplitOptions.RemoveEmptyEntries));
            }
            allTags.Add(ALL);
            return allTags;
        }

        public static string CombineTags(List<string> tagList)
        {
            if (tagList == null || tagList.Count == 0)
            {
                // Null, not an empty string, for missing input; a list holding only "all" gives an
                // empty string instead.
                return null;
            }

            var otherTags = new List<string>();
            foreach(var tag in tagList)
            {
                if (!otherTags.Contains(tag) && tag != ALL)
                {
                    otherTags.Add(tag);
                }
            }
            // Sorting makes the stored string independent of list order: star, all, new, star
            // becomes "new;star".
            otherTags.Sort();
            return string.Join(SEPARATOR, otherTags.ToArray());
        }

        public static void CombineStarTag(bool starred, ref List<string> tags)
        {
            // Adds or removes the tag so its presence matches the flag; the list must not be null.
            if (starred && !tags.Contains(STAR))
            {
                tags.Add(STAR);
            }
            else if (!starred && tags.Contains(STAR))
            {
                tags.Remove(STAR);
            }
        }

        public static void CombineNewTag(bool isNew, ref List<string> tags)
        {
            if (isNew && !tags.Contains(NEW))
            {
                tags.Add(NEW);
            }
            else if (!isNew && tags.Contains(NEW))
            {
                tags.Remove(NEW);
            }
        }

        public static bool IsNewTagged(List<string> tags)
        {
            // A null or empty list counts as untagged rather than throwing.
            if (tags == null || tags.Count == 0)
            {
                return false;
            }
            return tags.Contains(NEW);
        }

        public static bool IsStarTagged(List<string> tags)
        {
            if (tags == null || tags.Count == 0)
            {
                return false;
            }
            return tags.Contains(STAR);
        }
    }
}
