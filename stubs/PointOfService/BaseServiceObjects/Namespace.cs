// Stand-in for Microsoft POS for .NET (assembly Microsoft.PointOfService), which no package registry serves:
// the namespace Microsoft.PointOfService.BaseServiceObjects, which the code names in a using but takes no type
// from. A namespace shows in an assembly only through a type, hence this empty one.

namespace Microsoft.PointOfService.BaseServiceObjects
{
    internal static class NamespaceMarker
    {
    }
}
