using DALMEVIA.PCSuit;
using StatusEvents;

namespace FileTransferEvents
{
    /// <summary>
    /// File transfer task status event arg
    /// </summary>
    internal class ResourceTaskEventArgs : TaskStatusEventArgs
    {
        
    }
}
