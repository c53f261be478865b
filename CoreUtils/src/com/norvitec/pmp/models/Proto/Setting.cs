/*
 * Provides a static descriptor slot and an extension hook for Setting messages; the slot is set to
 * null when the type initializes, and registration changes nothing.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models.Proto {
    #region Messages

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.473")]
    public static class Setting {
        #region Static variables
        /// <summary>
        /// Readonly, so the null assigned in the static constructor is the only value it ever
        /// holds.
        /// </summary>
        internal static readonly object Descriptor;
        #endregion
        #region Extensions
        /// <summary>
        /// The empty body never reads the registry, so even a null argument returns without error.
        /// </summary>
        public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
        }
        #endregion
        #region Static constructor
        static Setting() {
            Descriptor = null;
        }
        #endregion
        
    }
    #endregion
    
}

#endregion Designer generated code
