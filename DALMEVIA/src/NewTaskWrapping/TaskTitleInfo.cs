/*
 * Carries a single public title string and has no behaviour.
 */
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.View;


namespace NewTaskWrapping
{
    class TaskTitleInfo
    {
        public string title;
    }
}
