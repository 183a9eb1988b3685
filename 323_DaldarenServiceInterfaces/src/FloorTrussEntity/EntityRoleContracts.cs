// Entity roles that part 006's floor truss implements and parts 004, 088, 185, 186, 204 and 332 name
// too; no part declares them (`ICarbonStoreMass` and `IBearingUpdateEntity` are beside the
// outlooker contracts, `AutoFrame/OutlookerContracts.cs`). Declared partial, with no members: no built caller calls one through
// them yet, and a part that calls one adds it beside its caller.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A truss that the automation XML validation writes out (part 332).
    /// </summary>
    public partial interface IAutomationXmlTrussOutput
    {
    }

    /// <summary>
    /// An entity whose elevation a ledger's input is measured from.
    /// </summary>
    public partial interface ILedgerElevationReferenceObject
    {
    }

    /// <summary>
    /// A truss whose profile, and its entities', may be reversed (part 088's auto-frame).
    /// </summary>
    public partial interface IModifyProfileAndEntities
    {
        /// <summary>
        /// Turns the truss end for end, with the entities it carries (part 088 reverses a gap's
        /// truss and, by a second call, puts it back).
        /// </summary>
        void ReverseEntityAndChildrenProfiles();
    }

    /// <summary>
    /// An entity grouped with others of a truss set (part 088).
    /// </summary>
    public partial interface ITrussSetGroupingEntity
    {
    }

    /// <summary>
    /// An entity whose connection details the model extractor gathers (part 185).
    /// </summary>
    public partial interface IContainConnectionDetails
    {
        /// <summary>
        /// Adds the entity's connections to other entities of the model to the map, under the
        /// entity's ID (the model extractor hands each truss its connecting walls from it).
        /// </summary>
        void AddConnectionDetails(System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.IEnumerable<LormeNix.TrussBase.ConnectionDetails>> connectionDetailsMap);
    }
}

namespace Daldaren.ServiceInterfaces.AutoDimension
{
    /// <summary>
    /// A truss the auto-dimensioning dimensions (part 186).
    /// </summary>
    public partial interface IAutoDimensionableTruss
    {
        /// <summary>
        /// The points of the truss's top chord and bottom chord profiles (extended to the ends)
        /// that its dimensions are taken from (part 204's truss header has them; part 186's truss
        /// report sizes its fonts by their extents).
        /// </summary>
        void GetDimensioningProfilePoints(out LormeNix.Geometry.Point2D[] tcPoints, out LormeNix.Geometry.Point2D[] bcPoints);
    }
}

namespace Daldaren.ServiceInterfaces.Estimation.LinearEntity
{
    /// <summary>
    /// An entity estimated by its length.
    /// </summary>
    public partial interface ILinearEntityEstimate
    {
        /// <summary>The drawing masks the entity may be estimated under.</summary>
        System.Collections.Generic.IEnumerable<Daldaren.Shared.Mask> PossibleEntityMasks { get; }

        /// <summary>Whether the entity is estimated.</summary>
        bool IsValid { get; }

        /// <summary>The length the entity is estimated by.</summary>
        float Length { get; }
    }
}

namespace Daldaren.Interfaces
{
    /// <summary>
    /// An entity the search and replace finds and changes.
    /// </summary>
    public partial interface ISearchAndReplaceEntity
    {
    }
}

namespace Daldaren.Shared
{
    /// <summary>
    /// An entity the material reports list (parts 186, 088 and 204).
    /// </summary>
    public partial interface IReportable
    {
        /// <summary>The entity's rows of the reports (the wall report reads them, the entity
        /// managers hand them out per entity).</summary>
        Daldaren.ServiceInterfaces.ReportTableCollection GetReportData();
    }
}
