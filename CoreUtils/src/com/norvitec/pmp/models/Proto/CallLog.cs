/*
 * Gives the CallLog proto namespace an extension hook that registers nothing and a descriptor that
 * is null.
 */
namespace com.norvitec.pmp.models.Proto {
  public static class CallLog {
    #region Extension registration
    public static void RegisterAllExtensions(Google.ProtocolBuffers.ExtensionRegistry registry) {
    }
    #endregion
    #region Descriptor
    internal static readonly object Descriptor;
    static CallLog() {
      Descriptor = null;
    }
    #endregion
  }
}
