using pb = global::Google.ProtocolBuffers;
#region Designer generated code

namespace com.norvitec.pmp.models.Proto {
  public static class Bookmark {
    #region Static variables
    /// <summary>
    /// Holds no schema. Bookmark and Bookmarks read it only to run this class's setup first.
    /// </summary>
    internal static readonly object Descriptor = null;
    #endregion
    #region Extensions
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
  }
}

#endregion Designer generated code
