/*
 * Declares a callback that receives a list of music items and two flags.
 */
using System.Collections.Generic;
using DALMEVIA.PCSuit.Music;

namespace ImportDelegates
{
    internal delegate void ItemsChangedHandler(List<MusicFileItemInfo> existItem, bool pre, bool next);
}
