using System.ComponentModel;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace DALMEVIA.PCSuit.Properties
{
    /// <summary>
    /// Holds empty handlers whose signatures fit the settings saving and setting-changing events,
    /// so nothing here cancels or alters a save.
    /// </summary>
    internal sealed class SettingsWatcher
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SettingsSavingEventHandler(object d, CancelEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SettingChangingEventHandler(object d, SettingChangingEventArgs e)
        {
        }
    }
}
