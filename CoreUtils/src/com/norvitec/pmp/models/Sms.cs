/*
 * Defines a static holder whose Descriptor is always null and whose extension registration adds
 * nothing.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  
  public static class Sms {

    #region Static variables
    internal static readonly object Descriptor;
    #endregion
    #region Extensions
    /// <summary>
    /// Leaves the registry unchanged, because no extensions are defined here.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static constructor
    static Sms() {
      // Assigned only here, so every reader of Descriptor gets null.
      Descriptor = null;
    }
    #endregion
  }
  
  #endregion Designer generated code
}
