/*
 * Offers a static holder with an extension-registration hook and a Descriptor set to null in its
 * static constructor; it declares no messages.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  public static class Base {
    /// <summary>
    /// Takes a registry but adds nothing to it, since no extensions are declared here.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #region Static variables
    internal static readonly object Descriptor;
    static Base() {
      Descriptor = null;
    }
    #endregion
  }
  
  #region Messages
  #endregion
  
}

#endregion Designer generated code
