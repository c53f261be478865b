using System;
using System.Collections.Generic;

namespace App.Video
{
    using Video = DALMEVIA.PCSuit.Video;

    /// <summary>
    /// Video list operations on the phone; each completes through its event.
    /// </summary>
    interface IVideoAdapter
    {
        void QueryVideoList();
        void EditVideoList(List<Video> videoList);
        void DeleteVideoList(List<Video> idList);
        event EventHandler<QueryResultEventArgs> QueryCompleted;
        event EventHandler<OperationResultEventArgs> DeleteCompleted;
        event EventHandler<OperationResultEventArgs> EditCompleted;
    }
}
