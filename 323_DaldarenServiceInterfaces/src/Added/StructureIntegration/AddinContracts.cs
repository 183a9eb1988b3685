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
    public interface IAddinPost : IEntity
    {
        /// <summary>
        /// Whether the post is an adjustable column.
        /// </summary>
        bool IsAdjustable { get; }
    }

    /// <summary>
    /// A beam placed in the model; it holds its members.
    /// </summary>
    public interface IBeam : IEntity, IEntityParent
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
    public interface IAddinFloorContainer : IEntity, IEntityParent
    {
        /// <summary>
        /// The depth of the floor's members.
        /// </summary>
        float Depth { get; }

        float GetArea();

        ILabel Label { get; }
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
    }

    /// <summary>
    /// A sheet of a floor's decking.
    /// </summary>
    public interface IFloorDeckingSheet : IDeckingSheet
    {
        PolygonN SheetPolygon { get; }

        float BottomHeight { get; }

        /// <summary>The sheet's label (the reports group equal sheets by its text).</summary>
        ILabel Label { get; }

        /// <summary>The floor the sheet is laid on.</summary>
        Daldaren.ServiceInterfaces.IFloorContainer ParentFloor { get; }

        /// <summary>The sheet's material selection.</summary>
        Daldaren.Materials.MaterialSelectionBase Material { get; }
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
    }

    /// <summary>
    /// A bundle of members loaded together for delivery; its entities are its rows. It is the
    /// stacking bundle that part 283 hands on to its bundle rows.
    /// </summary>
    public interface IBundle : IEntity, IEntityParent, IEntityContainer, Daldaren.ServiceInterfaces.Stacking.IBundleEx
    {
        int SequenceNum { get; }

        string DriverInstructions { get; }
    }

    /// <summary>
    /// A row of a bundle.
    /// </summary>
    public interface IBundleRow : IEntity
    {
        IBundle ParentBundle { get; }

        List<IBundleRowMember> Members { get; }

        /// <summary>
        /// The row's outline in the bundle's elevation.
        /// </summary>
        PolygonN BundleElevationPolygon { get; }
    }

    /// <summary>
    /// A member laid in a bundle's row.
    /// </summary>
    public interface IBundleRowMember : IEntity
    {
        IBundleRow ParentRow { get; }

        PolygonN LocalPlanPolygon { get; }

        PolygonN BundleElevationPolygon { get; }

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
    }
}
