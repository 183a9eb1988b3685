// The reporting and export contracts of a custom linear member, which no part declares: written
// from their callers (part 080's ICustomLinearMember and MXF export helper, the output items of
// LormeNix.Production.mmdl.Utils), with only the members they call.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that is listed in the material takeoff.
    /// </summary>
    public interface IReportInMaterialTakeoff : IReportInMaterialTakeoffLinear, IReportInMaterialTakeoffArea
    {
        /// <summary>Whether the item is listed by its length (the reports take its linear side).</summary>
        bool IsLinear { get; }

        /// <summary>Whether the item is listed by its area (the reports take its area side).</summary>
        bool IsArea { get; }

        /// <summary>The item's material (the same on both its sides).</summary>
        new Daldaren.Materials.MaterialSelectionBase Material { get; }
    }

    /// <summary>
    /// An entity that is listed in the material takeoff by its area.
    /// </summary>
    public interface IReportInMaterialTakeoffArea : IEntity
    {
        /// <summary>The item's area and thickness.</summary>
        float Area { get; }

        float Thickness { get; }

        /// <summary>The item's material.</summary>
        Daldaren.Materials.MaterialSelectionBase Material { get; }

        /// <summary>Which sheathing the item is: a floor's, a roof's or a custom section's.</summary>
        bool IsFloorSheathing { get; }

        bool IsRoofSheathing { get; }

        bool IsCustomSectionSheathing { get; }
    }

    /// <summary>
    /// An entity that is listed in the material takeoff by its length.
    /// </summary>
    public interface IReportInMaterialTakeoffLinear : IEntity
    {
        /// <summary>Whether the member is loose (not attached to a panel).</summary>
        bool IsLoose { get; }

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
    }

    /// <summary>
    /// An entity that writes itself to an MXF (manufacturing exchange) file.
    /// </summary>
    public interface IExportMXF
    {
        ExportObjectType ExportType { get; }
    }
}
