using System;
using System.Windows.Forms;
using PopupNotice;

namespace AutoRunNorviTec
{
    /// <summary>
    /// The helper that runs beside the suite: polls the popup service through PopupScheduler and
    /// shows its notices. The scheduler calls back from timer threads; every callback is handed to
    /// the UI thread here.
    /// </summary>
    static class Program
    {
        private static Control mUiThread;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            mUiThread = new Control();
            mUiThread.CreateControl();
            PopupScheduler.GetInstance(OnSchedulerMessage).StartCycle();
            Application.Run();
        }

        private static void OnSchedulerMessage(CallbackMessageEventArgs args)
        {
            mUiThread.BeginInvoke(new MessageHandler(HandleMessage), args);
        }

        private static void HandleMessage(CallbackMessageEventArgs args)
        {
            PopupScheduler scheduler = PopupScheduler.GetInstance(OnSchedulerMessage);
            switch (args.Operation)
            {
                case OpearationType.CREATE_WIN:
                    scheduler.CreatePopupWindow(args.Argument as PopWinObject);
                    break;
                case OpearationType.SHOW_WIN:
                    scheduler.ShowPopup();
                    break;
                case OpearationType.CLOSE_WIN:
                    scheduler.ClosePopup();
                    break;
            }
        }
    }
}
