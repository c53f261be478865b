namespace CoreUtils.DeviceMgr.Search {
using System;

using CoreUtils.DeviceMgr.Model;
using CoreUtils.DeviceMgr.Utility;

/// <summary>
/// Criteria based on one or more OSVersions
/// </summary>
public class Version : Key {
    /// <summary>the associated OSVersion</summary>
    private OSVersion version;

    /// <summary>OTHER OSVersion</summary>
    private static readonly Version OTHER = new Version(OSVersion.None);

    /// <summary>Constructor</summary>
    /// <param name="version">the esoociated version</param>
    public Version(OSVersion version) {
        // Passing OSVersion.None makes this node accept every version key.
        this.version = version;
    }
    #region Properties

    /// <summary>OSVersion equiv of OTHER</summary>
    public static Key Other {
        get { return OTHER; }
    }

    /// <summary>The value of this OS version key</summary>
    public OSVersion Value {
        get { return version; }
    }
    #endregion

    /// <summary>
    /// Determines if value is the equivalent of the specified OSVersion
    /// </summary>
    /// <param name="value"></param>
    /// <returns>true, if same; false, otherwise</returns>
    public override bool Match(object value) {
        return this.Equal(value);
    }

    /// <summary>
    /// Determines if value is the equivalent of the specified OSVersion
    /// </summary>
    /// <param name="value"></param>
    /// <returns>true, if same; false, otherwise</returns>
    public override bool Equal(object value) {
        // A value of any other key type is rejected before the wild-card test.
        if (value is Version) {
            Version ver = value as Version;
            
            /* when node version is None, it means wild-card everything below */
            if (this.version == OSVersion.None) {
                return true;
            }
            else {
                // Versions must be exactly the same; there is no ordering or range match.
                return this.version == ver.version;
            }
        }
        else {
            return false;
        }
    }
}

}
