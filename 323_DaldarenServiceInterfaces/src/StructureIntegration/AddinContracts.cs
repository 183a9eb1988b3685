using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

// The add-in entities (posts, beams, ledgers, floors and their joists, decking and accessories, and
// the bundles of a load) as the structure integration (part 185) reads them when it turns the model
// into a framing model: their outline in plan, their reference segment and height. Their display
// properties come with the parts that hold them.
namespace Daldaren.Entity
{
    /// <summary>
    /// A post or column placed in the model.
    /// </summary>
    public partial interface IAddinPost : IEntity
    {
        /// <summary>
        /// Whether the post is an adjustable column.
        /// </summary>
        bool IsAdjustable { get; }

        /// <summary>The post's settings as its entity holds them (part 314's PostProperties, which its
        /// Properties extension gives typed).</summary>
        LormeNix.DisplayProperties.PropertiesBase EntityProperties { get; }
    }

    /// <summary>
    /// A beam placed in the model; it holds its members.
    /// </summary>
    public interface IBeam : IEntity, IEntityParent, IEntityLabel
    {
        PolygonN PlanPolygon { get; }

        LineSeg RefSegment { get; }

        /// <summary>
        /// The beam's two long sides in plan (part 088's gable framing bears its members between
        /// them, as between a wall's bearing lines).
        /// </summary>
        LineSeg LeftSideSegment { get; }

        LineSeg RightSideSegment { get; }

        float BottomHeight { get; }

        IMaterial GetMaterial();

        // What the reports (part 186) and the structure integration (part 185) read of a beam.

        /// <summary>The height of the beam's top.</summary>
        float TopHeight { get; }

        /// <summary>The beam's elevation as its settings place it (the height its reference is measured at).</summary>
        float Elevation { get; }

        /// <summary>The number of plies the beam is made of.</summary>
        int Ply { get; }

        /// <summary>The beam's length along its reference segment.</summary>
        float GetLength();

        /// <summary>The length its members are cut to.</summary>
        float CutLength { get; }

        /// <summary>The member kind the beam is designed as, or null when it is not set for design.</summary>
        Daldaren.Member.MemberType? DesignMemberType { get; }

        /// <summary>Where the beam lies in the framing (a drop or flush beam, ...).</summary>
        LormeNix.Integration.FramingModel.FrameLocation GetBeamLocation { get; }

        /// <summary>The beam's settings as its entity holds them (part 307's BeamProperties, which
        /// its Properties extension gives typed).</summary>
        LormeNix.DisplayProperties.PropertiesBase EntityProperties { get; }
    }

    /// <summary>
    /// A ledger fastened along a wall.
    /// </summary>
    public interface ILedger : IEntity
    {
        float BottomHeight { get; }

        /// <summary>
        /// The ledger's outline in its own (local) plan.
        /// </summary>
        PolygonN LocalPlanPolygon { get; }

        /// <summary>
        /// The ledger's outline in the elevation of the wall it is fastened to; inUse tells whether
        /// it fits on the wall.
        /// </summary>
        IEnumerable<FPoint> GetLedgerElevationPolygon(out bool inUse);
    }

    /// <summary>
    /// A floor of the model: the container of its joists or trusses, decking and panels.
    /// </summary>
    public partial interface IAddinFloorContainer : IEntity, IEntityParent
    {
        /// <summary>
        /// The depth of the floor's members.
        /// </summary>
        float Depth { get; }

        float GetArea();

        ILabel Label { get; }

        /// <summary>
        /// The floor's settings that the framing model export reads (part 185): its scheme and
        /// what it is framed with.
        /// </summary>
        IAddinFloorContainerProperties Properties { get; }
    }

    /// <summary>
    /// A floor's settings as the add-in reads them.
    /// </summary>
    public interface IAddinFloorContainerProperties
    {
        /// <summary>The name of the floor scheme the floor was made from.</summary>
        string SelectedSchemeName { get; }

        /// <summary>Whether the floor is framed with trusses or with joists.</summary>
        Daldaren.Shared.DisplayProperties.FloorContainerType Type { get; }
    }

    /// <summary>
    /// A joist of a floor.
    /// </summary>
    public interface IAddinFloorJoist : IEntity
    {
        PolygonN PlanPolygon { get; }

        LineSeg RefSegment { get; }

        float BottomHeight { get; }

        IMemberProblemHorizontalSolid MPHorizontal { get; }

        /// <summary>
        /// The joist's settings that the framing model export reads (part 185): its spacing.
        /// </summary>
        IAddinFloorJoistProperties Properties { get; }
    }

    /// <summary>
    /// A floor joist's settings as the add-in reads them.
    /// </summary>
    public interface IAddinFloorJoistProperties
    {
        /// <summary>The on-centre distance between the floor's joists (internal units).</summary>
        float SpacingDistance { get; }
    }

    /// <summary>
    /// A sheet of a floor's decking; a sheet of a floor panel (a cassette) names it as its
    /// ParentCassette (part 171 finds a panel's sheets laid by other regions so).
    /// </summary>
    public interface IFloorDeckingSheet : IDeckingSheet, Daldaren.ServiceInterfaces.IAllowCassetteAssociation
    {
        PolygonN SheetPolygon { get; }

        float BottomHeight { get; }

        /// <summary>The sheet's label (the reports group equal sheets by its text).</summary>
        ILabel Label { get; }

        /// <summary>The floor the sheet is laid on.</summary>
        Daldaren.ServiceInterfaces.IFloorContainer ParentFloor { get; }

        /// <summary>The sheet's material selection.</summary>
        Daldaren.Materials.MaterialSelectionBase Material { get; }

        /// <summary>The sheet's decking settings that the framing model export reads (part 185): its depth.</summary>
        IFloorDeckingSheetProperties Properties { get; }
    }

    /// <summary>
    /// A floor decking sheet's settings as the add-in reads them.
    /// </summary>
    public interface IFloorDeckingSheetProperties
    {
        /// <summary>The depth (thickness) of the decking (internal units).</summary>
        float DeckingDepth { get; }
    }

    /// <summary>
    /// The container of accessories (blocking, bracing, ...) placed together.
    /// </summary>
    public interface IAddinAccessoryContainer : IEntity, IEntityParent
    {
        /// <summary>
        /// The kind of accessory the container holds, as its label names it.
        /// </summary>
        string EntityLabelType { get; }
    }

    /// <summary>
    /// An accessory of an accessory container.
    /// </summary>
    public interface IAccessory : IEntity
    {
        PolygonN PlanPolygon { get; }

        LineSeg RefSegment { get; }

        float BottomHeight { get; }

        float GetDepth();

        /// <summary>The kind of the accessory (blocking, bracing, ...).</summary>
        AllTypeOfAccessory AccType { get; }
    }

    /// <summary>
    /// An accessory placed on floor trusses.
    /// </summary>
    public interface IFloorTrussAccessory : IEntity
    {
        FloorTrussAccessoryProperties AccessoryProperties { get; }

        PolygonN PlanPolygon { get; }

        /// <summary>
        /// The height of the bottom of the accessory's members.
        /// </summary>
        float MemberBottomHeight { get; }

        float GetDepth();
    }

    /// <summary>
    /// A member of a floor truss accessory.
    /// </summary>
    public interface IFloorTrussAccessoryMember : IEntity
    {
        IFloorTrussAccessory ParentFloorTrussAccessory { get; }

        PolygonN PlanPolygon { get; }

        float BottomHeight { get; }

        IMaterial GetMaterial();

        // What the reports (part 186) read of an accessory member.

        /// <summary>The member's reference segment at its top; its length is the member's length.</summary>
        LineSeg3D ReferenceEdge { get; }

        /// <summary>The height of the member's top.</summary>
        float TopHeight { get; }

        /// <summary>The member's label text.</summary>
        string GetLabel();
    }

    /// <summary>
    /// The accessory's settings under the name the reports read (part 186): they are its accessory
    /// settings.
    /// </summary>
    public static class FloorTrussAccessoryReportMembers
    {
        extension(IFloorTrussAccessory accessory)
        {
            public FloorTrussAccessoryProperties Properties
            {
                get { return accessory.AccessoryProperties; }
            }
        }
    }

    /// <summary>
    /// A bundle of members loaded together for delivery; its entities are its rows. It is the
    /// stacking bundle that part 283 hands on to its bundle rows.
    /// </summary>
    public interface IBundle : IEntity, IEntityParent, IEntityContainer, Daldaren.ServiceInterfaces.Stacking.IBundleEx
    {
        int SequenceNum { get; }

        string DriverInstructions { get; }

        // What the reports (part 186) read of a bundle.

        /// <summary>The bundle's settings (its size and weights).</summary>
        BundleProperties Properties { get; }

        /// <summary>The bundle's height, width and depth.</summary>
        float Height { get; }

        float Width { get; }

        float Depth { get; }

        /// <summary>The bundle's outline in plan.</summary>
        PolygonN PlanPolygon { get; }

        /// <summary>Where the bundle's label stands in its elevation.</summary>
        BundleElevationLabelLocation BundleElevationLabelLocation { get; }

        /// <summary>The number of the row in the bundle, counted from 1 (0 when the row is not the bundle's).</summary>
        int RowNumber(IBundleRow row);

        /// <summary>The bundle's rows: one list, as both the container and the stacking bundle give
        /// it (part 103 reads them through the bundle).</summary>
        new EntityCollection InternalEntities { get; }
    }

    /// <summary>
    /// Where a bundle's label stands in the bundle's elevation (the reports tell whether it is
    /// centered). Only Center is named by the files; the other place is the label's default one.
    /// </summary>
    public enum BundleElevationLabelLocation
    {
        Default = 0,
        Center = 1
    }

    /// <summary>
    /// An entity laid in a bundle (a row, or a member of a row: a stacked or dummy panel): the
    /// bundle it is in, its outline in the bundle's elevation and where it starts along it.
    /// </summary>
    public interface IBundleEntity : IEntity
    {
        IBundle ParentBundle { get; }

        /// <summary>
        /// The entity's outline in the bundle's elevation.
        /// </summary>
        PolygonN BundleElevationPolygon { get; }

        /// <summary>Where the entity starts along the bundle's elevation (the left of its outline).</summary>
        float Start { get; }

        /// <summary>Where the entity ends along the bundle's elevation (the right of its outline;
        /// part 283's export writes a stacked panel's start and stop).</summary>
        float End { get; }
    }

    /// <summary>
    /// A row of a bundle.
    /// </summary>
    public interface IBundleRow : IBundleEntity
    {
        List<IBundleRowMember> Members { get; }
    }

    /// <summary>
    /// A member laid in a bundle's row.
    /// </summary>
    public interface IBundleRowMember : IBundleEntity
    {
        IBundleRow ParentRow { get; }

        PolygonN LocalPlanPolygon { get; }

        bool IsOnFrontLine { get; }

        bool IsOnBackLine { get; }
    }

    /// <summary>
    /// A row of a bundle left empty: a spacer of its height (the reports and the framing model
    /// give it as an empty row).
    /// </summary>
    public interface IEmptyRow : IBundleRow
    {
        float Height { get; }
    }

    /// <summary>
    /// A filler laid in a bundle's row in place of a panel: no framing, only its sizes (its height
    /// is its stacking thickness).
    /// </summary>
    public interface IDummyPanel : IBundleRowMember
    {
        IBundle ParentBundle { get; }

        float Height { get; }

        float Depth { get; }

        float Width { get; }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a floor truss accessory: the strongback's material (null: the floor's), and
    /// how far the trusses' strongback details may shift left and right to meet it.
    /// </summary>
    [Serializable]
    public class FloorTrussAccessoryProperties
    {
        public FloorTrussAccessoryProperties(NonDesignMaterialSelection strongbackSelection, float allowedLeftShift, float allowedRightShift)
        {
            StrongbackSelection = strongbackSelection;
            AllowedLeftShift = allowedLeftShift;
            AllowedRightShift = allowedRightShift;
        }

        public NonDesignMaterialSelection StrongbackSelection { get; }

        public float AllowedLeftShift { get; }

        public float AllowedRightShift { get; }

        /// <summary>The accessory's material as it is listed (its strongback's material).</summary>
        public NonDesignMaterialSelection CurrentMaterialList => StrongbackSelection;

        /// <summary>The plies of the accessory's material; 0 without one.</summary>
        public int Ply => CurrentMaterialList?.SelectedMaterialPly ?? 0;

        /// <summary>The kind of accessory (a block, blocking or squash blocks); the structure
        /// integration (part 185) and the reports (part 186) read it, set where the accessory is made.</summary>
        public AllTypeOfAccessory TypeOfAccessory { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.Stacking
{
    /// <summary>
    /// A panel laid in a bundle's row for the stackable entity (a wall) it stands for; one that the
    /// bundle's layout placed also exposes IStackedPanelEx (its row, position and rotation).
    /// </summary>
    public interface IStackedPanel : Daldaren.Entity.IBundleRowMember
    {
        Daldaren.Entity.IBundle ParentBundle { get; }

        IStackable Entity { get; }

        /// <summary>How the panel's wall is placed in the bundle (from the wall's elevation to the bundle's).</summary>
        Daldaren.Geometry.Transform PanelTransform { get; }

        /// <summary>The height of the panel's bottom in the bundle.</summary>
        float Bottom { get; }
    }
}
