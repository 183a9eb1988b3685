using System;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties.ObjectJustification;

// The beam and ledger settings a framing template hands to the beam, roof beam and ledger managers, and
// those managers' creation contracts, which no part declares: written from part 088's auto-frame
// manager, which fills the settings in and calls the managers, with only the members it reads.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The kinds of beam a framing template makes. Common and scabbed beams go to the beam manager, the
    /// others to the roof beam manager.
    /// </summary>
    public enum AutoFrameBeamType
    {
        Common,
        Scabbed,
        Noggings,
        BeamFraming,
        MemberFraming,
        SheathingPanel
    }

    /// <summary>
    /// How far a beam's end runs past its end location.
    /// </summary>
    public enum BeamOverhang
    {
        None,
        Overhang
    }

    /// <summary>
    /// How a beam's end is cut.
    /// </summary>
    public enum BeamEndTermination
    {
        Square,
        Plumb
    }

    /// <summary>
    /// A beam of a framing set: its reference line and how it repeats, its end locations, elevation,
    /// kind, section and plies, and its justification.
    /// </summary>
    [Serializable]
    public class BeamFramingSetProperties
    {
        public LineSeg ReferenceLine { get; set; }

        public bool Repeater { get; set; }

        public float FirstOffset { get; set; }

        public float Spacing { get; set; }

        public bool IncludeLast { get; set; }

        public int MiddlePlies { get; set; }

        public int LastPlies { get; set; }

        /// <summary>
        /// Where a repeated run ends: at a line or at a point (only one is set).
        /// </summary>
        public LineSeg EndOfRunLine { get; set; }

        public FPoint EndOfRunPoint { get; set; }

        public bool ExtendToEndLocations { get; set; }

        public LineSeg LeftEndLocation { get; set; }

        public LineSeg RightEndLocation { get; set; }

        public ElevationReferenceStyles ElevationReferenceStyle { get; set; }

        public float ElevationOffset { get; set; }

        public IPlane ElevationPlane { get; set; }

        /// <summary>
        /// The entity that defines the elevation plane, when the beam is linked to it.
        /// </summary>
        public ILinkToEntity ElevationPlaneDefinedItem { get; set; }

        public bool Link { get; set; }

        public float DefinedHeight { get; set; }

        public float CappingHeight { get; set; }

        public AutoFrameBeamType BeamType { get; set; }

        /// <summary>
        /// The beam's place in the template's order of making (0 or less: not ordered).
        /// </summary>
        public int FabricationOrder { get; set; }

        public int Plies { get; set; } = 1;

        public float Depth { get; set; }

        public float Width { get; set; }

        public float Weight { get; set; }

        public MedialPosition VerticalJustification { get; set; }

        public LateralPosition Justification { get; set; } = LateralPosition.NoChange;

        public FPoint JustificationReferencePoint { get; set; }

        /// <summary>
        /// Where noggings sit in height (noggings take no edge justification).
        /// </summary>
        public MedialPosition Alignment { get; set; }

        public BeamOverhang LeftEndOverhang { get; set; }

        public BeamEndTermination LeftEndTermination { get; set; }

        public BeamOverhang RightEndOverhang { get; set; }

        public BeamEndTermination RightEndTermination { get; set; }

        /// <summary>
        /// The plane a sheathing panel lies on.
        /// </summary>
        public IPlane TopChordPlane { get; set; }

        /// <summary>
        /// Whether a beam can be made: a reference line of some length and at least one ply.
        /// </summary>
        public bool CanBuildBeam()
        {
            return ReferenceLine != null && ReferenceLine.Length() > Units.ToleranceDistance && Plies > 0;
        }
    }

    /// <summary>
    /// A ledger of a framing set: its ends, material, plies, justification, attachment, elevation
    /// (offset, plane or linked entity and the segment of it) and the set it belongs to.
    /// </summary>
    [Serializable]
    public class LedgerFramingSetProperties
    {
        public FPoint StartPoint { get; set; }

        public FPoint EndPoint { get; set; }

        public EntityMaterialType LedgerType { get; set; }

        public float Weight { get; set; }

        public float Depth { get; set; }

        public float Width { get; set; }

        public int Plies { get; set; } = 1;

        public LateralPosition Justification { get; set; }

        public MedialPosition VerticalJustification { get; set; }

        public Attachment AttachmentType { get; set; }

        public OffsetMethods OffsetMethod { get; set; }

        /// <summary>
        /// The offset of the ledger from its reference (negative: below it).
        /// </summary>
        public float OffsetDistance { get; set; }

        public ElevationReferenceStyles ElevationReferenceStyle { get; set; }

        public IPlane SelectedPlane { get; set; }

        public IAllowLedgerInput SelectedLinkedEntity { get; set; }

        public EntitySegment SelectedLinkedEntitySegment { get; set; }

        public IEntityContainer FramingSet { get; set; }

        /// <summary>
        /// Whether a ledger can be made: two ends apart and at least one ply.
        /// </summary>
        public bool CanBuildLedger()
        {
            return StartPoint != null && EndPoint != null && StartPoint.Distance(EndPoint) > Units.ToleranceDistance && Plies > 0;
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    using Daldaren.Shared.DisplayProperties;

    /// <summary>
    /// The beam manager: makes a common or scabbed beam of a framing set.
    /// </summary>
    public interface IManageBeamCreation
    {
        IEntity CreateFramingSetBeam(BeamFramingSetProperties properties);
    }

    /// <summary>
    /// The roof beam manager: makes the other beams of a framing set (noggings, beam and member framing,
    /// sheathing panels).
    /// </summary>
    public interface IManageRoofBeamCreation
    {
        IEntity CreateFramingSetBeam(BeamFramingSetProperties properties);
    }

    /// <summary>
    /// A ledger manager: makes a ledger of a framing set.
    /// </summary>
    public interface IManageLedgerCreation
    {
        IEntity CreateFramingSetLedger(LedgerFramingSetProperties properties);
    }

    /// <summary>
    /// A ledger manager that makes the waling plate of a cantilevered gable framing set (part 088's
    /// gable framing fabricator): a ledger of the material on the gable truss's face under its two
    /// top chords (in their planes), at the elevation given relative to the gable.
    /// </summary>
    public interface IManageGableEndLedgerCreation
    {
        IEntity CreateGableEndSupportLedger(IAllowLedgerInput gableTruss, MaterialApplicationCategory applicationCategory, MaterialSelectionBase material,
            LineSeg3D topChordSeg1, LineSeg3D topChordSeg2, float elevationRelativeToGable, Plane3D topChordPlane1, Plane3D topChordPlane2);
    }
}
