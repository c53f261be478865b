using System.Windows.Forms;
using DALMEVIA.PCSuit;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.UIEventProcessor;
using PCSuitLibary.DataOverView;
using PCSuitLibary.DataStruct;


namespace NewTaskWrapping
{
    /// <summary>
    /// Title text record for a new task.
    /// </summary>
    class TaskTitleInfo
    {
        public string title;
    }
}
