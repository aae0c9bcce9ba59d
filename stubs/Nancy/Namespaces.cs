// Stand-in for Nancy (2.x is not served): the callers import these Nancy namespaces but call none of their members,
// so each holds one empty internal marker type to let the usings compile.
namespace Nancy.Extensions { internal static class NamespaceMarker { } }
namespace Nancy.Helpers { internal static class NamespaceMarker { } }
namespace Nancy.Json { internal static class NamespaceMarker { } }
namespace Nancy.TinyIoc { internal static class NamespaceMarker { } }
