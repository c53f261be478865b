/*
 * Declares a static class whose Descriptor field the static constructor sets to null, and whose
 * RegisterAllExtensions method adds nothing to the registry it receives.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  public static class Audio {

    #region Extensions
    internal static readonly object Descriptor;
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    static Audio() {
      Descriptor = null;
    }
  }
  
}

#endregion Designer generated code
