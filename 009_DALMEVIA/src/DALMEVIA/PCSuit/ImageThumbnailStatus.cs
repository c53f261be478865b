using System.Runtime.Serialization.Json;
using System.Drawing.Imaging;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Common;
using System.Diagnostics.Contracts;
using DALMEVIA.PCSuit.Common.Task;
using CoreUtils.DAL.Base;
using taglib = TagLib;
using CoreUtils.Network.HTTP.v2;
using DALMEVIA.PCSuit.Adapter.Photo.Model;
using DALMEVIA.PCSuit.Model;
using Newtonsoft.Json.Linq;
using DALMEVIA.PCSuit.Adapter.Music;
using DALMEVIA.PCSuit.Common.Libary;
using DALMEVIA.PCSuit.Util;
using System.Runtime.CompilerServices;
using DALMEVIA.PCSuit.Adapter.Photo.Model.Event;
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
