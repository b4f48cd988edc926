// Stand-ins for the namespaces Bralavo.Duang, DistancesSpace and DuSystem: the app only names them in using
// directives, so each holds one empty type for the namespace to exist.
namespace Bralavo.Duang
{
    public static class DuangNamespace
    {
    }
}

namespace DistancesSpace
{
    public static class DistancesSpaceNamespace
    {
    }
}

namespace DuSystem
{
    public static class DuSystemNamespace
    {
    }
}
