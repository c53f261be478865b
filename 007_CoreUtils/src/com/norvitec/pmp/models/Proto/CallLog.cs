namespace com.norvitec.pmp.models.Proto {
  /// <summary>
  /// Empty schema holder: RegisterAllExtensions adds nothing and Descriptor is always null.
  /// </summary>
  public static class CallLog {
    #region Extension registration
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void RegisterAllExtensions(Google.ProtocolBuffers.ExtensionRegistry registry) {
    }
    #endregion
    #region Descriptor
    internal static readonly object Descriptor;
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static CallLog() {
      Descriptor = null;
    }
    #endregion
  }
}
