/*
 * Mutable holder carrying a single public title string, with no behavior.
 */
using System;
using DALMEVIA.PCSuit.View.Video;

namespace Titles
{ 
    class TitleInfo
    {
         public String title;
    }
}
