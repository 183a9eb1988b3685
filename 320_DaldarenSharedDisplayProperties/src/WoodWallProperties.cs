using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>Whether a wall carries load from above.</summary>
    public enum LoadBearingWall
    {
        TypeLoadBearing,
        TypeNonLoadBearing
    }

    /// <summary>
    /// The settings of a wood wall (part 204's WoodWall): its common stud layout and framing
    /// materials, whether it bears load, the gaps and setbacks at its ends, and what it tells
    /// production and reports. Written from part 204's and part 320's callers; the settings of
    /// its other components (sheathing, plates, blocking, ...) come with their types.
    /// </summary>
    [Serializable]
    public partial class WoodWallProperties : CommonWallProperties
    {
        public WoodWallProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>The library templates the wall's corner, tee, mid-wall break and side break junctions are framed from.</summary>
        public JunctionTemplateSelection CornerTemplateSelection { get; set; }

        public JunctionTemplateSelection TeeTemplateSelection { get; set; }

        public JunctionTemplateSelection MidBreakTemplateSelection { get; set; }

        public JunctionTemplateSelection SideBreakTemplateSelection { get; set; }

        /// <summary>
        /// True while the wall still holds the junction kinds of a file from before junction
        /// templates (the old names below), until they are mapped to templates.
        /// </summary>
        public bool UseOldJunctionProperties { get; set; }

        public string OldCornerTemplate { get; set; }

        public string OldTeeTemplate { get; set; }

        public string OldMidBreakTemplate { get; set; }

        /// <summary>What is framed where a fixed ladder junction needs a second ladder.</summary>
        public DoubleLadderOptions DoubleLadderOption { get; set; }

        /// <summary>True while the wall's property grid is hidden (DisplayPropertyGrid); the wall's parts hide theirs with it.</summary>
        public bool ConcealProperties { get; set; }

        public WoodWallProperties(WoodWallProperties source)
            : base(source)
        {
            CornerTemplateSelection = source.CornerTemplateSelection;
            TeeTemplateSelection = source.TeeTemplateSelection;
            MidBreakTemplateSelection = source.MidBreakTemplateSelection;
            SideBreakTemplateSelection = source.SideBreakTemplateSelection;
            UseOldJunctionProperties = source.UseOldJunctionProperties;
            OldCornerTemplate = source.OldCornerTemplate;
            OldTeeTemplate = source.OldTeeTemplate;
            OldMidBreakTemplate = source.OldMidBreakTemplate;
            DoubleLadderOption = source.DoubleLadderOption;
            ConcealProperties = source.ConcealProperties;
            Labor = source.Labor;
            CommonStudProps = source.CommonStudProps;
            MaterialProperties = source.MaterialProperties;
            AutoStudProps = source.AutoStudProps;
            OuterStudProps = source.OuterStudProps;
            SeamBlockingProps = source.SeamBlockingProps;
            BlockingProps = source.BlockingProps;
            OpeningBlockingProps = source.OpeningBlockingProps;
            SheathingProps = source.SheathingProps;
            TopPlateProps = source.TopPlateProps;
            BottomPlateProps = source.BottomPlateProps;
            PitchBreakProps = source.PitchBreakProps;
            PlateTrenchingProps = source.PlateTrenchingProps;
            OpeningTrenchingProps = source.OpeningTrenchingProps;
            BrickworkProps = source.BrickworkProps;
            WallCavityFillerProps = source.WallCavityFillerProps;
            WoodWallLiftingPointProps = source.WoodWallLiftingPointProps;
            AutoStudTieProps = source.AutoStudTieProps;
            AutoMetalTiePlateProps = source.AutoMetalTiePlateProps;
            WoodWallOpeningProperties = WoodWallOpeningProperties.New(source.WoodWallOpeningProperties);
            MaterialLayersPropertiesList = new List<MaterialLayerProperties>(source.MaterialLayersPropertiesList);
            LoadBearingType = source.LoadBearingType;
            StartEndGap = source.StartEndGap;
            EndEndGap = source.EndEndGap;
            StartPadOffset = source.StartPadOffset;
            EndPadOffset = source.EndPadOffset;
            StartCornerJunctionSetback = source.StartCornerJunctionSetback;
            EndCornerJunctionSetback = source.EndCornerJunctionSetback;
            StartButtingJunctionSetback = source.StartButtingJunctionSetback;
            EndButtingJunctionSetback = source.EndButtingJunctionSetback;
            BlockLength = source.BlockLength;
            LeftEndPadMaterialPicker = source.LeftEndPadMaterialPicker;
            RightEndPadMaterialPicker = source.RightEndPadMaterialPicker;
            AutoResolveInterferences = source.AutoResolveInterferences;
            PanelShippingWeight = source.PanelShippingWeight;
            LabelConsolidated = source.LabelConsolidated;
            IgnoreRouteCrossLines = source.IgnoreRouteCrossLines;
            EntityTypeId = source.EntityTypeId;
            DynamicEntityTypeName = source.DynamicEntityTypeName;
            ProductionNotes = source.ProductionNotes;
            MemberProductionScheme = source.MemberProductionScheme;
            FabricationStyle = source.FabricationStyle;
            RefLine = source.RefLine;
            CopyWallFrom(source);
        }

        /// <summary>A new wall's settings: its studs laid out singly from the left, its materials
        /// not chosen yet, no automatic blocking rows and no layers of material, load bearing.</summary>
        public override void InitializeDefaultValues()
        {
            CommonStudProps = new CommonStudProperties();
            MaterialProperties = WoodWallMaterialProperties.NewInstance();
            AutoStudProps = AutoStudProperties.New();
            OuterStudProps = OuterStudProperties.New();
            SeamBlockingProps = SeamBlockingProperties.NewInstance(null, false);
            BlockingProps = AutomaticBlockingProperties.NewInstance();
            OpeningBlockingProps = new OpeningBlockingProperties();
            SheathingProps = new AutoSheetZoneProperties();
            TopPlateProps = TopPlateProperties.New();
            BottomPlateProps = BottomPlateProperties.New();
            PitchBreakProps = PitchBreakProperties.NewInstance();
            PlateTrenchingProps = new PlateTrenchingProperties();
            OpeningTrenchingProps = new OpeningTrenchingProperties();
            BrickworkProps = new AutoBrickworkProperties();
            WallCavityFillerProps = new WallCavityFillerProperties(null);
            WoodWallLiftingPointProps = new WoodWallLiftingPointProperties();
            AutoStudTieProps = new StudTieAutomaticPlacementProperties();
            AutoMetalTiePlateProps = new MetalTiePlateInputProperties();
            WoodWallOpeningProperties = new WoodWallOpeningProperties();
            MaterialLayersPropertiesList = new List<MaterialLayerProperties>();
            LoadBearingType = LoadBearingWall.TypeLoadBearing;
        }

        /// <summary>The common studs' layout; replaced whole (see CommonStudProperties.New).</summary>
        public CommonStudProperties CommonStudProps { get; set; }

        /// <summary>The framing materials; replaced whole (see WoodWallMaterialProperties.NewInstance).</summary>
        public WoodWallMaterialProperties MaterialProperties { get; set; }

        /// <summary>How the wall places its critical studs; replaced whole.</summary>
        public AutoStudProperties AutoStudProps { get; set; }

        /// <summary>The studs at the wall's ends; replaced whole.</summary>
        public OuterStudProperties OuterStudProps { get; set; }

        /// <summary>The blocking along the sheet seams; replaced whole.</summary>
        public SeamBlockingProperties SeamBlockingProps { get; set; }

        /// <summary>The automatic rows of blocking; replaced whole.</summary>
        public AutomaticBlockingProperties BlockingProps { get; set; }

        /// <summary>The blocking around the wall's openings; replaced whole.</summary>
        public OpeningBlockingProperties OpeningBlockingProps { get; set; }

        /// <summary>The wall's own sheathing; replaced whole (see AutoSheetZoneProperties.New).</summary>
        public AutoSheetZoneProperties SheathingProps { get; set; }

        /// <summary>The top plates' settings; replaced whole (see TopPlateProperties.New).</summary>
        public TopPlateProperties TopPlateProps { get; set; }

        /// <summary>The bottom plates' settings; replaced whole.</summary>
        public BottomPlateProperties BottomPlateProps { get; set; }

        /// <summary>The settings of new pitch breaks.</summary>
        public PitchBreakProperties PitchBreakProps { get; set; }

        /// <summary>How the plates are trenched for the members that run into them.</summary>
        public PlateTrenchingProperties PlateTrenchingProps { get; set; }

        /// <summary>How the members of new openings are trenched.</summary>
        public OpeningTrenchingProperties OpeningTrenchingProps { get; set; }

        /// <summary>The wall's automatic brickwork.</summary>
        public AutoBrickworkProperties BrickworkProps { get; set; }

        /// <summary>The filler of the wall's cavities.</summary>
        public WallCavityFillerProperties WallCavityFillerProps { get; set; }

        /// <summary>The panel's lifting points.</summary>
        public WoodWallLiftingPointProperties WoodWallLiftingPointProps { get; set; }

        /// <summary>The stud ties the wall places by itself.</summary>
        public StudTieAutomaticPlacementProperties AutoStudTieProps { get; set; }

        /// <summary>Where the wall's metal tie plates are put.</summary>
        public MetalTiePlateInputProperties AutoMetalTiePlateProps { get; set; }

        /// <summary>The settings of the openings framed in the wall; a copy of the settings has
        /// its own.</summary>
        public WoodWallOpeningProperties WoodWallOpeningProperties { get; set; }

        /// <summary>The layers of material on the wall's faces; a copy of the settings has a list
        /// of its own.</summary>
        public List<MaterialLayerProperties> MaterialLayersPropertiesList { get; set; }

        /// <summary>How many layers the primary face has; a smaller count drops the face's last
        /// layers (part 204 clears an unlicensed user's layers so).</summary>
        public int PrimaryMaterialLayerCount
        {
            get { return MaterialLayersPropertiesList.Count(layer => layer.IsPrimaryLayer); }
            set { KeepMaterialLayers(true, value); }
        }

        public int SecondaryMaterialLayerCount
        {
            get { return MaterialLayersPropertiesList.Count(layer => !layer.IsPrimaryLayer); }
            set { KeepMaterialLayers(false, value); }
        }

        // Keeps the first count layers of the face, in order, and drops the face's others.
        private void KeepMaterialLayers(bool primary, int count)
        {
            int kept = 0;
            MaterialLayersPropertiesList.RemoveAll(layer => layer.IsPrimaryLayer == primary && ++kept > count);
        }

        public LoadBearingWall LoadBearingType { get; set; }

        public bool LoadBearing => LoadBearingType == LoadBearingWall.TypeLoadBearing;

        /// <summary>The gap left between the wall's start and the wall it meets there.</summary>
        public float StartEndGap { get; set; }

        /// <summary>The gap left between the wall's end and the wall it meets there.</summary>
        public float EndEndGap { get; set; }

        /// <summary>The gap at the left end of the elevation: the start seen from the primary
        /// face, the end seen from the secondary one.</summary>
        public float LeftEndGap => ViewFromSecondarySide ? EndEndGap : StartEndGap;

        /// <summary>The gap at the right end of the elevation.</summary>
        public float RightEndGap => ViewFromSecondarySide ? StartEndGap : EndEndGap;

        /// <summary>How far the framing starts in from the wall's start for an end pad.</summary>
        public float StartPadOffset { get; set; }

        public float EndPadOffset { get; set; }

        /// <summary>How far the framing is set back at a corner junction at the wall's start.</summary>
        public float StartCornerJunctionSetback { get; set; }

        public float EndCornerJunctionSetback { get; set; }

        /// <summary>How far the framing is set back where the wall's start butts another wall.</summary>
        public float StartButtingJunctionSetback { get; set; }

        public float EndButtingJunctionSetback { get; set; }

        /// <summary>The length of the blocks at the wall's junctions.</summary>
        public float BlockLength { get; set; }

        public NonDesignMaterialSelection LeftEndPadMaterialPicker { get; set; }

        public NonDesignMaterialSelection RightEndPadMaterialPicker { get; set; }

        /// <summary>True when the wall moves its members clear of interferences itself.</summary>
        public bool AutoResolveInterferences { get; set; }

        /// <summary>The weight of the panel as shipped, as last worked out.</summary>
        public float PanelShippingWeight { get; set; }

        /// <summary>True when the wall's members are labelled together.</summary>
        public bool LabelConsolidated { get; set; }

        public bool IgnoreRouteCrossLines { get; set; }

        // EntityTypeId: the entity type the wall is of, kept with every wall's settings (CommonWallProperties).

        public string DynamicEntityTypeName { get; set; }

        public string ProductionNotes { get; set; }

        /// <summary>How the wall's members are produced, by member type (null: the wall's own way for all).</summary>
        public WallMemberProductionScheme MemberProductionScheme { get; set; }

        /// <summary>How the wall is built: framed in place, as panels, or as one panel the length of the wall.</summary>
        public FabricationStyle FabricationStyle { get; set; }

        /// <summary>The line the wall is input along: its left face, its middle or its right face.</summary>
        public WallReferenceLine RefLine { get; set; }

        /// <summary>The wall's framing thickness: the depth of its studs' material (0 before one is chosen).</summary>
        public override float Thickness
        {
            get
            {
                Daldaren.Materials.IMaterial stud = MaterialProperties?.StudMaterialPicker?.SelectedInstanceMaterial;
                return stud == null ? 0f : stud.ActualDepth;
            }
        }
    }

    /// <summary>How a wood wall is built (part 204 frames, licenses and reports each way).</summary>
    public enum FabricationStyle
    {
        FIELD_FRAMED,
        PANELIZED,
        WholeWall,
    }
}
