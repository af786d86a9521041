// Namespaces that src/ only names in a using; each holds one internal placeholder type so that it exists in the Stubs assembly.
namespace MEC
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityExtensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Thinksquirrel.WireframeTetrahedralization
{
    internal static class NamespaceMarker
    {
    }
}

namespace Gameplay
{
    internal static class NamespaceMarker
    {
    }
}

namespace Base.Runtime
{
    internal static class NamespaceMarker
    {
    }
}

namespace Base.Popup
{
    internal static class NamespaceMarker
    {
    }
}

namespace UMM
{
    internal static class NamespaceMarker
    {
    }
}

namespace DataSheetLabRunTime.DataSheet
{
    internal static class NamespaceMarker
    {
    }
}
