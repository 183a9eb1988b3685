// Namespaces that the strongback input command (TrussDesignEngine/Commands/InputStrongbackCommand.cs)
// imports, which no part that is built holds, and of which it uses no type; each holds one empty
// class so that the using directives compile. Daldaren.Job.v3 makes a namespace Daldaren.Job, which
// the crash recovery handler's Job would find first: that file names the job class by an alias.

namespace LormeNix.YardPlan.BusinessEntities
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace OptiWIN
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace Daldaren.API
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace LormeNix.TrussSnapServices.BusinessEntities
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace Daldaren.DeveloperUtilities
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace LormeNix.Libraries.BusinessLogic.DataManagement
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace LormeNix.CommonAPI.BusinessManagement
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace Daldaren.EntityManager.Options
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace LormeNix.TrussSnapServices
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace LormeNix.LumberRadar.Vendor
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace Daldaren.Job.v3
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace LormeNix.Configurations.Assumptions
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace LormeNix.Common.SecurityLogic.Entity
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace ImicroGateway.BusinessServices
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagement
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace Daldaren.Performance.PointSelection
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace LormeNix.CommonAPI.Interfaces
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.Performance
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace Shared.BusinessEntitiesFactory.Mappers
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace Daldaren.DXFConverters
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace LormeNix.MPS.Defaults
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

namespace LormeNix.MPS.Library
{
    internal static class StrongbackNamespaceMarker
    {
    }
}

// The command imports this type's static members (using static) and uses none.
namespace Daldaren.Interfaces.Helpers
{
    internal interface ICommandHelper
    {
    }
}
