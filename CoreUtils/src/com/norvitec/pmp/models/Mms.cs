/*
 * Offers an extension registration hook that registers nothing and an internal Descriptor that the
 * static constructor sets to null, so it stays null.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  public static class Mms {
    
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    internal static readonly object Descriptor;
    #endregion
    #region Descriptor
    static Mms() {
      Descriptor = null;
    }
    #endregion
  }
  
}
