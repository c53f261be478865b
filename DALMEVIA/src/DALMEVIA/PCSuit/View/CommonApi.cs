/*
 * Gives callers one entry point for opening the settings dialog and for switching the main form's
 * tab. SwitchTab turns a Tabs value into an operation string carried by a CallbackMessageEventArgs
 * and passes it to the MainForm given to the constructor, which is the only state the class keeps.
 * OpenSetting maps the caller's Setting value by name onto FormSettings.Setting and shows that
 * dialog modally.
 */
using System;
using System.Windows.Forms;

namespace DALMEVIA.PCSuit.View
{
    public class CommonApi
    {
        /// <summary>
        /// Application tabs
        /// </summary>
        public enum Tabs
        {
            /// <summary>
            /// Welcome
            /// </summary>
            WELCOME,

            /// <summary>
            /// Contact
            /// </summary>
            CONTACT,

            /// <summary>
            /// SMS
            /// </summary>
            SMS,

            /// <summary>
            /// Application
            /// </summary>
            APP,

            /// <summary>
            /// Music
            /// </summary>
            MUSIC,

            /// <summary>
            /// Video
            /// </summary>
            VIDEO,

            /// <summary>
            /// EBook
            /// </summary>
            EBOOK,

            /// <summary>
            /// Photo
            /// </summary>
            PHOTO
        }

        /// <summary>
        /// Initialize Commond API
        /// </summary>
        /// <param name="form">Main Form</param>
        public CommonApi(MainForm form)
        {
            // The form is stored without a null check, so a null form makes SwitchTab throw at the
            // OnMessage call.
            this.mForm = form;
        }

        /// <summary>
        /// Open setting dialog
        /// </summary>
        /// <param name="setting">Setting Type</param>
        public void OpenSetting(Setting setting)
        {
            FormSettings settingForm = new FormSettings();
            settingForm.WindowState = FormWindowState.Normal;
            settingForm.StartPosition = FormStartPosition.CenterParent;
            // The conversion goes by member name, ignoring case, so each Setting value needs a
            // FormSettings.Setting member of the same name, or Enum.Parse throws
            // ArgumentException.
            settingForm.OpenSetting((FormSettings.Setting)Enum.Parse(typeof(FormSettings.Setting), setting.ToString(), true));
            // ShowDialog blocks until the user closes the dialog, so OpenSetting returns only
            // after that.
            settingForm.ShowDialog();
        }

        /// <summary>
        /// Switch tab page
        /// </summary>
        /// <param name="tab">Tab</param>
        public void SwitchTab(Tabs tab)
        {
            CallbackMessageEventArgs arg = null;
            // Each case builds a message with a null payload, and only the Operation string
            // differs; for example, Tabs.MUSIC yields "toMusicTab".
            switch (tab)
            {
                case Tabs.WELCOME:
                    arg = new CallbackMessageEventArgs(null);
                    arg.Operation = "toWelcomeTab";
                    break;
                case Tabs.CONTACT:
                    arg = new CallbackMessageEventArgs(null);
                    arg.Operation = "toContactTab";
                    break;
                case Tabs.SMS:
                    arg = new CallbackMessageEventArgs(null);
                    arg.Operation = "toSmsTab";
                    break;
                case Tabs.APP:
                    arg = new CallbackMessageEventArgs(null);
                    arg.Operation = "toApptTab";
                    break;
                case Tabs.MUSIC:
                    arg = new CallbackMessageEventArgs(null);
                    arg.Operation = "toMusicTab";
                    break;
                case Tabs.VIDEO:
                    arg = new CallbackMessageEventArgs(null);
                    arg.Operation = "toVideoTab";
                    break;
                case Tabs.EBOOK:
                    arg = new CallbackMessageEventArgs(null);
                    arg.Operation = "toEBookTab";
                    break;
                case Tabs.PHOTO:
                    arg = new CallbackMessageEventArgs(null);
                    arg.Operation = "toPhotoTab";
                    break;
            }
            // arg stays null only for a value outside the eight named members, such as (Tabs)8,
            // and then no message is sent.
            if (arg != null)
            {
                this.mForm.OnMessage(arg);
            }
        }

        /// <summary>
        /// The form that receives every tab-switch message.
        /// </summary>
        private MainForm mForm;
    }
}
