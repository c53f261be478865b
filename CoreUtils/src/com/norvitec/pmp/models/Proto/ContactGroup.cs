/*
 * Static holder with an extension registration hook that registers nothing and a Descriptor field
 * that its static constructor sets to null.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
namespace com.norvitec.pmp.models.Proto {
  public static class ContactGroup {
    
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    internal static readonly object Descriptor;
    #endregion
    #region Descriptor
    static ContactGroup() {
      Descriptor = null;
    }
    #endregion
  }
}

#endregion Designer generated code
