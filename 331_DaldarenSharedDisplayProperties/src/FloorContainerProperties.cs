using System;
using LormeNix.DisplayProperties;
using static Daldaren.Shared.Units;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A floor container's settings (a level's floor): how its area is input and the framing of its
    /// floor trusses, whose details start the interior conditions and step floors drawn in it.
    /// </summary>
    [Serializable]
    public class FloorContainerProperties : PropertiesBase
    {
        /// <summary>How a floor area is entered: by its outline, or by the lines of its members.</summary>
        public enum ContainerInputMethod
        {
            Lormenix,
            LormeNixDotLine,
        }

        public FloorContainerProperties()
        {
            InitializeDefaultValues();
        }

        public FloorContainerProperties(FloorContainerProperties source)
        {
            MemberDepth = source.MemberDepth;
            TrussFramingProps = new TrussFramingProperties(source.TrussFramingProps);
            FastenerProps = new FloorFastenerProperties(source.FastenerProps);
        }

        /// <summary>The depth of the container's floor members (internal units); a step floor drops less.</summary>
        public float MemberDepth { get; set; }

        public TrussFramingProperties TrussFramingProps { get; set; }

        /// <summary>Members 12 in deep (the depth the step floor's drop limit is worked for).</summary>
        public override void InitializeDefaultValues()
        {
            MemberDepth = UnitsFactory.DefaultInstance.DistanceToInternal(12f, LengthUnits.Inches);
            TrussFramingProps = new TrussFramingProperties();
            FastenerProps = new FloorFastenerProperties();
        }

        /// <summary>How the floor's decking is fastened to its members (its panels read it).</summary>
        public FloorFastenerProperties FastenerProps { get; set; }
    }

    /// <summary>
    /// The framing of a floor container's trusses: the floor trusses' chords, and the settings each
    /// new interior detail starts from (bottom and top chord bearings, top chord steps, chases).
    /// </summary>
    [Serializable]
    public partial class TrussFramingProperties : PropertiesBase
    {
        public TrussFramingProperties()
        {
            InitializeDefaultValues();
        }

        public TrussFramingProperties(TrussFramingProperties source)
        {
            FloorTrussProps = new FloorTrussProperties(source.FloorTrussProps);
            BottomChordIntermediateDetailProps = source.BottomChordIntermediateDetailProps;
            TopChordIntermediateDetailProps = source.TopChordIntermediateDetailProps;
            TopChordStepFloorDetailProps = source.TopChordStepFloorDetailProps;
            ChaseDetailProps = source.ChaseDetailProps;
            StrongbackDetailProps = source.StrongbackDetailProps;
            BlockBearingEndDetailProps = source.BlockBearingEndDetailProps;
            TopChordEndDetailProps = source.TopChordEndDetailProps;
            BottomChordEndDetailProperties = source.BottomChordEndDetailProperties;
            InteriorBottomChordEndDetailProps = source.InteriorBottomChordEndDetailProps;
            CantileverEndDetailProps = source.CantileverEndDetailProps;
            NonParallelTopRibbonSelection = source.NonParallelTopRibbonSelection;
            CopyMaterialsSchemeFrom(source);
        }

        public FloorTrussProperties FloorTrussProps { get; set; }

        public BottomChordIntermediateDetailProperties BottomChordIntermediateDetailProps { get; set; }

        public TopChordIntermediateDetailProperties TopChordIntermediateDetailProps { get; set; }

        public TopChordStepFloorDetailProperties TopChordStepFloorDetailProps { get; set; }

        public ChaseDetailProperties ChaseDetailProps { get; set; }

        /// <summary>The settings a new strongback detail of the floor's trusses starts from.</summary>
        public StrongbackDetailProperties StrongbackDetailProps { get; set; }

        /// <summary>The settings a new block bearing end detail of the floor's trusses starts from.</summary>
        public BlockBearingEndDetailProperties BlockBearingEndDetailProps { get; set; }

        /// <summary>The settings a new end detail of the floor's trusses starts from: bearing on the top
        /// chord, on the bottom chord at the floor's edge or inside it, and at a cantilevered end.</summary>
        public TopChordEndDetailProperties TopChordEndDetailProps { get; set; }

        public EndDetailProperties BottomChordEndDetailProperties { get; set; }

        public EndDetailProperties InteriorBottomChordEndDetailProps { get; set; }

        public EndDetailProperties CantileverEndDetailProps { get; set; }

        /// <summary>The ribbon laid on a step of a truss not parallel to the step floor (null until one is chosen).</summary>
        public Daldaren.Materials.NonDesignMaterialSelection NonParallelTopRibbonSelection { get; set; }

        public override void InitializeDefaultValues()
        {
            FloorTrussProps = new FloorTrussProperties();
            BottomChordIntermediateDetailProps = BottomChordIntermediateDetailProperties.New();
            TopChordIntermediateDetailProps = TopChordIntermediateDetailProperties.New();
            TopChordStepFloorDetailProps = TopChordStepFloorDetailProperties.New();
            ChaseDetailProps = ChaseDetailProperties.New();
            StrongbackDetailProps = StrongbackDetailProperties.New();
            BlockBearingEndDetailProps = BlockBearingEndDetailProperties.New();
            TopChordEndDetailProps = TopChordEndDetailProperties.New();
            BottomChordEndDetailProperties = EndDetailProperties.New();
            InteriorBottomChordEndDetailProps = EndDetailProperties.New();
            CantileverEndDetailProps = EndDetailProperties.New();
        }
    }

    /// <summary>
    /// A floor truss's top chord: its depth (internal units) and ply, its web material and how its
    /// webbing is made. The defaults are the flat 1.5 in single ply chord that a floor interior
    /// condition falls back on, separate webbing and no web material chosen.
    /// </summary>
    [Serializable]
    public class FloorTrussProperties : PropertiesBase
    {
        /// <summary>
        /// How the truss's webbing is made: separately for each truss, or by a master unit (part
        /// 006 gives the master unit's webbing details its method; the others get C0).
        /// </summary>
        public enum FloorTrussType
        {
            Separate,
            MasterUnit
        }

        public FloorTrussProperties()
        {
            InitializeDefaultValues();
        }

        public FloorTrussProperties(FloorTrussProperties source)
        {
            TopChordDepth = source.TopChordDepth;
            TopChordPly = source.TopChordPly;
            WebbingMethod = source.WebbingMethod;
            WebSelection = source.WebSelection;
            TrussDepth = source.TrussDepth;
            FloorTrussWidth = source.FloorTrussWidth;
            WebDepth = source.WebDepth;
            Ply = source.Ply;
            BottomChordPly = source.BottomChordPly;
            InitialLabel = source.InitialLabel;
            EntityTypeID = source.EntityTypeID;
            SnapFullLengthTCtoLowestStep = source.SnapFullLengthTCtoLowestStep;
            TypeDescription = new TrussTypeDescription(source.TypeDescription);
            HzJustification = source.HzJustification;
            IsTrussTypeUserModified = source.IsTrussTypeUserModified;
            TopChordSelection = source.TopChordSelection;
            BottomChordSelection = source.BottomChordSelection;
            BottomChordTributaryWidth = source.BottomChordTributaryWidth;
        }

        /// <summary>
        /// The truss's entity type and how it was built (a girder, a deep beam).
        /// </summary>
        public TrussTypeDescription TypeDescription { get; set; } = new TrussTypeDescription();

        /// <summary>
        /// The user chose the truss's type (an evaluation keeps it while its results stay the same).
        /// </summary>
        public bool IsTrussTypeUserModified { get; set; }

        public bool Girder
        {
            get { return TypeDescription.IsGirder(); }
        }

        /// <summary>
        /// The side of its reference line the truss lies on in plan.
        /// </summary>
        public Daldaren.Member.MemberFixedSide HzJustification { get; set; }

        public float TopChordDepth { get; set; }

        public int TopChordPly { get; set; }

        public FloorTrussType WebbingMethod { get; set; }

        /// <summary>
        /// The webs' material (null until one is chosen).
        /// </summary>
        public Daldaren.Materials.DesignMaterialSelection WebSelection { get; set; }

        /// <summary>
        /// The truss's depth, top of the top chord to bottom of the bottom chord (internal units).
        /// </summary>
        public float TrussDepth { get; set; }

        /// <summary>
        /// The truss's width in plan: its chords' width (internal units).
        /// </summary>
        public float FloorTrussWidth { get; set; }

        /// <summary>
        /// The depth of a web along the truss (internal units): a key's overlap and bearing are
        /// counted in webs.
        /// </summary>
        public float WebDepth { get; set; }

        /// <summary>
        /// The number of trusses fastened side by side as one.
        /// </summary>
        public int Ply { get; set; }

        /// <summary>
        /// The number of bottom chord members stacked one on another.
        /// </summary>
        public int BottomChordPly { get; set; }

        /// <summary>
        /// Whether the truss still carries the label it was given when placed (its label is then
        /// shown with the initial-label masks until the truss is designed).
        /// </summary>
        public bool InitialLabel { get; set; }

        /// <summary>
        /// The entity type (truss type) the truss is of.
        /// </summary>
        public Guid EntityTypeID { get; set; }

        /// <summary>
        /// Whether a top chord that runs the truss's full length is laid at its lowest step (the
        /// truss design engine reads it of the truss).
        /// </summary>
        public bool SnapFullLengthTCtoLowestStep { get; set; }

        /// <summary>
        /// The depth of the top chord's plies stacked together.
        /// </summary>
        public float TotalTopChordDepth
        {
            get { return TopChordDepth * TopChordPly; }
        }

        /// <summary>
        /// Takes the member materials the truss's entity type gives; a member with none keeps its own.
        /// </summary>
        public void UpdateMemberMaterials(EntityTypeMaterialProperties materials)
        {
            if (materials?.WebSelection != null)
            {
                WebSelection = materials.WebSelection;
            }
        }

        public override void InitializeDefaultValues()
        {
            TopChordDepth = UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, LengthUnits.Inches);
            TopChordPly = 1;
            BottomChordPly = 1;
            Ply = 1;
            BottomChordTributaryWidth = UnitsFactory.DefaultInstance.DistanceToInternal(24f, LengthUnits.Inches);
        }

        // What the truss reports (part 186) and the structure integration (part 185) read of a
        // floor truss's settings.

        /// <summary>
        /// The top and bottom chords' materials (null until one is chosen), as the webs' are.
        /// </summary>
        public Daldaren.Materials.DesignMaterialSelection TopChordSelection { get; set; }

        public Daldaren.Materials.DesignMaterialSelection BottomChordSelection { get; set; }

        /// <summary>
        /// The width of floor the truss carries (its spacing, internal units): 24 in by default, as
        /// a roof truss's (the design preferences' roof default).
        /// </summary>
        public float BottomChordTributaryWidth { get; set; }
    }
}
