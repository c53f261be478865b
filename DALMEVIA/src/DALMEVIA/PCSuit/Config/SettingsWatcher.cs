/*
 * Holds two empty settings-event handlers; neither sets e.Cancel, so saves and changes they
 * receive proceed.
 */
using System.ComponentModel;
using System.Configuration;

namespace DALMEVIA.PCSuit.Properties
{
    internal sealed class SettingsWatcher
    {
        private void SettingsSavingEventHandler(object d, CancelEventArgs e)
        {
        }

        private void SettingChangingEventHandler(object d, SettingChangingEventArgs e)
        {
        }
    }
}
