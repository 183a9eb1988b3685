// LormeNix.Framework, which no part holds: the entity type manager (part 240) imports these namespaces and calls none of their types; these classes only let them exist.
namespace LormeNix.Framework
{
    public static class FrameworkNamespace
    {
    }
}

namespace LormeNix.Framework.BusinessManagers
{
    public static class FrameworkBusinessManagersNamespace
    {
    }
}

namespace LormeNix.Framework.BusinessManagerConfiguration
{
    public static class FrameworkBusinessManagerConfigurationNamespace
    {
    }
}
