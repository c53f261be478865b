namespace CoreUtils.DeviceMgr.Search {
using CoreUtils.DeviceMgr.Model;
using CoreUtils.DeviceMgr.Utility;

/// <summary>
/// Criteria based on one or more PID
/// </summary>
public class PID : Key {
    /// <summary>the associated pid</summary>
    private string pid;

    /// <summary>OTHER PID</summary>
    private static readonly PID OTHER = new PID(string.Empty);

    /// <summary>Constructor</summary>
    /// <param name="pid">the associated pid</param>
    public PID(string pid) {
        // The value is stored as given; null makes this node match every PID.
        this.pid = pid;
    }
    #region Properties

    /// <summary>PID equiv of OTHER</summary>
    public static Key Other {
        get { return OTHER; }
    }

    /// <summary>The value of this PID key</summary>
    public string Value {
        get { return pid; }
    }
    #endregion

    /// <summary>
    /// Determines if value is the equivalent of the specified pid
    /// </summary>
    /// <param name="value"></param>
    /// <returns>true, if same; false, otherwise</returns>
    public override bool Match(object value) {
        return this.Equal(value);
    }

    /// <summary>
    /// Determines if value is the equivalent of the specified PID
    /// </summary>
    /// <param name="value"></param>
    /// <returns>true, if same; false, otherwise</returns>
    public override bool Equal(object value) {
        // A non-PID value never matches, not even against the wild-card or OTHER node.
        if (value is PID) {
            PID pid = value as PID;
            
            /* when node pid is null, it means wild-card everything below */
            if (this.pid == null) {
                return true;
            }
            else {
                // Case-insensitive, so "4EE7" and "4ee7" select the same node.
                return string.Compare(this.pid, pid.pid, true) == 0;
            }
        }
        else {
            return false;
        }
    }
}

}
