// Contracts the wood wall (part 204) takes on, under the namespaces its declarations name. No
// caller reached so far calls a member of them; each gains the members its callers read as they
// come in.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>An entity whose elevation is drawn as a common wall's (parts 186 and 204).</summary>
    public interface IElevationViewCommonWall
    {
        /// <summary>Whether the wall's elevation is drawn from its right end (its x mirrored).</summary>
        bool StartsAtRightEnd { get; }

        /// <summary>The elevation x (point, segment, outline) measured from the wall's other end.</summary>
        float MirrorElevation(float x);

        Daldaren.Geometry.FPoint MirrorElevation(Daldaren.Geometry.FPoint point);

        Daldaren.Geometry.LineSeg MirrorElevation(Daldaren.Geometry.LineSeg segment);

        Daldaren.Geometry.PolygonN MirrorElevation(Daldaren.Geometry.PolygonN polygon);

        Daldaren.Geometry.Polygon4 MirrorElevation(Daldaren.Geometry.Polygon4 polygon);

        /// <summary>Takes the wall's plan (its local frame) to the drawing's and back (part 204's parts).</summary>
        Daldaren.Geometry.PlanViewTransformer PlanViewTransformer { get; }
    }

    /// <summary>An entity drawn in an elevation at an offset of its own (parts 006 and 204).</summary>
    public interface IElevationViewOffset
    {
    }

    /// <summary>An entity that fills the tool windows (framing display, plan properties).</summary>
    public interface IToolWindowDisplay
    {
    }

    /// <summary>An entity the engineering review goes through (parts 006, 134 and 204).</summary>
    public interface IReviewable
    {
        /// <summary>
        /// Where the entity stands in the engineering review (part 134 keeps it over an analysis
        /// that leaves the design status as it was).
        /// </summary>
        EntityReviewStatus ReviewStatus { get; set; }
    }

    /// <summary>A wall that writes its automation XML (parts 204 and 332).</summary>
    public interface IAutomationXmlWallOutput
    {
        /// <summary>
        /// The wall's automation XML, with the parts the filter names.
        /// </summary>
        LormeNix.Utilities.XmlComparison.XmlComparableBase GetXmlWallOuput(XmlWallOutputTypes outputValueTypes);
    }

    /// <summary>An entity that hands out the data two jobs are compared by (parts 204 and 332).</summary>
    public partial interface IComparisonDataProvider
    {
    }

    /// <summary>A wall's entity that carries a label set up by the wall (its label members are
    /// IEntityLabel's: part 204's components keep them under this name's region, and pass
    /// themselves where a labelled entity is asked for).</summary>
    public interface IWallEntityLabel : IEntityLabel
    {
    }

    public interface IProvideAdditionalBuildingEnvelopeSurfaces
    {
    }

    public partial interface IExposesWeight
    {
    }

    public interface ICanProvideCuttingList
    {
    }

    public interface IExposesEngineeredConstruct
    {
    }

    public interface IBeamPocketLocation
    {
    }

    public interface IPanelMaterialEntity
    {
    }

    public interface IAutomationTraceOutputEntity
    {
    }

    public interface ISelectableEx
    {
    }

    public interface IExposesMemberProblemDesignSettable
    {
    }

    /// <summary>A linear entity whose level is given by quick input.</summary>
    public interface ILinearQuickLevelInput
    {
    }
}

namespace Daldaren.ServiceInterfaces.Importing
{
    /// <summary>An entity that keeps the tag data it was created from by an import.</summary>
    public interface IContainCreationTagData
    {
    }
}

namespace Daldaren.Interfaces
{
    /// <summary>A wall that other entities share (part 088 finds gable walls by it).</summary>
    public partial interface ISharedWall
    {
        /// <summary>The wall's outline in plan (part 088 trims fill-gap trusses to it).</summary>
        Daldaren.Geometry.PolygonN PlanPolygon { get; }

        /// <summary>The outer face of the wall's brickwork, or null for a wall without brickwork.</summary>
        Daldaren.Geometry.LineEq BrickworkOuterLine { get; }
    }
}
