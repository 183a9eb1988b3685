// The reporting and export contracts of a custom linear member, which no part declares: written
// from their callers (part 080's ICustomLinearMember and MXF export helper, the output items of
// LormeNix.Production.mmdl.Utils), with only the members they call.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that is listed in the material takeoff.
    /// </summary>
    public interface IReportInMaterialTakeoff
    {
    }

    /// <summary>
    /// An entity that is listed in the material takeoff by its area.
    /// </summary>
    public interface IReportInMaterialTakeoffArea
    {
    }

    /// <summary>
    /// An entity that is listed in the material takeoff by its length.
    /// </summary>
    public interface IReportInMaterialTakeoffLinear
    {
        /// <summary>
        /// The member's length (part 186's cutting lists, the output plug-ins' items; part 004's
        /// outlooker gives its longest length).
        /// </summary>
        float Length { get; }

        /// <summary>
        /// The plies the member stands for.
        /// </summary>
        int Ply { get; }

        /// <summary>
        /// The member's material (part 058's post markings read its name).
        /// </summary>
        Daldaren.Materials.MaterialSelectionBase Material { get; }

        /// <summary>
        /// The kind of member the row lists.
        /// </summary>
        Daldaren.Member.MemberType Type { get; }

        /// <summary>
        /// The cut at each end, given as a bevel or a miter (the other stays empty).
        /// </summary>
        string LeftBevel { get; }

        string LeftMiter { get; }

        string RightBevel { get; }

        string RightMiter { get; }
    }

    /// <summary>
    /// A member that the member reports list.
    /// </summary>
    public interface IMemberReportableBase
    {
    }

    /// <summary>
    /// The kind of object an MXF export writes; a wall's members are its studs.
    /// </summary>
    public enum ExportObjectType
    {
        WALL,
        FILLER_WALL,
        // Part 006's floor truss: one linear member, its box.
        FloorTruss,
        // Part 204's name for a wall.
        WoodWall = WALL
    }

    /// <summary>
    /// An entity that writes itself to an MXF (manufacturing exchange) file.
    /// </summary>
    public interface IExportMXF
    {
        ExportObjectType ExportType { get; }
    }
}
