using System.Collections.Generic;
using Daldaren.ServiceInterfaces.FloorSystems;
using LormeNix.LoadingDefinitions;
using Lormenix.Design;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A floor system as the open-web analysis export reads it (part 066's OAFFloorSystem).
    /// </summary>
    public interface IOAFSystem
    {
        string Name { get; }
        IEnumerable<FEMPoint> EdgePoints { get; }
        IEnumerable<IOAFOpening> Openings { get; }
        IEnumerable<IOAFObstruction> Obstructions { get; }
        IEnumerable<IOAFSupportingBearing> SupportingBearings { get; }
        IEnumerable<IOAFLoad> Loads { get; }
        IEnumerable<IOAFAdditionalMember> AdditionalMembers { get; }
        IOAFFloorProperties FloorProperties { get; }
        string Version { get; }
    }

    /// <summary>
    /// An opening in the floor, by its outline.
    /// </summary>
    public interface IOAFOpening
    {
        IEnumerable<FEMPoint> EdgePoints { get; }
    }

    /// <summary>
    /// The cross sections of an obstruction; the names match its cross section text, case ignored.
    /// </summary>
    public enum OAFObstructionType
    {
        Unspecified,
        Circular,
        Rectangle,
        SquareHSS,
        TShape,
        RoundedRectangle
    }

    /// <summary>
    /// Which way an obstruction runs.
    /// </summary>
    public enum OAFObstructionOrientation
    {
        Unspecified,
        Horizontal,
        Vertical
    }

    /// <summary>
    /// An obstruction below the decking (a duct, a beam, a pipe).
    /// </summary>
    public interface IOAFObstruction
    {
        string Name { get; }
        OAFObstructionType Type { get; }
        OAFObstructionOrientation Orientation { get; }
        FEMPoint StartPoint { get; }
        FEMPoint EndPoint { get; }
        float RelativeHeight { get; }
    }

    /// <summary>
    /// A round obstruction.
    /// </summary>
    public interface IOAFCircularObstruction : IOAFObstruction
    {
        float Radius { get; }
    }

    /// <summary>
    /// A rectangular obstruction.
    /// </summary>
    public interface IOAFRectangularObstruction : IOAFObstruction
    {
        float Depth { get; }
        float Width { get; }
    }

    /// <summary>
    /// A rectangular obstruction with rounded corners.
    /// </summary>
    public interface IOAFRoundedRectangularObstruction : IOAFRectangularObstruction, IOAFCircularObstruction
    {
    }

    /// <summary>
    /// A bearing that supports the floor.
    /// </summary>
    public interface IOAFSupportingBearing
    {
        StructuralType Type { get; }
        FEMPoint StartPoint { get; }
        FEMPoint EndPoint { get; }
        float Width { get; }
        IMemberPayload SupportingMemberPayload { get; }
    }

    /// <summary>
    /// A load on the decking: its kind, its outline and its values.
    /// </summary>
    public interface IOAFLoad
    {
        LoadType LoadType { get; }
        List<FEMPoint> Points { get; }
        List<float> Values { get; }
    }

    /// <summary>
    /// The decking of the floor.
    /// </summary>
    public interface IOAFDeckingProperties
    {
        string Material { get; }
        string DeckingEdge { get; }
        string Attachment { get; }
        string Orientation { get; }
        float RowOffset { get; }
        float ExternalPerimeterHoldback { get; }
        string FieldApplied { get; }
    }

    /// <summary>
    /// The deflection limits of the floor.
    /// </summary>
    public interface IOAFDeflectionCriteria
    {
        float LiveLoadRatioL { get; }
        float LiveLoadAbsoluteLimit { get; }
        float LiveLoadCantileverRatioL { get; }
        float TotalLoadRatioL { get; }
        float TotalLoadAbsoluteLimit { get; }
        float TotalLoadCantileverRatioL { get; }
    }

    /// <summary>
    /// The floor's performance options, decking and deflection limits.
    /// </summary>
    public interface IOAFFloorProperties
    {
        IFloorPerformance FloorPerformanceOptions { get; }
        IOAFDeckingProperties Decking { get; }
        IOAFDeflectionCriteria Deflection { get; }
    }
}
