/*
 * Holds the queue of account moves that MoveContactTask drains, plus a progress handler.
 */
namespace MoveTaskModels
{
    using System;
    using System.Collections.Generic;
    using DALMEVIA.PCSuit.View.Contacts;

    internal class MoveTaskItem
    {
        public List<MoveAccountGroup> MoveList;
        public System.EventHandler<MoveProgress.MoveProgressEventArgs> ImportProgressEvent;
    }
}
