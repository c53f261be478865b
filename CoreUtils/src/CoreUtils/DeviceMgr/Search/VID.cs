namespace CoreUtils.DeviceMgr.Search {
using CoreUtils.DeviceMgr.Model;
using CoreUtils.DeviceMgr.Utility;

/// <summary>
/// Criteria based on one or  more VIDs
/// </summary>
public class VID : Key {
    /// <summary>the associated vid</summary>
    private string vid;

    /// <summary>OTHER VID</summary>
    private static readonly VID OTHER = new VID(string.Empty);

    #region Properties

    /// <summary>VID equiv of OTHER</summary>
    public static Key Other {
        get { return OTHER; }
    }

    /// <summary>The value of this VID key</summary>
    public string Value {
        get { return vid; }
    }
    #endregion

    /// <summary>Constructor</summary>
    /// <param name="vid">the associated vid</param>
    public VID(string vid) {
        // The value is stored as given; null turns this node into a wild-card.
        this.vid = vid;
    }

    /// <summary>
    /// Determines if value is the equivalent of the specified VID
    /// </summary>
    /// <param name="value"></param>
    /// <returns>true, if same; false, otherwise</returns>
    public override bool Match(object value) {
        return this.Equal(value);
    }

    /// <summary>
    /// Determines if value is the equivalent of the specified VID
    /// </summary>
    /// <param name="value"></param>
    /// <returns>true, if same; false, otherwise</returns>
    public override bool Equal(object value) {
        // A non-VID value is rejected even by the wild-card node.
        if (value is VID) {
            VID vid = value as VID;

            /* when node vid is null, it means wild-card everything below */
            if (this.vid == null) {
                return true;
            }
            else {
                // Case-insensitive, so "18D1" and "18d1" match.
                return string.Compare(vid.vid, this.vid, true) == 0;
            }
        }
        else {
            return false;
        }
    }
}

}
