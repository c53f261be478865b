// Stands in for the Descriptors, DescriptorProtos and FieldAccess namespaces of the protobuf
// runtime: the generated files only name them in using directives. A namespace is only visible
// from another assembly when it holds a type, hence one empty internal type each.
namespace Google.ProtocolBuffers.Descriptors
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Google.ProtocolBuffers.DescriptorProtos
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Google.ProtocolBuffers.FieldAccess
{
    internal static class NamespacePlaceholder
    {
    }
}
