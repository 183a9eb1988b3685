/*
 * Central registry of material property type singletons. Each instance is created once by a static
 * readonly field initializer, using a factory such as Create, CreateSmall or CreateTiny, or a
 * constructor. A matching read-only getter hands it out, so every caller shares the same object.
 * The private All iterator yields a chosen subset of those fields. LookupAll and LookupReal turn
 * that subset into Guid-keyed dictionaries on their first read and cache them afterwards.
 * Instances that All does not yield, such as the Small size variants and the System ones, can be
 * reached only through their getters. The two constants supply the unit codes that factories such
 * as SheathingThicknessPropertyType.Create store in ExternalUnits.
 */
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
    public static class PredefinedPropertyType
    {
        /// <summary>
        /// Unit codes written into a property type's ExternalUnits: 0 for the tiny length unit and
        /// 1 for the small one. Because they are const, their values are compiled into each caller.
        /// A factory that runs during this class's static initialization, such as
        /// SheathingThicknessPropertyType.Create for _sheathingThickness, can therefore read them
        /// without touching any of this class's static fields.
        /// </summary>
        public const int ExternalUnits_LengthTiny = 0;
        public const int ExternalUnits_LengthSmall = 1;

        /// <summary>
        /// Small and Tiny actual depth are separate instances, made by CreateSmall and CreateTiny.
        /// All yields only _actualDepthTiny, so this Small instance never appears as a value in
        /// LookupAll or LookupReal.
        /// </summary>
        public static ActualDepthPropertyType ActualDepthSmall
        {
            get { return _actualDepthSmall; }
        }

        public static ActualDepthPropertyType ActualDepthTiny
        {
            get { return _actualDepthTiny; }
        }

        /// <summary>
        /// Same Small/Tiny split as actual depth: only the Tiny width instance reaches the
        /// dictionaries.
        /// </summary>
        public static ActualWidthPropertyType ActualWidthSmall
        {
            get { return _actualWidthSmall; }
        }

        public static ActualWidthPropertyType ActualWidthTiny
        {
            get { return _actualWidthTiny; }
        }

        public static AngleAndStrapGroupPropertyType AngleAndStrapGroup
        {
            get { return _angleAndStrapGroup; }
        }

        /// <summary>
        /// Area returns the instance built with useSmallUnits: true, and All yields that same
        /// instance. AreaMedium's instance, built with useSmallUnits: false, stays out of both
        /// lookups.
        /// </summary>
        public static AreaPropertyType Area
        {
            get { return _areaSmall; }
        }

        public static AreaPropertyType AreaMedium
        {
            get { return _areaMedium; }
        }

        public static AssemblyMinHeightPropertyType AssemblyMinHeight
        {
            get { return _assemblyMinHeight; }
        }

        public static AssemblyMaxHeightPropertyType AssemblyMaxHeight
        {
            get { return _assemblyMaxHeight; }
        }

        public static BeamDepthPropertyType BeamDepth
        {
            get { return _beamDepth; }
        }

        public static BlockedPropertyType Blocked
        {
            get { return _blocked; }
        }

        public static CanBeRotatedPropertyType CanBeRotated
        {
            get { return _canBeRotated; }
        }

        public static CapacityPropertyType Capacity
        {
            get { return _capacity; }
        }

        public static ColumnCapAndBaseGroupPropertyType ColumnCapAndBaseGroup
        {
            get { return _columnCapAndBaseGroup; }
        }

        public static ColumnWidthPropertyType ColumnWidth
        {
            get { return _columnWidth; }
        }

        public static ConcreteAndMasonryGroupPropertyType ConcreteAndMasonryGroup
        {
            get { return _concreteAndMasonryGroup; }
        }

        public static ConditionPropertyType Condition
        {
            get { return _condition; }
        }

        public static CoveragePropertyType Coverage
        {
            get { return _coverage; }
        }

        public static DensityPropertyType Density
        {
            get { return _density; }
        }

        public static DescriptionPropertyType Description
        {
            get { return _description; }
        }

        /// <summary>
        /// DesignDepth, DesignWidth, FlangeDepth, Length, NominalDepth, NominalWidth and Thickness
        /// follow the same pattern. The Small getter's instance is left out of All and the Tiny one
        /// is included.
        /// </summary>
        public static DesignDepthPropertyType DesignDepthSmall
        {
            get { return _designDepthSmall; }
        }

        public static DesignDepthPropertyType DesignDepthTiny
        {
            get { return _designDepthTiny; }
        }

        public static DesignUsagePropertyType DesignUsage
        {
            get { return _designUsage; }
        }

        /// <summary>
        /// A separate type from DesignUsagePropertyType. Only DesignUsage is yielded by All, so
        /// this instance has no dictionary entry.
        /// </summary>
        public static DesignUsageStringPropertyType DesignUsageString
        {
            get { return _designUsageString; }
        }

        public static DesignWidthPropertyType DesignWidthSmall
        {
            get { return _designWidthSmall; }
        }

        public static DesignWidthPropertyType DesignWidthTiny
        {
            get { return _designWidthTiny; }
        }

        public static DiameterPropertyType Diameter
        {
            get { return _diameter; }
        }

        public static Diameter1PropertyType Diameter1
        {
            get { return _diameter1; }
        }

        public static Diameter2PropertyType Diameter2
        {
            get { return _diameter2; }
        }

        /// <summary>
        /// Left out of All, like FieldNailMaxJoistSpacing, Gauge, JoistWidth,
        /// MinFastenerPenetration, NailLines, OtherBoundaryNailing and SheathingType. These
        /// instances are available only through their getters, never through LookupAll or
        /// LookupReal.
        /// </summary>
        public static DiaphragmBoundaryNailingPropertyType DiaphragmBoundaryNailing
        {
            get { return _diaphragmBoundaryNailing; }
        }

        public static EdgeSpacingPropertyType EdgeSpacing
        {
            get { return _edgeSpacing; }
        }

        public static FastenerTypePropertyType FastenerType
        {
            get { return _fastenerType; }
        }

        public static FieldNailMaxJoistSpacingPropertyType FieldNailMaxJoistSpacing
        {
            get { return _fieldNailMaxJoistSpacing; }
        }

        public static FlangeDepthPropertyType FlangeDepthSmall
        {
            get { return _flangeDepthSmall; }
        }

        public static FlangeDepthPropertyType FlangeDepthTiny
        {
            get { return _flangeDepthTiny; }
        }

        /// <summary>
        /// Flange width exists only in a Tiny form, with no Small field or getter, unlike flange
        /// depth.
        /// </summary>
        public static FlangeWidthPropertyType FlangeWidthTiny
        {
            get { return _flangeWidthTiny; }
        }

        public static GaugePropertyType Gauge
        {
            get { return _gauge; }
        }

        public static GeneralHardwarePropertyType GeneralHardwareType
        {
            get { return _generalHardwareType; }
        }

        public static GradePropertyType Grade
        {
            get { return _grade; }
        }

        public static HangerGroupPropertyType HangerGroup
        {
            get { return _hangerGroup; }
        }

        public static HeightPropertyType Height
        {
            get { return _height; }
        }

        public static HoldownDistancePropertyType HoldownDistance
        {
            get { return _holdownDistance; }
        }

        public static HoldownGroupPropertyType HoldownGroup
        {
            get { return _holdownGroup; }
        }

        public static HoleDiameterPropertyType HoleDiameter
        {
            get { return _holeDiameter; }
        }

        public static InsideDiameterPropertyType InsideDiameter
        {
            get { return _insideDiameter; }
        }

        public static JoistWidthPropertyType JoistWidth
        {
            get { return _joistWidth; }
        }

        public static LengthPropertyType LengthSmall
        {
            get { return _lengthSmall; }
        }

        public static LengthPropertyType LengthTiny
        {
            get { return _lengthTiny; }
        }

        public static LSDColumnFactoredResistancePropertyType LSDColumnFactoredResistance
        {
            get { return _lsdColumnFactoredResistance; }
        }

        public static ManufacturerPropertyType Manufacturer
        {
            get { return _manufacturer; }
        }

        public static MassPerAreaPropertyType MassPerArea
        {
            get { return _massPerArea; }
        }

        public static MassPerLengthPropertyType MassPerLength
        {
            get { return _massPerLength; }
        }

        public static MaxLengthPropertyType MaxLength
        {
            get { return _maxLength; }
        }

        public static MinFastenerPenetrationPropertyType MinFastenerPenetration
        {
            get { return _minFastenerPenetration; }
        }

        public static MomentFrameTypePropertyType MomentFrameType
        {
            get { return _momentFrameType; }
        }

        public static NailLinesPropertyType NailLines
        {
            get { return _nailLines; }
        }

        public static NailSizePropertyType NailSize
        {
            get { return _nailSize; }
        }

        public static NominalFrameSpanPropertyType NominalFrameSpan
        {
            get { return _nominalFrameSpan; }
        }

        public static NominalDepthPropertyType NominalDepthSmall
        {
            get { return _nominalDepthSmall; }
        }

        public static NominalDepthPropertyType NominalDepthTiny
        {
            get { return _nominalDepthTiny; }
        }

        public static NominalFrameHeightPropertyType NominalFrameHeight
        {
            get { return _nominalFrameHeight; }
        }

        public static NominalWallHeightPropertyType NominalWallHeight
        {
            get { return _nominalWallHeight; }
        }

        public static NominalWidthPropertyType NominalWidthSmall
        {
            get { return _nominalWidthSmall; }
        }

        public static NominalWidthPropertyType NominalWidthTiny
        {
            get { return _nominalWidthTiny; }
        }

        public static NumberOfHolesPropertyType NumberOfHoles
        {
            get { return _numberOfHoles; }
        }

        public static OtherBoundaryNailingPropertyType OtherBoundaryNailing
        {
            get { return _otherBoundaryNailing; }
        }

        public static OutsideDiameterPropertyType OutsideDiameter
        {
            get { return _outsideDiameter; }
        }

        public static PanelHeightPropertyType PanelHeight
        {
            get { return _panelHeight; }
        }

        public static PanelThicknessPropertyType PanelThickness
        {
            get { return _panelThickness; }
        }

        public static ParentSizePropertyType ParentSize
        {
            get { return _parentSize; }
        }

        public static PlateKindPropertyType PlateKind
        {
            get { return _plateKind; }
        }

        public static PlateTypePropertyType PlateType
        {
            get { return _plateType; }
        }

        public static SeriesPropertyType Series
        {
            get { return _series; }
        }

        public static SizePropertyType Size
        {
            get { return _size; }
        }

        public static SheetProductTypePropertyType SheetProductType
        {
            get { return _sheetProductType; }
        }

        public static ReceptacleShapePropertyType ReceptacleShape
        {
            get { return _receptacleShape; }
        }

        public static SheathingThicknessPropertyType SheathingThickness
        {
            get { return _sheathingThickness; }
        }

        /// <summary>
        /// Uses the SheetProductType enum but has its own Id and the field name "SheathingType", so
        /// its key differs from SheetProductType's. All still does not yield it.
        /// </summary>
        public static SheathingTypePropertyType SheathingType
        {
            get { return _sheathingType; }
        }

        public static SpeciesPropertyType Species
        {
            get { return _species; }
        }

        public static SteelShapePropertyType SteelShapeProperty
        {
            get { return _steelShape; }
        }

        public static SteelThicknessPropertyType SteelThickness
        {
            get { return _steelThickness; }
        }

        public static StructuralSheathingPropertyType StructuralSheathing
        {
            get { return _structuralSheathing; }
        }

        public static StudSpacingPropertyType StudSpacing
        {
            get { return _studSpacing; }
        }

        /// <summary>
        /// A second PlateKindPropertyType, built with the string "LormeNixProperty_Kind" instead of
        /// the parameterless constructor used for _plateKind. All does not yield it.
        /// </summary>
        public static PlateKindPropertyType SystemPlateKind
        {
            get { return _systemPlateKind; }
        }

        /// <summary>
        /// The only RollProductTypePropertyType instance held here, built with the display name
        /// "LormeNixProperty_ProductType" instead of the default
        /// "LormeNixProperty_RollProductType". Since All does not yield it,
        /// RollProductTypePropertyType.Id has no entry in LookupAll.
        /// </summary>
        public static RollProductTypePropertyType SystemRollProductType
        {
            get { return _systemRollProductType; }
        }

        /// <summary>
        /// Shares SheetProductTypePropertyType.Id and the "ProductType" field with SheetProductType
        /// and differs only in DisplayName. Because it is not in All, ToDictionary in the lookups
        /// never meets that Id twice.
        /// </summary>
        public static SheetProductTypePropertyType SystemSheetProductType
        {
            get { return _systemSheetProductType; }
        }

        public static ThicknessPropertyType ThicknessSmall
        {
            get { return _thicknessSmall; }
        }

        public static ThicknessPropertyType ThicknessTiny
        {
            get { return _thicknessTiny; }
        }

        public static TreatmentPropertyType Treatment
        {
            get { return _treatment; }
        }

        public static ThreadedRodTypePropertyType ThreadedRodType
        {
            get { return _threadedRodType; }
        }

        public static TrussAndRafterTiedownGroupPropertyType TrussAndRafterTiedownGroup
        {
            get { return _trussAndRafterTiedownGroup; }
        }

        public static UseTypePropertyType UseType
        {
            get { return _useType; }
        }

        public static WebThicknessPropertyType WebThickness
        {
            get { return _webThickness; }
        }

        public static WeightPropertyType Weight
        {
            get { return _weight; }
        }

        /// <summary>
        /// Lazy iterator over the instances that feed the two lookups. Each enumeration re-yields
        /// the same static objects, and LookupAll and LookupReal each walk it once when first
        /// built. Every yielded PropertyTypeID must be distinct, because ToDictionary throws
        /// ArgumentException on a repeated key. For example, yielding _systemSheetProductType next
        /// to _sheetProductType would repeat SheetProductTypePropertyType.Id. Order has no effect
        /// on the dictionary contents.
        /// </summary>
        private static IEnumerable<MaterialPropertyType> All
        {
            get
            {
                yield return _actualDepthTiny;
                yield return _actualWidthTiny;
                yield return _angleAndStrapGroup;
                yield return _areaSmall;
                yield return _assemblyMaxHeight;
                yield return _assemblyMinHeight;
                yield return _beamDepth;
                yield return _blocked;
                yield return _canBeRotated;
                yield return _capacity;
                yield return _columnCapAndBaseGroup;
                yield return _columnWidth;
                yield return _concreteAndMasonryGroup;
                yield return _condition;
                yield return _coverage;
                yield return _density;
                yield return _description;
                yield return _designDepthTiny;
                yield return _designUsage;
                yield return _designWidthTiny;
                yield return _diameter;
                yield return _diameter1;
                yield return _diameter2;
                yield return _edgeSpacing;
                yield return _fastenerType;
                yield return _flangeDepthTiny;
                yield return _flangeWidthTiny;
                yield return _generalHardwareType;
                yield return _grade;
                yield return _hangerGroup;
                yield return _height;
                yield return _holdownDistance;
                yield return _holdownGroup;
                yield return _holeDiameter;
                yield return _insideDiameter;
                yield return _lengthTiny;
                yield return _lsdColumnFactoredResistance;
                yield return _manufacturer;
                yield return _massPerArea;
                yield return _massPerLength;
                yield return _maxLength;
                yield return _momentFrameType;
                yield return _nailSize;
                yield return _nominalFrameSpan;
                yield return _nominalDepthTiny;
                yield return _nominalFrameHeight;
                yield return _nominalWallHeight;
                yield return _nominalWidthTiny;
                yield return _numberOfHoles;
                yield return _outsideDiameter;
                yield return _panelHeight;
                yield return _panelThickness;
                yield return _parentSize;
                yield return _plateKind;
                yield return _plateType;
                yield return _series;
                yield return _sheathingThickness;
                yield return _sheetProductType;
                yield return _studSpacing;
                yield return _structuralSheathing;
                yield return _receptacleShape;
                yield return _size;
                yield return _species;
                yield return _steelShape;
                yield return _steelThickness;
                yield return _thicknessTiny;
                yield return _treatment;
                yield return _threadedRodType;
                yield return _trussAndRafterTiedownGroup;
                yield return _useType;
                yield return _webThickness;
                yield return _weight;
            }
        }

        /// <summary>
        /// Static field initializers run in declaration order during type initialization, before
        /// any of these fields is first read. Everything else in the class returns these same
        /// objects, so state set on an instance by one caller is visible to all the others.
        /// </summary>
        private static readonly ActualDepthPropertyType _actualDepthSmall = ActualDepthPropertyType.CreateSmall();
        private static readonly ActualDepthPropertyType _actualDepthTiny = ActualDepthPropertyType.CreateTiny();
        private static readonly ActualWidthPropertyType _actualWidthSmall = ActualWidthPropertyType.CreateSmall();
        private static readonly ActualWidthPropertyType _actualWidthTiny = ActualWidthPropertyType.CreateTiny();
        private static readonly AngleAndStrapGroupPropertyType _angleAndStrapGroup = new AngleAndStrapGroupPropertyType();
        /// <summary>
        /// useSmallUnits: true backs both Area and the entry yielded by All. The next line's false
        /// variant backs AreaMedium only.
        /// </summary>
        private static readonly AreaPropertyType _areaSmall = AreaPropertyType.Create(useSmallUnits: true);
        private static readonly AreaPropertyType _areaMedium = AreaPropertyType.Create(useSmallUnits: false);
        private static readonly AssemblyMaxHeightPropertyType _assemblyMaxHeight = AssemblyMaxHeightPropertyType.Create();
        private static readonly AssemblyMinHeightPropertyType _assemblyMinHeight = AssemblyMinHeightPropertyType.Create();
        private static readonly BeamDepthPropertyType _beamDepth = BeamDepthPropertyType.Create();
        private static readonly BlockedPropertyType _blocked = BlockedPropertyType.Create();
        private static readonly CanBeRotatedPropertyType _canBeRotated = CanBeRotatedPropertyType.Create();
        private static readonly CapacityPropertyType _capacity = CapacityPropertyType.Create();
        private static readonly ColumnCapAndBaseGroupPropertyType _columnCapAndBaseGroup = new ColumnCapAndBaseGroupPropertyType();
        private static readonly ColumnWidthPropertyType _columnWidth = ColumnWidthPropertyType.Create();
        private static readonly ConcreteAndMasonryGroupPropertyType _concreteAndMasonryGroup = new ConcreteAndMasonryGroupPropertyType();
        private static readonly ConditionPropertyType _condition = new ConditionPropertyType();
        private static readonly CoveragePropertyType _coverage = CoveragePropertyType.Create();
        private static readonly DensityPropertyType _density = DensityPropertyType.Create();
        private static readonly DescriptionPropertyType _description = new DescriptionPropertyType();
        private static readonly DesignDepthPropertyType _designDepthSmall = DesignDepthPropertyType.CreateSmall();
        private static readonly DesignDepthPropertyType _designDepthTiny = DesignDepthPropertyType.CreateTiny();
        private static readonly DesignUsagePropertyType _designUsage = new DesignUsagePropertyType();
        private static readonly DesignUsageStringPropertyType _designUsageString = new DesignUsageStringPropertyType();
        private static readonly DesignWidthPropertyType _designWidthSmall = DesignWidthPropertyType.CreateSmall();
        private static readonly DesignWidthPropertyType _designWidthTiny = DesignWidthPropertyType.CreateTiny();
        private static readonly DiameterPropertyType _diameter = DiameterPropertyType.Create();
        private static readonly Diameter1PropertyType _diameter1 = Diameter1PropertyType.Create();
        private static readonly Diameter2PropertyType _diameter2 = Diameter2PropertyType.Create();
        private static readonly DiaphragmBoundaryNailingPropertyType _diaphragmBoundaryNailing = DiaphragmBoundaryNailingPropertyType.Create();
        private static readonly EdgeSpacingPropertyType _edgeSpacing = EdgeSpacingPropertyType.Create();
        private static readonly FastenerTypePropertyType _fastenerType = new FastenerTypePropertyType();
        private static readonly FieldNailMaxJoistSpacingPropertyType _fieldNailMaxJoistSpacing = FieldNailMaxJoistSpacingPropertyType.Create();
        private static readonly FlangeDepthPropertyType _flangeDepthSmall = FlangeDepthPropertyType.CreateSmall();
        private static readonly FlangeDepthPropertyType _flangeDepthTiny = FlangeDepthPropertyType.CreateTiny();
        private static readonly FlangeWidthPropertyType _flangeWidthTiny = FlangeWidthPropertyType.CreateTiny();
        private static readonly GaugePropertyType _gauge = new GaugePropertyType();
        private static readonly GeneralHardwarePropertyType _generalHardwareType = new GeneralHardwarePropertyType();
        private static readonly GradePropertyType _grade = new GradePropertyType();
        private static readonly HangerGroupPropertyType _hangerGroup = new HangerGroupPropertyType();
        private static readonly HeightPropertyType _height = HeightPropertyType.Create();
        private static readonly HoldownDistancePropertyType _holdownDistance = HoldownDistancePropertyType.Create();
        private static readonly HoldownGroupPropertyType _holdownGroup = new HoldownGroupPropertyType();
        private static readonly HoleDiameterPropertyType _holeDiameter = HoleDiameterPropertyType.Create();
        private static readonly InsideDiameterPropertyType _insideDiameter = InsideDiameterPropertyType.Create();
        private static readonly JoistWidthPropertyType _joistWidth = JoistWidthPropertyType.Create();
        private static readonly LengthPropertyType _lengthSmall = LengthPropertyType.CreateSmall();
        private static readonly LengthPropertyType _lengthTiny = LengthPropertyType.CreateTiny();
        private static readonly LSDColumnFactoredResistancePropertyType _lsdColumnFactoredResistance = LSDColumnFactoredResistancePropertyType.Create();
        private static readonly ManufacturerPropertyType _manufacturer = new ManufacturerPropertyType();
        private static readonly MassPerAreaPropertyType _massPerArea = MassPerAreaPropertyType.Create();
        private static readonly MaxLengthPropertyType _maxLength = MaxLengthPropertyType.Create();
        private static readonly MassPerLengthPropertyType _massPerLength = MassPerLengthPropertyType.Create();
        private static readonly MinFastenerPenetrationPropertyType _minFastenerPenetration = MinFastenerPenetrationPropertyType.Create();
        private static readonly MomentFrameTypePropertyType _momentFrameType = new MomentFrameTypePropertyType();
        private static readonly NailLinesPropertyType _nailLines = NailLinesPropertyType.Create();
        private static readonly NailSizePropertyType _nailSize = new NailSizePropertyType();
        private static readonly NominalFrameSpanPropertyType _nominalFrameSpan = NominalFrameSpanPropertyType.Create();
        private static readonly NominalDepthPropertyType _nominalDepthSmall = NominalDepthPropertyType.CreateSmall();
        private static readonly NominalDepthPropertyType _nominalDepthTiny = NominalDepthPropertyType.CreateTiny();
        private static readonly NominalFrameHeightPropertyType _nominalFrameHeight = NominalFrameHeightPropertyType.Create();
        private static readonly NominalWallHeightPropertyType _nominalWallHeight = NominalWallHeightPropertyType.Create();
        private static readonly NominalWidthPropertyType _nominalWidthSmall = NominalWidthPropertyType.CreateSmall();
        private static readonly NominalWidthPropertyType _nominalWidthTiny = NominalWidthPropertyType.CreateTiny();
        private static readonly NumberOfHolesPropertyType _numberOfHoles = new NumberOfHolesPropertyType();
        private static readonly OtherBoundaryNailingPropertyType _otherBoundaryNailing = OtherBoundaryNailingPropertyType.Create();
        private static readonly OutsideDiameterPropertyType _outsideDiameter = OutsideDiameterPropertyType.Create();
        private static readonly PanelHeightPropertyType _panelHeight = PanelHeightPropertyType.Create();
        private static readonly PanelThicknessPropertyType _panelThickness = PanelThicknessPropertyType.Create();
        private static readonly ParentSizePropertyType _parentSize = new ParentSizePropertyType();
        private static readonly PlateKindPropertyType _plateKind = new PlateKindPropertyType();
        private static readonly PlateTypePropertyType _plateType = new PlateTypePropertyType();
        private static readonly ReceptacleShapePropertyType _receptacleShape = new ReceptacleShapePropertyType();
        private static readonly SeriesPropertyType _series = new SeriesPropertyType();
        private static readonly SheathingThicknessPropertyType _sheathingThickness = SheathingThicknessPropertyType.Create();
        private static readonly SheathingTypePropertyType _sheathingType = new SheathingTypePropertyType();
        private static readonly SheetProductTypePropertyType _sheetProductType = new SheetProductTypePropertyType();
        private static readonly SizePropertyType _size = new SizePropertyType();
        private static readonly SpeciesPropertyType _species = new SpeciesPropertyType();
        private static readonly SteelShapePropertyType _steelShape = new SteelShapePropertyType();
        private static readonly SteelThicknessPropertyType _steelThickness = SteelThicknessPropertyType.Create();
        private static readonly StructuralSheathingPropertyType _structuralSheathing = StructuralSheathingPropertyType.Create();
        private static readonly StudSpacingPropertyType _studSpacing = StudSpacingPropertyType.Create();
        /// <summary>
        /// These three pass a display-name string to the constructor. The Roll and Sheet instances
        /// get the same string but are different types with different Ids.
        /// </summary>
        private static readonly PlateKindPropertyType _systemPlateKind = new PlateKindPropertyType("LormeNixProperty_Kind");
        private static readonly RollProductTypePropertyType _systemRollProductType = new RollProductTypePropertyType("LormeNixProperty_ProductType");
        private static readonly SheetProductTypePropertyType _systemSheetProductType = new SheetProductTypePropertyType("LormeNixProperty_ProductType");
        private static readonly ThicknessPropertyType _thicknessSmall = ThicknessPropertyType.CreateSmall();
        private static readonly ThicknessPropertyType _thicknessTiny = ThicknessPropertyType.CreateTiny();
        private static readonly ThreadedRodTypePropertyType _threadedRodType = new ThreadedRodTypePropertyType();
        private static readonly TreatmentPropertyType _treatment = new TreatmentPropertyType();
        private static readonly TrussAndRafterTiedownGroupPropertyType _trussAndRafterTiedownGroup = new TrussAndRafterTiedownGroupPropertyType();
        private static readonly UseTypePropertyType _useType = new UseTypePropertyType();
        private static readonly WebThicknessPropertyType _webThickness = WebThicknessPropertyType.Create();
        private static readonly WeightPropertyType _weight = WeightPropertyType.Create();

        /// <summary>
        /// Null until LookupAll is first read, then holds the cached dictionary.
        /// </summary>
        private static Dictionary<System.Guid, MaterialPropertyType> _lookupAll;
        /// <summary>
        /// Maps each PropertyTypeID yielded by All to its instance. Use TryGetValue for IDs that
        /// may be absent, such as RollProductTypePropertyType.Id, because the Dictionary indexer
        /// throws KeyNotFoundException for a missing key.
        /// </summary>
        public static Dictionary<System.Guid, MaterialPropertyType> LookupAll
        {
            get
            {
                // Built on the first read and returned unchanged afterwards. The caller receives
                // the cached Dictionary itself, so entries it adds or removes are seen by every
                // later caller.
                if (_lookupAll == null)
                {
                    _lookupAll = All.ToDictionary(t => t.PropertyTypeID, t => t);
                }
                return _lookupAll;
            }
        }

        /// <summary>
        /// Cache for LookupReal, built separately from _lookupAll with its own pass over All.
        /// </summary>
        private static Dictionary<System.Guid, RealPropertyType> _lookupReal;
        /// <summary>
        /// Same keys as LookupAll, restricted to instances that are RealPropertyType. For example,
        /// _sheathingThickness is included because SheathingThicknessPropertyType derives from
        /// RealPropertyType.
        /// </summary>
        public static Dictionary<System.Guid, RealPropertyType> LookupReal
        {
            get
            {
                if (_lookupReal == null)
                {
                    // OfType drops every yielded instance that is not a RealPropertyType, so this
                    // dictionary's keys are a subset of LookupAll's.
                    _lookupReal = All.OfType<RealPropertyType>().ToDictionary(t => t.PropertyTypeID, t => t);
                }
                return _lookupReal;
            }
        }
    }
}
