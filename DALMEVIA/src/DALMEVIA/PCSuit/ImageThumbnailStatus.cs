/*
 * Defines the three progress states of an image thumbnail query: StillQuerying while it runs,
 * Finished when done, and Invalid as the third outcome.
 */
using System.Runtime.Serialization.Json;
using System.Drawing.Imaging;
using CoreUtils.Common;
using System.Diagnostics.Contracts;
using taglib = TagLib;
using DALMEVIA.PCSuit.Model;
using Newtonsoft.Json.Linq;
using DALMEVIA.PCSuit.Adapter.Music;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

//Photo

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Progress of a thumbnail query.
    /// </summary>
    enum ImageThumbnailStatus
    {
        StillQuerying,
        Finished,
        Invalid,
    };
}
