/*
 * Offers a RegisterAllExtensions hook that adds nothing to the registry, and a Descriptor field
 * that stays null.
 */
using pb = global::Google.ProtocolBuffers;
#region Designer generated code

namespace com.norvitec.pmp.models.Proto {
  public static class App {
    #region Static variables
    internal static readonly object Descriptor = null;
    #endregion
    #region Extensions
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
  }
}

#endregion Designer generated code
