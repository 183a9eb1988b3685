using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>What a zone of sheets on a wood wall is for.</summary>
    public enum SheetZoneType
    {
        Auto,
        Primary,
        PrimaryMaterial,
        SheathingSheet,
        FullSheet,
        RandomLength,
        Bracing,
        ShearBracing,
        ShearBraceSheet,
        FramingView,
        Work_Zone
    }

    /// <summary>The face of a wall (or a side of a part) a component is placed from. The names
    /// after Secondary are the ones other callers give the same two faces.</summary>
    public enum ComponentPlacementReferenceSide
    {
        Default,
        Primary,
        Secondary,
        PrimarySide = Primary,
        SecondarySide = Secondary,
        Face = Primary,
        Back = Secondary,
    }

    /// <summary>What a strip brace is applied against.</summary>
    public enum AppliedAgainstSurface
    {
        StudFace,
        Sheathing,
        // Part 185's name (as part 250's): a strip brace applied on top is on the sheathing.
        Top = Sheathing
    }

    /// <summary>How sheets are laid at an internal corner of two walls.</summary>
    public enum InternalCornerSheathingMethod
    {
        None,
        Relative,
        WallBased,
        Stagger,
        DoubleMat,
        SinglePassInt,
        IntegratedSpline,
        WallSheathingLinePerp,
        OneWallExtendsTrussFramingMethod
    }

    /// <summary>How sheets are laid at an external corner of two walls.</summary>
    public enum ExternalCornerSheathingMethod
    {
        AutoSheatheCornerArea,
        EdgeSheathing,
        ExternalPassToOverlap,
        ExternalPassToOverlapCrossCorner,
        ExternalPassToOverlapExternal,
        IntegratedSpline,
        OneWallExtends90DegreeMethod,
        OneWallExtendsTrussFramingMethod
    }

    /// <summary>How layers of material meet at an internal corner.</summary>
    public enum InternalCornerMaterialLayerMethod
    {
        ButtCorner,
        Lap,
        Notched,
        Stepped,
        SteppedExternalCross,
        MaxOutToSecondaryFace,
        ButtToDiagCutting,
        ObsoleteButtToDiagCutting,
        PlaceLayers,
        ApplyAccessories
    }

    /// <summary>How layers of material meet at an external corner.</summary>
    public enum ExternalCornerMaterialLayerMethod
    {
        ButtCorner,
        Butted_Back,
        Cut_Back_for_Material_Layers,
        Mitered_Back_for_Material_Layers,
        Joint_Studs_At_EWS_Corners,
        LocateToPassExternal,
        LocateToPassExternalOverlapAlign,
        LocateToPassExternalOverlapStagger,
        MaxOutSquaredUpZips,
        ShortPlusButtCorner
    }

    /// <summary>How the sheets of two walls in line meet: one held back from the other, or
    /// overlapping it.</summary>
    public enum CollinearPanelsSheathingMethod
    {
        Holdback,
        Overlap
    }

    /// <summary>
    /// The settings of one zone of sheets on a wood wall: its kind, its materials on each face
    /// and how they are attached, where its layout starts, how it treats openings and how far
    /// it is held back from the wall's edges. The settings do not change once made; the
    /// (source, property, value) constructor gives a copy with one setting replaced.
    /// </summary>
    [Serializable]
    public partial class SheetZoneProperties
    {
        /// <summary>The setting a copy replaces.</summary>
        public enum Property
        {
            SheetZoneType,
            PrimaryMaterial,
            SecondaryMaterial,
            LayoutStartLocation,
            SystemGenerated,
            UserModified,
            IsDeleted,
            SelectedWallNailingLibraryTemplate
        }

        /// <summary>Where the first sheet of the zone is laid.</summary>
        public enum LayoutStartLocationType
        {
            None,
            LeftEdgeOnElevation,
            RightEdgeOnElevation,
            LeftEdgeOnPlan,
            RightEdgeOnPlan,
            OutsideInLeft,
            OutsideInRight,
            CenterLeft,
            CenterRight,
            Even,
            TwoSides,
            Top,
            Bottom,
            FullfromLeft,
            FullFromRight,
            FullFromEnd,
            LayoutStartsAtWallEditor,
            LayoutStartsAtWallEditorWithAlignmentSegment
        }

        /// <summary>How the zone's sheets treat the wall's openings.</summary>
        public enum SheetOpeningsType
        {
            None,
            Open,
            Cutouts,
            Rout,
            Furred,
            Framing,
            AllOpenings,
            SheetThroughOpeningsOnly
        }

        /// <summary>The shape of the courtesy cut left in a sheet over an opening.</summary>
        public enum CourtesyType
        {
            None,
            Round,
            Circle,
            Rectangular,
            RectangularNoBorder,
            RectangularWithBorder,
            Slot,
            SafetyCut
        }

        public enum SheetOrientationType
        {
            Vertical,
            Horizontal
        }

        /// <summary>Where the overlapping sheet of two zones lies.</summary>
        public enum OverlapPlacementType
        {
            Inside,
            Outside
        }

        public SheetZoneProperties()
        {
        }

        /// <summary>A copy of the source with one setting replaced.</summary>
        public SheetZoneProperties(SheetZoneProperties source, Property property, object value)
        {
            if (source != null)
                CopyFrom(source);
            switch (property)
            {
                case Property.SheetZoneType: ZoneType = (SheetZoneType)value; break;
                case Property.PrimaryMaterial: PrimaryMaterialPicker = (NonDesignMaterialSelection)value; break;
                case Property.SecondaryMaterial: SecondaryMaterialPicker = (NonDesignMaterialSelection)value; break;
                case Property.LayoutStartLocation: LayoutStartLocation = (LayoutStartLocationType)value; break;
                case Property.SystemGenerated: SystemGenerated = (bool)value; break;
                case Property.UserModified: UserModified = (bool)value; break;
                case Property.IsDeleted: IsDeleted = (bool)value; break;
                case Property.SelectedWallNailingLibraryTemplate: SelectedWallNailingLibraryTemplate = (WallNailingLibraryTemplate)value; break;
            }
        }

        private void CopyFrom(SheetZoneProperties source)
        {
            ZoneType = source.ZoneType;
            PrimaryMaterialPicker = source.PrimaryMaterialPicker;
            SecondaryMaterialPicker = source.SecondaryMaterialPicker;
            AttachmentPrimary = source.AttachmentPrimary;
            AttachmentSecondary = source.AttachmentSecondary;
            SecondaryLayerActive = source.SecondaryLayerActive;
            LayoutStartLocation = source.LayoutStartLocation;
            SheetOrientation = source.SheetOrientation;
            SheetOpenings = source.SheetOpenings;
            TemporarySheetingNailer = source.TemporarySheetingNailer;
            CourtesyCut = source.CourtesyCut;
            OverlapPlacement = source.OverlapPlacement;
            OpeningGapHoldback = source.OpeningGapHoldback;
            TopEdgeOpeningHoldback = source.TopEdgeOpeningHoldback;
            LeftEdgePanelHoldback = source.LeftEdgePanelHoldback;
            RightEdgePanelHoldback = source.RightEdgePanelHoldback;
            TopEdgePanelHoldback = source.TopEdgePanelHoldback;
            BottomEdgePanelHoldback = source.BottomEdgePanelHoldback;
            InternalCornerHoldback = source.InternalCornerHoldback;
            ExternalCornerHoldback = source.ExternalCornerHoldback;
            InternalMaterialLayerCornerMethod = source.InternalMaterialLayerCornerMethod;
            ExternalMaterialLayerCornerMethod = source.ExternalMaterialLayerCornerMethod;
            PrimarySheetThickness = source.PrimarySheetThickness;
            SecondarySheetThickness = source.SecondarySheetThickness;
            MinStrappingLength = source.MinStrappingLength;
            SpecifyFasteners = source.SpecifyFasteners;
            IncludeLeftEdge = source.IncludeLeftEdge;
            IncludeRightEdge = source.IncludeRightEdge;
            IncludeTopEdge = source.IncludeTopEdge;
            IncludeBottomEdge = source.IncludeBottomEdge;
            SystemGenerated = source.SystemGenerated;
            UserModified = source.UserModified;
            IsDeleted = source.IsDeleted;
            SelectedWallNailingLibraryTemplate = source.SelectedWallNailingLibraryTemplate;
            CopyLayoutFrom(source);
            CopyCdtOutputFrom(source);
        }

        /// <summary>
        /// The wall nailing template chosen for the zone's walls, which their nailing regions take
        /// their fastening from (null when none is chosen).
        /// </summary>
        public WallNailingLibraryTemplate SelectedWallNailingLibraryTemplate { get; private set; }

        public SheetZoneType ZoneType { get; private set; }

        public NonDesignMaterialSelection PrimaryMaterialPicker { get; private set; }

        public NonDesignMaterialSelection SecondaryMaterialPicker { get; private set; }

        /// <summary>True when no material is chosen for the primary face.</summary>
        public bool SelectedPrimaryMaterialIsNone => PrimaryMaterialPicker == null;

        public bool SelectedSecondaryMaterialIsNone => SecondaryMaterialPicker == null;

        public Attachment AttachmentPrimary { get; private set; }

        public Attachment AttachmentSecondary { get; private set; }

        public bool SecondaryLayerActive { get; private set; }

        public LayoutStartLocationType LayoutStartLocation { get; private set; }

        public SheetOrientationType SheetOrientation { get; private set; }

        public SheetOpeningsType SheetOpenings { get; private set; }

        /// <summary>How the temporary nailers for sheets over openings treat the openings.</summary>
        public SheetOpeningsType TemporarySheetingNailer { get; private set; }

        public CourtesyType CourtesyCut { get; private set; }

        public OverlapPlacementType OverlapPlacement { get; private set; }

        /// <summary>The gap left between a sheet and an opening's edge.</summary>
        public float OpeningGapHoldback { get; private set; }

        public float TopEdgeOpeningHoldback { get; private set; }

        public float LeftEdgePanelHoldback { get; private set; }

        public float RightEdgePanelHoldback { get; private set; }

        public float TopEdgePanelHoldback { get; private set; }

        public float BottomEdgePanelHoldback { get; private set; }

        public float InternalCornerHoldback { get; private set; }

        public float ExternalCornerHoldback { get; private set; }

        public InternalCornerMaterialLayerMethod InternalMaterialLayerCornerMethod { get; private set; }

        public ExternalCornerMaterialLayerMethod ExternalMaterialLayerCornerMethod { get; private set; }

        public float PrimarySheetThickness { get; private set; }

        public float SecondarySheetThickness { get; private set; }

        /// <summary>How thick the zone's sheets stand on the wall: the primary layer, and the secondary layer when it is laid.</summary>
        public float SheetZoneThickness
        {
            get { return PrimarySheetThickness + (SecondaryLayerActive ? SecondarySheetThickness : 0f); }
        }

        public float MinStrappingLength { get; private set; }

        public bool SpecifyFasteners { get; private set; }

        public bool IncludeLeftEdge { get; private set; }

        public bool IncludeRightEdge { get; private set; }

        public bool IncludeTopEdge { get; private set; }

        public bool IncludeBottomEdge { get; private set; }

        /// <summary>
        /// Whether a zone of these settings and one of the other settings can be laid as one
        /// continuous zone across two collinear walls (part 204's wall sheathing without a panel
        /// break): both lay the same sheets, of the same kind of zone, materials, attachment,
        /// layers and thicknesses, in the same orientation from the same start.
        /// </summary>
        public bool ValidForContinuousSheeting(SheetZoneProperties other)
        {
            return other != null && ZoneType == other.ZoneType
                && Equals(PrimaryMaterialPicker, other.PrimaryMaterialPicker) && Equals(SecondaryMaterialPicker, other.SecondaryMaterialPicker)
                && AttachmentPrimary == other.AttachmentPrimary && AttachmentSecondary == other.AttachmentSecondary
                && SecondaryLayerActive == other.SecondaryLayerActive && SheetOrientation == other.SheetOrientation
                && LayoutStartLocation == other.LayoutStartLocation
                && Math.Abs(PrimarySheetThickness - other.PrimarySheetThickness) < 1e-4f
                && Math.Abs(SecondarySheetThickness - other.SecondarySheetThickness) < 1e-4f;
        }

        /// <summary>True for a zone the wall laid itself rather than one the user drew.</summary>
        public bool SystemGenerated { get; private set; }

        public bool UserModified { get; private set; }

        public bool IsDeleted { get; private set; }
    }

    /// <summary>
    /// The wall-wide sheathing settings of a wood wall (its SheathingProps, and the template of
    /// a layer of material): the zone settings it lays its sheets with, whether it lays them
    /// itself, how its sheets meet at corners and at walls in line, and how far they are held
    /// back from its edges. New gives a copy with one setting replaced.
    /// </summary>
    [Serializable]
    public sealed partial class AutoSheetZoneProperties
    {
        /// <summary>The setting a copy replaces.</summary>
        public enum Property
        {
            SheetZoneProps,
            LeftEdgePanelHoldback,
            RightEdgePanelHoldback,
            LeftEdgePanelHoldbackUserModified,
            RightEdgePanelHoldbackUserModified,
            IsFramingHoldbackAtLeftEnd,
            IsFramingHoldbackAtRightEnd,
            CollinearPanelHoldbackDistance,
            CollinearOverlapDistance
        }

        public AutoSheetZoneProperties()
        {
            SheetZoneProps = new SheetZoneProperties();
        }

        /// <summary>A copy of the source (or of new settings) with one setting replaced.</summary>
        public static AutoSheetZoneProperties New(AutoSheetZoneProperties source, Property property, object value)
        {
            var props = source == null ? new AutoSheetZoneProperties() : (AutoSheetZoneProperties)source.MemberwiseClone();
            switch (property)
            {
                case Property.SheetZoneProps: props.SheetZoneProps = (SheetZoneProperties)value; break;
                case Property.LeftEdgePanelHoldback: props.LeftEdgePanelHoldback = Convert.ToSingle(value); break;
                case Property.RightEdgePanelHoldback: props.RightEdgePanelHoldback = Convert.ToSingle(value); break;
                case Property.LeftEdgePanelHoldbackUserModified: props.LeftEdgePanelHoldbackUserModified = (bool)value; break;
                case Property.RightEdgePanelHoldbackUserModified: props.RightEdgePanelHoldbackUserModified = (bool)value; break;
                case Property.IsFramingHoldbackAtLeftEnd: props.IsFramingHoldbackAtLeftEnd = (bool)value; break;
                case Property.IsFramingHoldbackAtRightEnd: props.IsFramingHoldbackAtRightEnd = (bool)value; break;
                case Property.CollinearPanelHoldbackDistance: props.CollinearPanelHoldbackDistance = Convert.ToSingle(value); break;
                case Property.CollinearOverlapDistance: props.CollinearOverlapDistance = Convert.ToSingle(value); break;
            }
            return props;
        }

        /// <summary>The settings of the zones the wall lays itself.</summary>
        public SheetZoneProperties SheetZoneProps { get; private set; }

        /// <summary>True when the wall lays its sheets itself.</summary>
        public bool AutoSheathingActive { get; private set; }

        public InternalCornerSheathingMethod InternalCornerMethod { get; private set; }

        public ExternalCornerSheathingMethod ExternalCornerMethod { get; private set; }

        public InternalCornerMaterialLayerMethod InternalMaterialLayerCornerMethod { get; private set; }

        public ExternalCornerMaterialLayerMethod ExternalMaterialLayerCornerMethod { get; private set; }

        public float InternalCornerHoldback { get; private set; }

        public float ExternalCornerHoldback { get; private set; }

        public float LeftEdgePanelHoldback { get; private set; }

        public float RightEdgePanelHoldback { get; private set; }

        public float TopEdgePanelHoldback { get; private set; }

        public float BottomEdgePanelHoldback { get; private set; }

        /// <summary>True once the user has set the left holdback, which the wall then keeps.</summary>
        public bool LeftEdgePanelHoldbackUserModified { get; private set; }

        public bool RightEdgePanelHoldbackUserModified { get; private set; }

        /// <summary>True when the left holdback is the framing's own set back.</summary>
        public bool IsFramingHoldbackAtLeftEnd { get; private set; }

        public bool IsFramingHoldbackAtRightEnd { get; private set; }

        public CollinearPanelsSheathingMethod CollinearEndsMethod { get; private set; }

        public float CollinearPanelHoldbackDistance { get; private set; }

        public float CollinearOverlapDistance { get; private set; }

        public float CollinearOverlapTolerance { get; private set; }

        public float ZoneOffset { get; private set; }

        public float ZoneHeight { get; private set; }
    }
}
