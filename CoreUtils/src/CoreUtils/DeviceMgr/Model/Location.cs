/*
 * Pairs a LocationType with a path string to say where a driver or ADB file set lives; ADB and
 * Driver each hold one Location. Both values are stored unchanged and can be replaced through the
 * setters.
 */
namespace CoreUtils.DeviceMgr.Model
{
    public class Location
    {
        #region Field

        /// <summary>
        /// 路径类型.
        /// </summary>
        private LocationType type;

        /// <summary>
        /// 路径.
        /// </summary>
        private string path;

        #endregion

        #region Poperty

        /// <summary>
        /// 路径类型.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.LocationType".</value>
        public LocationType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// 路径.
        /// </summary>
        /// <value>类型是"System.String".</value>
        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// 初始化"Location"实例.
        /// </summary>
        /// <param name="type">路径类型</param>
        /// <param name="path">路径</param>
        public Location(LocationType type, string path)
        {
            // Neither value is checked, so a null or empty path is accepted here.
            this.type = type;
            this.path = path;
        }

        #endregion
    }
}
