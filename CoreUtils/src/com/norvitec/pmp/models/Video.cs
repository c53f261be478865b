/*
 * Provides a static Video holder whose extension registration adds nothing and whose Descriptor is
 * set to null, with compiler warnings for missing XML docs and obsolete members turned off.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  public static class Video {
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    internal static readonly object Descriptor;
    #endregion
    static Video() {
      Descriptor = null;
    }
  }
}

#endregion Designer generated code
