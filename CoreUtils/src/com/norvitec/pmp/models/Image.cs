/*
 * Exposes a static Descriptor that is set to null and a RegisterAllExtensions method that
 * registers nothing.
 */
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp.models {
  public static class Image {
    internal static readonly object Descriptor;
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    static Image() {
      Descriptor = null;
    }
  }
}
