/*
 * Carries two public flags, hasUpdate and autoUpdate, set by the constructor and writable
 * afterwards.
 */
#region Using directives


#endregion

using System.Resources;
namespace UpdateStatus
{
    /// <summary>
    /// 版本信息
    /// </summary>
    class UpdateState
    {
        public bool hasUpdate;
        public bool autoUpdate;

        public UpdateState(bool _hasUpdate, bool _autoUpdate)
        {
            this.hasUpdate = _hasUpdate;
            this.autoUpdate = _autoUpdate;
        }
    }
}
