/*
 * Carries a task request's type, action name and id. type stays TasksType.Undefine until it is
 * set.
 */
using System.Net.Sockets;
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Model;
using CoreUtils.Common;
using Newtonsoft.Json;
using SmsPages;

namespace TaskRequests
{
    class TaskRequest
    {
        public DALMEVIA.PCSuit.TaskTypeID.TasksType type = DALMEVIA.PCSuit.TaskTypeID.TasksType.Undefine;
        public string action;
        public string id;
    }
}
