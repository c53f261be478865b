using System.Net.Sockets;
using System.Windows.Forms;
using DALMEVIA.PCSuit.UIEventProcessor;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.Model.Settings;
using CoreUtils.Common;
using Newtonsoft.Json;
using PCSuitLibary.DataStruct;
using SmsPages;
using DALMEVIA.PCSuit.View.PCSuitMessageBox;

namespace TaskRequests
{
    /// <summary>
    /// A task command: which task type, the action to apply and the task id. The type stays
    /// Undefine unless it is set.
    /// </summary>
    class TaskRequest
    {
        public PCSuitLibary.DataStruct.TaskTypeID.TasksType type = PCSuitLibary.DataStruct.TaskTypeID.TasksType.Undefine;
        public string action;
        public string id;
    }
}
