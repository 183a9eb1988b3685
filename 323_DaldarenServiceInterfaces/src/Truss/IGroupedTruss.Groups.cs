using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces.Packages;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;

namespace Daldaren.ServiceInterfaces.Truss
{
    /// <summary>
    /// The groups a truss of a grouping belongs to (part 204's truss header keeps them; part 329's
    /// reports read the delivery and production groups).
    /// </summary>
    public partial interface IGroupedTruss
    {
        /// <summary>The ID the grouping knows the truss by.</summary>
        Guid GroupedTrussID { get; }

        /// <summary>The package the truss is shipped in, if any.</summary>
        IPackageEntity SelectedPackage { get; set; }

        /// <summary>The production group that holds the truss, if any.</summary>
        ITrussGroupEntity ParentProductionTrussGroup { get; set; }

        /// <summary>The delivery group that holds the truss, if any.</summary>
        ITrussGroupEntity ParentDeliveryTrussGroup { get; set; }

        /// <summary>The option groups that hold the truss.</summary>
        IList<IOptionTrussGroup> ParentOptionTrussGroups { get; set; }
    }
}
