/*
 * Holds task summary data: a count, bandwidth as text, a flag that starts false, and a
 * ProgressInfo in firstInfo.
 */
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.View;

namespace TaskSummaries
{
    class TaskSummary
    {
        public int count;
        public string bandwidth;
        public bool isShowNotAllTaskSuccess = false;
        public FirstTaskWrapping.ProgressInfo firstInfo;
    }
}
