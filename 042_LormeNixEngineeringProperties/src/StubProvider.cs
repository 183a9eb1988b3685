/*
 * Supplies placeholder engineering-property providers that return empty design values instead of
 * looking anything up. Each nested provider derives from BasicProvider, whose constructor builds
 * one instance of the paired properties class, marks it IsNull and keeps it. GetProperties then
 * returns that same instance for whatever material is passed. The properties classes are plain
 * holders whose members keep their default values unless a caller sets them. The plate, grip,
 * steel and Posi classes replace a null assignment with an empty array or dictionary, so those
 * getters never yield null. Each provider instance creates and owns its own placeholder object.
 */
using System.Collections.Generic;
using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties
{
   /// <summary>
   /// Serves only as a container for the nested stub types; it declares no members of its own.
   /// </summary>
   internal static class StubProvider
   {
      /// <summary>
      /// Generic base for every stub provider here. TDesignValues is the interface handed to
      /// callers, TMaterial is the material type accepted, and TStubDesignValues is the concrete
      /// class it creates. The constraints require that class to derive from DesignValuesBase,
      /// implement TDesignValues and have a public parameterless constructor, so the base
      /// constructor can build it with new().
      /// </summary>
      [SupportsDesignStandards(true)]
      internal abstract class BasicProvider<TDesignValues, TMaterial, TStubDesignValues> :
         IEngineeringPropertiesProvider<TDesignValues, TMaterial>, IBasicProvider
         where TDesignValues : EngineeringInterfaces.IDesignValues
         where TMaterial : IMaterial
         where TStubDesignValues : DesignValuesBase, TDesignValues, new()

      {
         /// <summary>
         /// The single placeholder result, created once in the constructor and returned by every
         /// GetProperties call. Because it is the same object each time, a change a caller makes to
         /// it appears in every later result from this provider instance.
         /// </summary>
         protected TStubDesignValues _nullProps;

         /// <summary>
         /// Stored exactly as assigned; RefreshSnapShot does nothing whichever value it holds.
         /// </summary>
         public bool UsingSnapShotMode { get; set; }

#pragma warning disable CA1043, CA1044
         /// <summary>
         /// Assigned by the DesignStandard constructors of MaxReactionsProvider, PosiProvider,
         /// EliminatorPropertiesProvider and SteelHeaderPropertiesProvider; GetProperties returns
         /// the same placeholder whatever value it holds.
         /// </summary>
         public DesignStandard DesignCode { get; set; }

         /// <summary>
         /// Always reads true, and the setter discards the assigned value, so assigning false
         /// leaves the getter still returning true.
         /// </summary>
         public bool ApplyLumberTreatmentFactors { get => true; set { } }

#pragma warning restore CA1044, CA1043


         /// <summary>
         /// There is no snapshot state to rebuild, so calling this any number of times, before or
         /// after GetProperties, changes nothing.
         /// </summary>
         public void RefreshSnapShot()
         {
            // do nothing... it's a stub after all.
         }

         /// <summary>
         /// Ignores mat entirely, null included, and returns the stored placeholder. The result is
         /// therefore not null; the IsNull flag set in the constructor is what marks it as a
         /// placeholder.
         /// </summary>
         public TDesignValues GetProperties(TMaterial mat)
         {
            return _nullProps;
         }

         /// <summary>
         /// Non-generic entry reached through IBasicProvider: it casts the IMaterial to TMaterial
         /// and forwards to the typed overload. A material of some other type makes the cast throw
         /// InvalidCastException, so the placeholder is not returned in that case.
         /// </summary>
         IDesignValues IBasicProvider.GetProperties(IMaterial mat)
         {
            return GetProperties((TMaterial)mat);
         }

         /// <summary>
         /// Protected, so only the nested providers reach it through their own constructors.
         /// Example: new PlateProvider() runs this with TStubDesignValues set to PlateProperties.
         /// The result is a PlateProperties whose IsNull is true, whose numbers are 0, whose
         /// strings are null and whose GripValues and SteelValues are empty arrays.
         /// </summary>
         protected BasicProvider()
         {
            var null_props = new TStubDesignValues();
            // Set before the instance is stored, so GetProperties can never hand out this object
            // with IsNull still false.
            null_props.IsNull = true;
            _nullProps = null_props;
         }
      }      
      ///////////////////////////////////////////////////////////////

      internal sealed class LumberProvider : BasicProvider<EngineeringInterfaces.ILumberProperties, IMemberMaterial, LumberProperties>, ILumberPropertiesProvider
      {
      }

      /// <summary>
      /// Placeholder returned by LumberProvider, which accepts IMemberMaterial. Its settable
      /// members stay at 0, null or false unless a caller assigns them.
      /// </summary>
      internal sealed class LumberProperties : DesignValuesBase, ILumberProperties
      {
         public float E { get; set; }
         public float Emin { get; set; }
         public float Fb { get; set; }
         public float Fc { get; set; }
         public float Fcp { get; set; }
         public float Ft { get; set; }
         public float Ftp { get; set; }
         public float Fv { get; set; }
         public float Fvp { get; set; }
         public float G { get; set; }
         public int HangerWoodGroup { get; set; }
         public int WoodGroup { get; set; }
         public string WoodGroupName { get; set; }
         public string HangerWoodGroupName { get; set; }
         public float MaxTopChordPanelLength { get; set; }
         public float MaxBottomChordPanelLength { get; set; }
         public float MaxWebPanelLength { get; set; }
         public bool IsGlulam { get; set; }
         public bool IsVisuallyGraded { get; set; }
         /// <summary>
         /// Has no setter and no initializer, so it reads 0 on every instance.
         /// </summary>
         public int MaxPlies { get; }
      }
      //////////////////////////////////////////////////////////////////

      internal sealed class PlateProvider : BasicProvider<IPlateProperties, IPlate, PlateProperties>, IPlatePropertiesProvider
      {
      }

      /// <summary>
      /// Placeholder returned by PlateProvider for IPlate materials; the scalar members stay at
      /// their defaults unless set.
      /// </summary>
      internal sealed class PlateProperties : DesignValuesBase, IPlateProperties
      {
         public string PlateType { get; set; }
         public string GaugeDescription { get; set; }
         public float Gauge { get; set; }
         public short ShearStep { get; set; }
         public short TensionStep { get; set; }
         public System.Single XNailSpacing { get; set; }
         public System.Single YNailSpacing { get; set; }
         public float NailsPerArea { get; set; }
         public float NailLen { get; set; }

         /// <summary>
         /// Starts as an empty array, so GripValues is not null even before any assignment.
         /// </summary>
         private IPlateGripProperties[] _gripValues = new PlateGripProperties[] { };
         public IPlateGripProperties[] GripValues
         {
            // Assigning null stores a fresh empty array instead, so callers can enumerate
            // GripValues without a null check. A non-null array is stored by reference, not
            // copied.
            get => _gripValues; set => _gripValues = value ?? new PlateGripProperties[] { };
         }

         /// <summary>
         /// Starts empty for the same reason as _gripValues.
         /// </summary>
         private IPlateSteelProperties[] _steelValues = new PlateSteelProperties[] { };
         public IPlateSteelProperties[] SteelValues
         {
            // Follows the same rule as GripValues: null becomes an empty array, and any other
            // array is kept as given.
            get => _steelValues; set => _steelValues = value ?? new PlateSteelProperties[] { };
         }

         public long Options { get; set; }
         public float MaxSpan { get; set; }
         public string ApprovalNumber { get; set; }
         public float IncreaseGrip { get; set; }
         public float ActualThickness { get; set; }
         public float EdgeDistanceTension { get; set; }
         public float EdgeDistanceCompression { get; set; }
         public float EndDistanceTension { get; set; }
         public float EndDistanceCompression { get; set; }
         public float MinLumberWidth { get; set; }
         public float MaxLumberWidth { get; set; }
      }
      //////////////////////////////////////////////////////////////////

      internal sealed class PlateGripProperties : IPlateGripProperties
      {
         /// <summary>
         /// Element type that fits PlateProperties.GripValues; the short members are plain values
         /// that default to 0.
         /// </summary>
         public short LoadGrainStep { get; set; }
         public short LoadGrainInteroplation { get; set; }
         public short LoadPlateStep { get; set; }
         public short LoadPlateInterpolation { get; set; }

         /// <summary>
         /// Starts as an empty jagged array, so Grip is not null before assignment.
         /// </summary>
         private float[][] _grip = { };
         /// <summary>
         /// Null assigned to Grip becomes an empty outer array. The inner rows of a non-null array
         /// are stored as given, without any check of their own.
         /// </summary>
         public float[][] Grip { get => _grip; set => _grip = value ?? new float[][] { }; }
         public short Group { get; set; }
         public short Application { get; set; }

         /// <summary>
         /// MemberwiseClone makes a shallow copy: the short fields are copied, but the clone shares
         /// the same Grip array object with the original. Editing a grip value through one copy
         /// therefore shows in the other.
         /// </summary>
         public object Clone()
         {
            return MemberwiseClone();
         }
      }

      /// <summary>
      /// Element type that fits PlateProperties.SteelValues; each array property below turns a null
      /// assignment into an empty array.
      /// </summary>
      internal sealed class PlateSteelProperties : IPlateSteelProperties
      {
         public float Fu { get; set; }
         public float Fy { get; set; }

         private float[] _rt = { };
         /// <summary>
         /// Example: setting Rt = null and then reading Rt gives a zero-length array, not null.
         /// </summary>
         public float[] Rt { get => _rt; set => _rt = value ?? new float[] { }; }

         private float[] _shear = { };
         public float[] Shear { get => _shear; set => _shear = value ?? new float[] { }; }

         private float[] _tensionSlotted = { };
         public float[] TensionSlotted { get => _tensionSlotted; set => _tensionSlotted = value ?? new float[] { }; }

         private float[] _tensionSolid = { };
         public float[] TensionSolid { get => _tensionSolid; set => _tensionSolid = value ?? new float[] { }; }

         private float[] _compression = { };
         public float[] Compression { get => _compression; set => _compression = value ?? new float[] { }; }

         public short Application { get; set; }
         /// <summary>
         /// Shallow copy, as in PlateGripProperties: Fu, Fy and Application are copied by value,
         /// while the Rt, Shear, TensionSlotted, TensionSolid and Compression arrays are shared
         /// with the original.
         /// </summary>
         public object Clone()
         {
            return MemberwiseClone();
         }
      }
      /////////////////////////////////////////////////////////////////

      internal sealed class HingePlateProvider : BasicProvider<IHingePlateProperties, IHingePlate, HingeProperties>, IHingePlatePropertiesProvider
      {
      }
      /// <summary>
      /// Placeholder for HingePlateProvider, which accepts IHingePlate; its four load values stay 0
      /// unless set.
      /// </summary>
      internal sealed class HingeProperties : DesignValuesBase, IHingePlateProperties
      {
         public float Shear { get; set; }
         public float Tension { get; set; }
         public float Compression { get; set; }
         public float SheathedCompression { get; set; }
      }
      /////////////////////////////////////////////////////////////////

      internal sealed class MaxReactionsProvider : BasicProvider<IMaxReactionsAndLoadValues, IMaterial, MaxReactionsProperties>, IMaxReactionsAndLoadValuesProvider
      {
         /// <summary>
         /// Only runs the base constructor, which creates the placeholder, so DesignCode keeps its
         /// default value.
         /// </summary>
         public MaxReactionsProvider() : base() { }
         /// <summary>
         /// Chains to the parameterless constructor first, so the placeholder exists before
         /// DesignCode is assigned. The standard passed in does not change what GetProperties
         /// returns.
         /// </summary>
         public MaxReactionsProvider(DesignStandard designCode) : this() => this.DesignCode = designCode;
      }
      /// <summary>
      /// Returned for any IMaterial, because MaxReactionsProvider is typed on the base material
      /// interface rather than a narrower one.
      /// </summary>
      internal sealed class MaxReactionsProperties : DesignValuesBase, IMaxReactionsAndLoadValues
      {
         public float MaxLoading { get; set; }
         public float AccessoryLoading { get; set; }
         public float IntermediateReactionLongBearingNoWebStiff { get; set; }
         public float EndReactionLongBearingNoWebStiff { get; set; }
         public float EndReactionShortBearingNoWebStiff { get; set; }
         public float EndReactionShortBearingWidth { get; set; }
         public float EndReactionLongBearingWidth { get; set; }
         public float MaxLength { get; set; }
      }
      /////////////////////////////////////////////////////////////////

      internal sealed class SheetModelingProvider : BasicProvider<ISheetModelingProperties, ISheet, SheetProperties>, ISheetModelingPropertiesProvider
      {
      }
      /// <summary>
      /// Placeholder for SheetModelingProvider, which accepts ISheet. Its many int flag and
      /// classification members hold 0, and its strings hold null, on the returned instance.
      /// </summary>
      internal sealed class SheetProperties : DesignValuesBase, ISheetModelingProperties
      {
         public float RoofSpanRating { get; set; }
         public float FloorSpanRating { get; set; }
         public string GradeDesignation { get; set; }
         public int GroupNumber { get; set; }
         public string PanelGrade { get; set; }
         public int BondClassification { get; set; }
         public int GradeStressLevel { get; set; }
         public int SandingStatus { get; set; }
         public int EdgeType { get; set; }
         public int WaterResistantFlag { get; set; }
         public int TypeXFlag { get; set; }
         public int FoilBackFlag { get; set; }
         public int SagResistantFlag { get; set; }
         public int ExteriorFlag { get; set; }
         public int StretchWallBoardFlag { get; set; }
         public int AbuseResistantFlag { get; set; }
         public float ModeledThickness { get; set; }
         public int PartiallySupportedPostLoadLimit { get; set; }
      }
      /////////////////////////////////////////////////////////////////

      internal sealed class WallBracingProvider : BasicProvider<IWallBracingAssemblyMaxLoad, IWallBracingAssembly, WallBracingProperties>, IWallBracingAssemblyMaxLoadProvider
      {
      }
      /// <summary>
      /// Placeholder for WallBracingProvider, which accepts IWallBracingAssembly; its three values
      /// stay 0 unless set.
      /// </summary>
      internal sealed class WallBracingProperties : DesignValuesBase, IWallBracingAssemblyMaxLoad
      {
         public float WallHeight { get; set; }
         public float MaximumLoad { get; set; }
         public float InstallationAngle { get; set; }
      }
      /////////////////////////////////////////////////////////////////

      internal sealed class IShapeEWPProvider : BasicProvider<IIShapeEWPProperties, IIShapeEWP, IShapeEWPProperties>, IIShapeEWPProvider
      {
      }
      /// <summary>
      /// Placeholder for IShapeEWPProvider, which accepts IIShapeEWP. Orientation holds the enum's
      /// zero value and EvaluationNumber holds null until assigned.
      /// </summary>
      internal sealed class IShapeEWPProperties : DesignValuesBase, IIShapeEWPProperties
      {
         public bool AllowHoles { get; set; }
         public float MinimumEndSupportLength { get; set; }
         public float MinimumIntermediateSupportLength { get; set; }
         public float MomentCapacityResistanceM { get; set; }
         public float BendingStiffnessEI { get; set; }
         public float ShearModulusG { get; set; }
         public float ShearCapacityResistanceV { get; set; }
         public float ConcentratedLoadCapacityOverLongSupports { get; set; }
         public float LinearLoadCapacityOverLongSupports { get; set; }
         public float EndSupportLengthConsiderationMinimum { get; set; }
         public float EndReactionWithOUTWebStiffenersMinimum { get; set; }
         public float EndReactionWithWebStiffenersMinimum { get; set; }
         public float EndSupportLengthConsiderationIntermediateValue { get; set; }
         public float EndReactionWithOUTWebStiffenersIntermediateValue { get; set; }
         public float EndReactionWithWebStiffenersIntermediateValue { get; set; }
         public float EndSupportLengthConsiderationMaximum { get; set; }
         public float EndReactionWithOUTWebStiffenersMaximum { get; set; }
         public float EndReactionWithWebStiffenersMaximum { get; set; }
         public float IntermediateSupportLengthConsiderationMinimum { get; set; }
         public float IntermediateReactionWithOUTWebStiffenersMinimum { get; set; }
         public float IntermediateReactionWithWebStiffenersMinimum { get; set; }
         public float IntermediateSupportLengthConsiderationMaximum { get; set; }
         public float IntermediateReactionWithOUTWebStiffenersMaximum { get; set; }
         public float IntermediateReactionWithWebStiffenersMaximum { get; set; }
         public float ShearStiffnessCoeffK { get; set; }
         public float AxialStiffnessOfJoist { get; set; }
         public float MaxSideLoad { get; set; }
         public int MaxPlies { get; set; }
         public string EvaluationNumber { get; set; }
         public OrientationTypeEnum Orientation { get; set; }
      }
      /////////////////////////////////////////////////////////////////

      internal sealed class RectangularShapeEWPProvider : BasicProvider<IRectangularShapeEWPProperties, IRectangularEWP, RectangularShapeEWPProperties>, IRectangularShapeEWPProvider
      {
      }
      /// <summary>
      /// Placeholder for RectangularShapeEWPProvider, which accepts IRectangularEWP; every float
      /// reads 0 on the returned instance.
      /// </summary>
      internal sealed class RectangularShapeEWPProperties : DesignValuesBase, IRectangularShapeEWPProperties
      {
         public bool AllowHoles { get; set; }
         public float MinimumEndSupportLength { get; set; }
         public float MinimumIntermediateSupportLength { get; set; }
         public float BendingDesignValueFb { get; set; }
         public float BendingDesignValueFbx { get; set; }
         public float BendingDesignValueFby { get; set; }
         public float TensionParallelToGrain { get; set; }
         public float CompressionParallelToGrain { get; set; }
         public float CompressionPerpendicularToGrainFcperp { get; set; }
         public float CompressionPerpendicularToGrainFcperpx { get; set; }
         public float CompressionPerpendicularToGrainFcperpy { get; set; }
         public float ModulusOfElasticityEx { get; set; }
         public float ModulusOfElasticityEy { get; set; }
         public float ModulusOfElasticityAt5PercentLevelE05x { get; set; }
         public float ModulusOfElasticityAt5PercentLevelE05xUncalculated { get; set; }
         public float ModulusOfElasticityAt5PercentLevelE05y { get; set; }
         public float ShearModulusG { get; set; }
         public float ShearParallelToGrainFv { get; set; }
         public float ShearParallelToGrainFvy { get; set; }
         public float ConcentratedLoadCapacityOverLongSupports { get; set; }
         public float LinearLoadCapacityOverLongSupports { get; set; }
         public int MaxPlies { get; set; }
         public string EvaluationNumber { get; set; }
         public OrientationTypeEnum Orientation { get; set; }
      }
      /////////////////////////////////////////////////////////////////

      internal sealed class SteelPropertiesProvider : BasicProvider<ISteelProperties, ISteel, SteelProperties>, ISteelPropertiesProvider
      {
      }
      /// <summary>
      /// Placeholder for SteelPropertiesProvider, which accepts ISteel; its section properties stay
      /// 0 unless set.
      /// </summary>
      internal sealed class SteelProperties : DesignValuesBase, ISteelProperties
      {
         public float CrossSectionalArea { get; set; }
         public float MomentOfInertiaX { get; set; }
         public float RadiusOfGyrationX { get; set; }
         public float RadiusOfGyrationY { get; set; }
         public float ElasticSectionModulusX { get; set; }
         public float PlasticSectionModulusX { get; set; }

      }
      /////////////////////////////////////////////////////////////////

      internal sealed class WallStripBracingAssemblyProvider : BasicProvider<IWallStripBracingAssemblyProperties, IWallBracingAssembly, WallStripBracingAssemblyProperties>, IWallStripBracingAssemblyPropertiesProvider
      {
      }
      /// <summary>
      /// Placeholder for WallStripBracingAssemblyProvider. That provider accepts the same
      /// IWallBracingAssembly material as WallBracingProvider but returns this different result
      /// type.
      /// </summary>
      internal sealed class WallStripBracingAssemblyProperties : DesignValuesBase, IWallStripBracingAssemblyProperties
      {
         public float MinBraceAngle { get; set; }
         public float MaxBraceAngle { get; set; }
         public int MinWidthBay { get; set; }
         public int MaxWidthBay { get; set; }
         public float Capactiy { get; set; }
         public int MaxHeightbeforeReduction { get; set; }
         /// <summary>
         /// Holds the enum's zero value on the returned instance until assigned.
         /// </summary>
         public EngineeringInterfaces.ReductionMethod ReductionMethod { get; set; }
      }
      /////////////////////////////////////////////////////////////////

      internal sealed class FastenerPropertiesProvider : BasicProvider<IFastenerProperties, IFastener, FastenerProperties>, IFastenerPropertiesProvider
      {
      }
      /// <summary>
      /// Declares no members of its own, so the returned instance carries only what
      /// DesignValuesBase provides, with IsNull set to true.
      /// </summary>
      internal sealed class FastenerProperties : DesignValuesBase, IFastenerProperties
      {
      }
      /////////////////////////////////////////////////////////////////

      internal sealed class PosiProvider : BasicProvider<IPosiProperties, IMetalWeb, PosiProperties>, IPosiPropertiesProvider
      {
         /// <summary>
         /// Only runs the base constructor; DesignCode keeps its default value.
         /// </summary>
         public PosiProvider() : base() { }
         /// <summary>
         /// Runs the parameterless constructor before assigning DesignCode, the same order as in
         /// MaxReactionsProvider.
         /// </summary>
         public PosiProvider(DesignStandard designCode) : this() => this.DesignCode = designCode;
      }
      /// <summary>
      /// Placeholder for PosiProvider, which accepts IMetalWeb; Flange and Grip stay 0 unless set.
      /// </summary>
      internal sealed class PosiProperties : DesignValuesBase, IPosiProperties
      {
         /// <summary>
         /// Starts as an empty dictionary, so AllowableForces is not null before any assignment.
         /// </summary>
         private Dictionary<int, IPosiAllowableForces> _allowableForces = new Dictionary<int, IPosiAllowableForces>();
         public Dictionary<int, IPosiAllowableForces> AllowableForces
         {
            // Assigning null stores a new empty dictionary, so lookups and enumeration need no
            // null check. A non-null dictionary is kept by reference, so later changes made to it
            // through another reference show here too.
            get => _allowableForces; set => _allowableForces = value ?? new Dictionary<int, IPosiAllowableForces>();
         }
         public float Flange { get; set; }
         public float Grip { get; set; }
      }
      /////////////////////////////////////////////////////////////////
      internal sealed class EliminatorPropertiesProvider : BasicProvider<IEliminatorProperties, IEliminator, EliminatorProperties>, IEliminatorPropertiesProvider
      {
         public EliminatorPropertiesProvider() : base() { }
         public EliminatorPropertiesProvider(DesignStandard designCode) : this() => this.DesignCode = designCode;
      }
      /// <summary>
      /// Placeholder for EliminatorPropertiesProvider, which accepts IEliminator; both float
      /// members read 0 on the returned instance.
      /// </summary>
      internal sealed class EliminatorProperties : DesignValuesBase, IEliminatorProperties
      {
         public float Ke66 { get; set; }
         public float Descode { get; set; }
      }

      /////////////////////////////////////////////////////////////////

      internal sealed class SteelHeaderPropertiesProvider : BasicProvider<ISteelHeaderProperties, ISteelHeader, SteelHeaderProperties>, ISteelHeaderPropertiesProvider
      {
         /// <summary>
         /// Only runs the base constructor, leaving DesignCode at its default value.
         /// </summary>
         public SteelHeaderPropertiesProvider() : base() { }
         /// <summary>
         /// Builds the placeholder first, then assigns the design standard, which does not affect
         /// what GetProperties returns.
         /// </summary>
         public SteelHeaderPropertiesProvider(DesignStandard designCode) : this() => this.DesignCode = designCode;
      }
      /// <summary>
      /// Placeholder for SteelHeaderPropertiesProvider, which accepts ISteelHeader. Both bending
      /// flags read false and every capacity reads 0 unless a caller sets them.
      /// </summary>
      internal sealed class SteelHeaderProperties : DesignValuesBase, ISteelHeaderProperties
      {
         public bool IsMinorAxisBendingAllowed { get; set; }
         public bool IsMajorAxisBendingAllowed { get; set; }
         public float PositiveMomentCapacityResistanceM { get; set; }
         public float NegativeMomentCapacityResistanceM { get; set; }
         public float MinimumEndSupportLength { get; set; }
         public float MinimumIntermediateSupportLength { get; set; }
         public float ShearCapacityResistanceV { get; set; }
         public float BendingStiffnessEI { get; set; }
         public float EndReactionMinimum { get; set; }
         public float EndReactionUplift { get; set; }
         public float IntermediateReaction { get; set; }
         public float ConcentratedLoadCapacityOverLongSupports { get; set; }
         public float LinearLoadCapacityOverLongSupports { get; set; }
      }
   }
}
