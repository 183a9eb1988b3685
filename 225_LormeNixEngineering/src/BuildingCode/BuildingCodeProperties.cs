/*
 * Abstract, serializable base that holds one building code's design inputs: dead and live loads
 * for roof, floor, attic and wall, the material loading for each plane, and the deflection ratios
 * and limits for FJ, FB, header and roof members. Subclasses supply the code identity, the allowed
 * loading standards and UpdateLoadingStandard, which fills the loading-standard properties.
 * InitializeDefaultValues runs the virtual Initialize hooks first and then selects the first
 * allowed loading standard. Static helpers filter material collections by the fixing method
 * derived from a MaterialTypeFilter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Resources;
using LormeNix.Engineering.Loading;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Settings;
using LormeNix.TrussBase.Interfaces;

namespace LormeNix.Engineering.BuildingCode
{
	/// <summary>
	/// Serialization goes through GetObjectData and the protected (SerializationInfo,
	/// StreamingContext) constructor, both of which hand every field to SerializationHelper.
	/// </summary>
	[Serializable]
	public abstract class BuildingCodeProperties : PropertiesBase, IBuildingCode, ISerializable
	{
		public abstract BuildingCodeType Code { get; }
		public abstract string Description { get; }
		/// <summary>
		/// Element 0 is used as the default standard by InitializeDefaultValues and by the lazy
		/// LoadingStandardProperties getter, so the array must not be empty and its order matters.
		/// </summary>
		public abstract LoadingStandardType[] AllowedLoadingStandardTypes { get; }
		/// <summary>
		/// The LoadingStandardProperties getter calls this and then returns lsProperties, so an
		/// override is expected to assign LoadingStandardProperties through its protected setter;
		/// if it does not, that getter returns null.
		/// </summary>
		protected abstract void UpdateLoadingStandard (LoadingStandardType loadingStandard);

		private float roofTopChordLiveLoad;
		private float roofTopChordDeadLoad;

		private float roofBottomChordLiveLoad;
		private float roofBottomChordDeadLoad;
		private float roofMassDeadLoad;

		private MaterialLoadingProperties roofPlaneMaterial;
		private MaterialLoadingProperties roofOverhangMaterial;
		private MaterialLoadingProperties ceilingPlaneMaterial;

		private MaterialTypeFilter floorCeilingMaterialType;
		private MaterialLoadingProperties floorCeilingPlaneMaterial;
		private float floorCeilingPlaneMaterialDeadLoad;

		private MaterialLoadingProperties gablePlaneMaterial;

		private float atticFloorLiveLoad;
		private float atticFloorDeadLoad;
		private float atticCeilingDeadLoad;
		private float atticWallDeadLoad;

		private float wallDeadLoad;

		private MaterialLoadingProperties atticWallMaterial;
		private MaterialLoadingProperties wallMaterial;
		private MaterialLoadingProperties atticCeilingMaterial;
		private MaterialLoadingProperties atticFloorMaterial;

		private float floorTopChordDeadLoad;
		private float floorLiveLoad;
		private float floorBottomChordDeadLoad;
		private float floorMassDeadLoad;
		private MaterialLoadingProperties floorPlaneMaterial;

		private float fjLiveLoad, fjLiveLoadLimit;
		private float fjTotalLoad, fjTotalLoadLimit;

		private float fjCantilever;
		private float fjTotalCantilever;
		private float fjAllowableCantileverDeflection;
		private float fjContinuousSpanCVC;
		/// <summary>
		/// Field initializers run in every constructor, including the serialization one, so these
		/// two start with these values before any copying or restoring. InitializeDeflection sets
		/// them to the same values again.
		/// </summary>
		private float fjMaximumVibrationLimit = 1.0f;
		private VibrationSpanOptions fjVibrationSpanOptions;
		private CVCCalculationMethod fjCVCCalculationMethod = CVCCalculationMethod.CSA086_19;

		private float fbLiveLoad, fbLiveLoadLimit;
		private float fbTotalLoad, fbTotalLoadLimit;
		private float fbCantilever;
		private float fbTotalCantilever;
		private float fbAllowableCantileverDeflection;

		private float headerLiveLoad, headerLiveLoadLimit;
		private float headerTotalLoad, headerTotalLoadLimit;
		private float headerCantilever;
		private float headerTotalCantilever;

		private float roofLiveLoad, roofLiveLoadLimit;
		private float roofTotalLoad, roofTotalLoadLimit;
		private float roofCantilever;
		private float roofTotalCantilever;

		/// <summary>
		/// Not copied by the copy constructor, so a copy starts with no accessor until
		/// LibraryAccessor is set.
		/// </summary>
		[NonSerialized]
		private ILibrarySettingsAccessor libraryAccessor;
		private LoadingStandardProperties lsProperties;

		/// <summary>
		/// Not copied by the copy constructor, so every copy starts as not unique.
		/// </summary>
		private bool _unique = false;

		protected BuildingCodeProperties()
		{
		}

		/// <summary>
		/// Most values are read through the source's public properties, so a subclass override of a
		/// property (for example FloorLiveLoad) decides what is copied. Others, such as the attic
		/// and wall fields, are read straight from the source fields.
		/// </summary>
		protected BuildingCodeProperties(BuildingCodeProperties source)
		{
			// floor
			this.floorTopChordDeadLoad = source.FloorTopChordDeadLoad;
			this.floorLiveLoad = source.FloorLiveLoad;
			this.floorBottomChordDeadLoad = source.FloorBottomChordDeadLoad;
			this.floorMassDeadLoad = source.FloorMassDeadLoad;

			// roof
			this.roofTopChordLiveLoad = source.RoofTopChordLiveLoad;
			this.roofTopChordDeadLoad = source.RoofTopChordDeadLoad;

			this.roofBottomChordLiveLoad = source.RoofBottomChordLiveLoad;
			this.roofBottomChordDeadLoad = source.RoofBottomChordDeadLoad;
			this.roofMassDeadLoad = source.RoofMassDeadLoad;

			// ceiling
			this.floorCeilingPlaneMaterialDeadLoad = source.floorCeilingPlaneMaterialDeadLoad;

			// The material getters already return a new MaterialLoadingProperties, so these lines
			// wrap that result in a second new instance. Lines that read source fields directly
			// wrap the stored object once.
			this.roofPlaneMaterial = new MaterialLoadingProperties( source.RoofPlaneMaterial );
			this.roofOverhangMaterial = new MaterialLoadingProperties( source.RoofOverhangMaterial );
			this.ceilingPlaneMaterial = new MaterialLoadingProperties( source.CeilingPlaneMaterial );
			this.floorCeilingPlaneMaterial = new MaterialLoadingProperties( source.FloorCeilingPlaneMaterial );
			this.floorPlaneMaterial = new MaterialLoadingProperties( source.floorPlaneMaterial );
			this.gablePlaneMaterial = new MaterialLoadingProperties( source.gablePlaneMaterial );

			this.floorCeilingMaterialType = source.floorCeilingMaterialType;

			// attic
			this.atticFloorLiveLoad = source.atticFloorLiveLoad;
			this.atticFloorDeadLoad = source.atticFloorDeadLoad;
			this.atticCeilingDeadLoad = source.atticCeilingDeadLoad;
			this.atticWallDeadLoad = source.atticWallDeadLoad;
			this.atticWallMaterial = new MaterialLoadingProperties( source.atticWallMaterial );
			this.atticCeilingMaterial = new MaterialLoadingProperties( source.atticCeilingMaterial );
			this.atticFloorMaterial = new MaterialLoadingProperties( source.atticFloorMaterial );

			// wall
			this.wallDeadLoad = source.wallDeadLoad;
			this.wallMaterial = new MaterialLoadingProperties( source.wallMaterial );

			// FJ
			this.fjLiveLoad = source.FJLiveDeflectionRatio;
			this.fjLiveLoadLimit = source.FJLiveDeflectionLimit;

			this.fjTotalLoad = source.FJTotalDeflectionRatio;
			this.fjTotalLoadLimit = source.FJTotalDeflectionLimit;

			// A zero cantilever ratio on the source falls back to half the span ratio. For
			// example, a source with FJLiveDeflectionRatio 480 and fjCantilever 0 gives 240 here.
			// A non-zero value is kept as is.
			this.fjCantilever = ( source.fjCantilever == 0 ) ? source.FJLiveDeflectionRatio / 2 : source.fjCantilever;
			this.fjTotalCantilever = ( source.fjTotalCantilever == 0 ) ? source.FJTotalDeflectionRatio / 2 : source.fjTotalCantilever;

			this.fjAllowableCantileverDeflection = source.FJAllowableCantileverDeflection;
			this.fjContinuousSpanCVC = source.FJDefinitionContinuousSpanCVCCalculation;
			this.fjMaximumVibrationLimit = source.fjMaximumVibrationLimit;
			this.fjVibrationSpanOptions = source.fjVibrationSpanOptions;
			this.fjCVCCalculationMethod = source.fjCVCCalculationMethod;

			// FB
			this.fbLiveLoad = source.FBLiveDeflectionRatio;
			this.fbLiveLoadLimit = source.FBLiveDeflectionLimit;

			this.fbTotalLoad = source.FBTotalDeflectionRatio;
			this.fbTotalLoadLimit = source.FBTotalDeflectionLimit;

			this.fbCantilever = ( source.fbCantilever == 0 ) ? source.FBLiveDeflectionRatio / 2 : source.fbCantilever;
			this.fbTotalCantilever = ( source.fbTotalCantilever == 0 ) ? source.FBTotalDeflectionRatio / 2 : source.fbTotalCantilever;
			this.fbAllowableCantileverDeflection = source.FBAllowableCantileverDeflection;

			// Header
			this.headerLiveLoad = source.HeaderLiveDeflectionRatio;
			this.headerLiveLoadLimit = source.HeaderLiveDeflectionLimit;
			this.headerTotalLoad = source.HeaderTotalDeflectionRatio;
			this.headerTotalLoadLimit = source.HeaderTotalDeflectionLimit;
			// Header and roof use the same zero fallback but read the source fields, which hold
			// the same values the ratio properties return.
			this.headerCantilever = ( source.headerCantilever == 0 ) ? source.headerLiveLoad / 2 : source.headerCantilever;
			this.headerTotalCantilever = ( source.headerTotalCantilever == 0 ) ? source.headerTotalLoad / 2 : source.headerTotalCantilever;

			// Roof
			this.roofLiveLoad = source.RoofLiveDeflectionRatio;
			this.roofLiveLoadLimit = source.RoofLiveDeflectionLimit;
			this.roofTotalLoad = source.RoofTotalDeflectionRatio;
			this.roofTotalLoadLimit = source.RoofTotalDeflectionLimit;
			this.roofCantilever = ( source.roofCantilever == 0 ) ? source.roofLiveLoad / 2 : source.roofCantilever;
			this.roofTotalCantilever = ( source.roofTotalCantilever == 0 ) ? source.roofTotalLoad / 2 : source.roofTotalCantilever;

			// A source whose loading standard was never resolved stays unresolved in the copy, and
			// the copy's LoadingStandardProperties getter will resolve it lazily later.
			this.lsProperties = ( source.lsProperties == null ) ? null : source.lsProperties.Copy();
		}

		/// <summary>
		/// Loads and deflections are set before the loading standard. Subclass overrides of the
		/// Initialize hooks therefore run before UpdateLoadingStandard.
		/// </summary>
		public override void InitializeDefaultValues ()
		{
			InitializeFloorLoading ();
			InitializeRoofLoading ();
			InitializeAtticLoading ();
			InitializeDeflection ();
			InitializeWallLoading();

			// On a new object lsProperties is still null, so the setter's null check forces
			// UpdateLoadingStandard for element 0. That element always passes
			// IsLoadingStandardTypeAllowed.
			this.LoadingStandardType = this.AllowedLoadingStandardTypes [ 0 ];
		}

		protected virtual void InitializeFloorLoading ()
		{
			floorLiveLoad = 0;
			floorTopChordDeadLoad = 0;
			floorBottomChordDeadLoad = 0;
			floorMassDeadLoad = 0;

			// The default material load is 28 psf converted to the internal pressure unit, the
			// same figure used by every default material in the Initialize hooks.
			float defaultMaterialLoadValue = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float> (
				28f, PressureMeasurementUnit.PoundsPerSquareFeet );

			// Every default material is a direct-fixed, clad, continuous material with zero
			// stiffness, isDefault false and no wind permeability, built through
			// CreateDirectMaterial.
			this.floorPlaneMaterial = CreateDirectMaterial ( "Default", defaultMaterialLoadValue, 0, false, MaterialLoadingProperties.PropertyType.FloorLoading, false );

			// The floor ceiling type defaults to Battens while its material is created as
			// direct-fixed, so the stored filter and the material's fixing method start out
			// different.
			floorCeilingMaterialType = MaterialTypeFilter.Battens;
			floorCeilingPlaneMaterial = CreateDirectMaterial ( "Default", defaultMaterialLoadValue, 0, false, MaterialLoadingProperties.PropertyType.CeilingLoading, false );

			floorCeilingPlaneMaterialDeadLoad = 0;
		}

		/// <summary>
		/// All roof point loads start at zero, so only the 28 psf default materials carry load
		/// until a subclass or user sets values.
		/// </summary>
		protected virtual void InitializeRoofLoading ()
		{
			roofTopChordLiveLoad = 0;
			roofTopChordDeadLoad = 0;

			roofBottomChordLiveLoad = 0;
			roofBottomChordDeadLoad = 0;
			roofMassDeadLoad = 0;

			float defaultMaterialLoadValue = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float> (
				28f, PressureMeasurementUnit.PoundsPerSquareFeet );

			roofPlaneMaterial = CreateDirectMaterial ( "Default", defaultMaterialLoadValue, 0, false, MaterialLoadingProperties.PropertyType.RoofLoading, false );
			roofOverhangMaterial = CreateDirectMaterial ( "Default", defaultMaterialLoadValue, 0, false, MaterialLoadingProperties.PropertyType.SoffitLoading, false );
			ceilingPlaneMaterial = CreateDirectMaterial ( "Default", defaultMaterialLoadValue, 0, false, MaterialLoadingProperties.PropertyType.CeilingLoading, false );
		}

		protected virtual void InitializeAtticLoading ()
		{
			// Attic defaults are 40 psf floor live load, 10 psf floor dead load and 10 psf ceiling
			// dead load, each converted to internal pressure units. Attic wall dead load is zero.
			atticFloorLiveLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>( 40, PressureMeasurementUnit.PoundsPerSquareFeet );
			atticFloorDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>( 10, PressureMeasurementUnit.PoundsPerSquareFeet );
			atticCeilingDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>( 10, PressureMeasurementUnit.PoundsPerSquareFeet );
			atticWallDeadLoad = 0;

			float defaultMaterialLoadValue = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>( 28, PressureMeasurementUnit.PoundsPerSquareFeet );
			atticWallMaterial = CreateDirectMaterial( "Default", defaultMaterialLoadValue, 0, false, MaterialLoadingProperties.PropertyType.AtticWallLoading, false );
			atticCeilingMaterial = CreateDirectMaterial( "Default", defaultMaterialLoadValue, 0, false, MaterialLoadingProperties.PropertyType.AtticCeilingLoading, false );
			this.atticFloorMaterial = CreateDirectMaterial( "Default", defaultMaterialLoadValue, 0, false, MaterialLoadingProperties.PropertyType.FloorLoading, false );
		}

		protected virtual void InitializeWallLoading()
		{
			wallDeadLoad = 0;

			float defaultMaterialLoadValue = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(
				28f, PressureMeasurementUnit.PoundsPerSquareFeet );

			this.wallMaterial = CreateDirectMaterial( "Default", defaultMaterialLoadValue, 0, false, MaterialLoadingProperties.PropertyType.WallLoading, false );
		}

		/// <summary>
		/// Ratio fields are plain numbers and limit fields are lengths converted from inches. Each
		/// cantilever ratio is half its span ratio. The FJ values 480 and 240 give 240 and 120, FB
		/// and header values 360 and 240 give 180 and 120, and roof values 240 and 180 give 120 and
		/// 90.
		/// </summary>
		protected virtual void InitializeDeflection()
		{
			fjLiveLoad = 480f;
			fjLiveLoadLimit = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.75f,LengthMeasurementUnit.Inch);
			fjTotalLoad = 240f;
			fjTotalLoadLimit = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(1f,LengthMeasurementUnit.Inch);
			fjAllowableCantileverDeflection = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.375f,LengthMeasurementUnit.Inch);
			fjCantilever = fjLiveLoad / 2;
			fjTotalCantilever = fjTotalLoad / 2;
			fjContinuousSpanCVC = 0.625f;

			fjMaximumVibrationLimit = 1.0f;
			fjVibrationSpanOptions = VibrationSpanOptions.ClearSpan;
			fjCVCCalculationMethod = CVCCalculationMethod.CSA086_19;

			fbLiveLoad = 360;
			fbLiveLoadLimit = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.75f,LengthMeasurementUnit.Inch);
			fbTotalLoad = 240;
			fbTotalLoadLimit = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(1f,LengthMeasurementUnit.Inch);
			fbAllowableCantileverDeflection = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.375f,LengthMeasurementUnit.Inch);
			fbCantilever = fbLiveLoad / 2;
			fbTotalCantilever = fbTotalLoad / 2;

			headerLiveLoad = 360;
			headerLiveLoadLimit = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.75f,LengthMeasurementUnit.Inch);
			headerTotalLoad = 240;
			headerTotalLoadLimit = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(1f,LengthMeasurementUnit.Inch);
			headerCantilever = headerLiveLoad / 2;
			headerTotalCantilever = headerTotalLoad / 2;

			roofLiveLoad = 240;
			roofLiveLoadLimit = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.75f,LengthMeasurementUnit.Inch);
			roofTotalLoad = 180;
			roofTotalLoadLimit = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(1f,LengthMeasurementUnit.Inch);
			roofCantilever = roofLiveLoad / 2;
			roofTotalCantilever = roofTotalLoad / 2;
		}

		/// <summary>
		/// Pairs with the protected serialization constructor below. Both delegate to
		/// SerializationHelper, which reads or writes the fields of this instance.
		/// </summary>
		public void GetObjectData ( SerializationInfo info, StreamingContext context )
		{
			SerializationHelper.GetFieldData ( this, info, context );
		}

		protected BuildingCodeProperties ( SerializationInfo info, StreamingContext context )
		{
			SerializationHelper.SetFields ( this, info, context );
		}

		public ILibrarySettingsAccessor LibraryAccessor
		{
			get { return this.libraryAccessor; }
			set { this.libraryAccessor = value; }
		}

		/// <summary>
		/// The base reports no seismic consideration, and a subclass overrides this to turn it on.
		/// </summary>
		public virtual bool ConsiderSeismic
		{
			get { return false; }
		}

		/// <summary>
		/// Hidden from property grids by Browsable(false). The base returns the collection's full
		/// name list unfiltered, and a null collection throws a NullReferenceException.
		/// </summary>
		[Browsable(false)]
		public virtual List<string> GetAllowedFloorLiveLoadCategoryStrings(LoadingCategoryPropsCollection floorLiveLoadCategories)
		{
			return (floorLiveLoadCategories.LoadCategoryNameList);
		}

		public override string ToString ()
		{
			// Shows the code's name, so a subclass that overrides Name also changes what lists and
			// combo boxes display.
			return ( this.Name );
		}

		public BuildingCodeFamily CodeFamily
		{
			get
			{
				// Family() and Name() on the code enum come from extension methods on
				// BuildingCodeType.
				return Code.Family();
			}
		}

		public virtual string Name
		{
			get { return Code.Name(); }
		}

		public virtual float RoofTopChordLiveLoad
		{
			get { return roofTopChordLiveLoad; }
			set { roofTopChordLiveLoad = value; }
		}

		public virtual float RoofTopChordDeadLoad
		{
			get { return roofTopChordDeadLoad; }
			set { roofTopChordDeadLoad = value; }
		}

		/// <summary>
		/// Getters return a newly built MaterialLoadingProperties from the stored one, while
		/// setters store the given reference directly. This holds for every material property in
		/// this class.
		/// </summary>
		public virtual MaterialLoadingProperties RoofPlaneMaterial
		{
			get { return new MaterialLoadingProperties(roofPlaneMaterial); }
			set { roofPlaneMaterial = value; }
		}

		public virtual MaterialLoadingProperties RoofOverhangMaterial
		{
			get { return new MaterialLoadingProperties(roofOverhangMaterial); }
			set { roofOverhangMaterial = value; }
		}

		public virtual MaterialLoadingProperties CeilingPlaneMaterial
		{
			get { return new MaterialLoadingProperties(ceilingPlaneMaterial); }
			set { ceilingPlaneMaterial = value; }
		}

		public MaterialTypeFilter FloorCeilingMaterialType
		{
			get { return this.floorCeilingMaterialType; }
			set { this.floorCeilingMaterialType = value; }
		}

		public MaterialLoadingProperties FloorCeilingPlaneMaterial
		{
			get { return new MaterialLoadingProperties(floorCeilingPlaneMaterial); }
			set { floorCeilingPlaneMaterial = value; }
		}

		public float FloorCeilingPlaneMaterialDeadLoad
		{
			get { return floorCeilingPlaneMaterialDeadLoad; }
			set { floorCeilingPlaneMaterialDeadLoad = value; }
		}

		public virtual float RoofBottomChordLiveLoad
		{
			get { return roofBottomChordLiveLoad; }
			set { roofBottomChordLiveLoad = value; }
		}

		public virtual float RoofBottomChordDeadLoad
		{
			get { return roofBottomChordDeadLoad; }
			set { roofBottomChordDeadLoad = value; }
		}

		public virtual float RoofMassDeadLoad
		{
			get { return roofMassDeadLoad; }
			set { roofMassDeadLoad = value; }
		}

		public virtual MaterialLoadingProperties GablePlaneMaterial
		{
			get { return new MaterialLoadingProperties(gablePlaneMaterial); }
			set { gablePlaneMaterial = value; }
		}

		/// <summary>
		/// The base has no live load categories: it returns null and ignores assignments. Codes
		/// that use categories override this, and likewise the concentrated loads and
		/// FloorLiveLoadCategory below.
		/// </summary>
		public virtual LoadingCategoryProperties AtticFloorLiveLoadCategory
		{
			get { return null; }
			set {}
		}

		public float AtticFloorLiveLoad
		{
			get { return atticFloorLiveLoad; }
			set { atticFloorLiveLoad = value; }
		}

		public virtual float AtticFloorConcentratedLiveLoad
		{
			get { return 0; }
			set {}
		}

		public float AtticFloorDeadLoad
		{
			get { return atticFloorDeadLoad; }
			set { atticFloorDeadLoad = value; }
		}

		public float AtticCeilingDeadLoad
		{
			get { return atticCeilingDeadLoad; }
			set { atticCeilingDeadLoad = value; }
		}

		public float AtticWallDeadLoad
		{
			get { return atticWallDeadLoad; }
			set { atticWallDeadLoad = value; }
		}

		public MaterialLoadingProperties AtticWallMaterial
		{
			get { return new MaterialLoadingProperties(atticWallMaterial); }
			set { atticWallMaterial = value; }
		}

		public MaterialLoadingProperties AtticCeilingMaterial
		{
			get { return new MaterialLoadingProperties(atticCeilingMaterial); }
			set { atticCeilingMaterial = value; }
		}

		public MaterialLoadingProperties AtticFloorMaterial
		{
			get { return new MaterialLoadingProperties(atticFloorMaterial); }
			set { atticFloorMaterial = value; }
		}

		/// <summary>
		/// The base reports no filter for attic and wall materials. FilterBasedOnMaterialType maps
		/// None to FixingMethod.None, so only materials with no fixing method would match.
		/// </summary>
		public virtual MaterialTypeFilter AtticCeilingMaterialType
		{
			get { return MaterialTypeFilter.None; }
		}

		public virtual MaterialTypeFilter AtticWallMaterialType
		{
			get { return MaterialTypeFilter.None; }
		}

		public float WallDeadLoad
		{
			get { return this.wallDeadLoad; }
			set { this.wallDeadLoad = value; }
		}

		public MaterialLoadingProperties WallMaterial
		{
			get { return new MaterialLoadingProperties(wallMaterial); }
			set { wallMaterial = value; }
		}

		public virtual MaterialTypeFilter WallMaterialType
		{
			get { return MaterialTypeFilter.None; }
		}

		public virtual float FloorTopChordDeadLoad
		{
			get { return floorTopChordDeadLoad; }
			set { floorTopChordDeadLoad = value; }
		}

		public virtual LoadingCategoryProperties FloorLiveLoadCategory
		{
			get { return null; }
			set {}
		}

		/// <summary>
		/// The base returns null for every height, meaning no balcony category applies unless a
		/// subclass overrides this.
		/// </summary>
		public virtual LoadingCategoryProperties AssociatedBalconyLiveLoadProperty(float heightAboveGround)
		{
			return null;
		}

		public virtual float FloorLiveLoad
		{
			get { return floorLiveLoad; }
			set { floorLiveLoad = value; }
		}

		public virtual float FloorConcentratedLiveLoad
		{
			get { return 0; }
			set {}
		}

		public virtual float FloorBottomChordDeadLoad
		{
			get { return floorBottomChordDeadLoad; }
			set { floorBottomChordDeadLoad = value; }
		}

		public virtual float FloorMassDeadLoad
		{
			get { return floorMassDeadLoad; }
			set { floorMassDeadLoad = value; }
		}

		public virtual MaterialLoadingProperties FloorPlaneMaterial
		{
			get { return new MaterialLoadingProperties(floorPlaneMaterial); }
			set { floorPlaneMaterial = value; }
		}

		public float FJLiveDeflectionRatio
		{
			get { return fjLiveLoad; }
			set { fjLiveLoad = value; }
		}

		public float FJLiveDeflectionLimit
		{
			get { return fjLiveLoadLimit; }
			set { fjLiveLoadLimit = value; }
		}

		public float FJTotalDeflectionRatio
		{
			get { return fjTotalLoad; }
			set { fjTotalLoad = value; }
		}

		public float FJTotalDeflectionLimit
		{
			get { return fjTotalLoadLimit; }
			set { fjTotalLoadLimit = value; }
		}

		public float FJLiveCantileverDeflectionRatio
		{
			get { return fjCantilever; }
			set { fjCantilever = value; }
		}

		public float FJTotalCantileverDeflectionRatio
		{
			get { return fjTotalCantilever; }
			set { fjTotalCantilever = value; }
		}

		public float FJAllowableCantileverDeflection
		{
			get { return fjAllowableCantileverDeflection; }
			set { fjAllowableCantileverDeflection = value; }
		}

		public float FJDefinitionContinuousSpanCVCCalculation
		{
			get { return fjContinuousSpanCVC; }
			set { fjContinuousSpanCVC = value; }
		}

		public float FJMaximumVibrationLimit
		{
			get { return fjMaximumVibrationLimit; }
			set { fjMaximumVibrationLimit = value; }
		}

		public VibrationSpanOptions FJVibrationSpanOptions
		{
			get { return fjVibrationSpanOptions; }
			set { fjVibrationSpanOptions = value; }
		}

		public CVCCalculationMethod FJCVCCalculationMethod
		{
			get { return this.fjCVCCalculationMethod; }
			set { this.fjCVCCalculationMethod = value; }
		}

		public float FBLiveDeflectionRatio
		{
			get { return fbLiveLoad; }
			set { fbLiveLoad = value; }
		}

		public float FBLiveDeflectionLimit
		{
			get { return fbLiveLoadLimit; }
			set { fbLiveLoadLimit = value; }
		}

		public float FBTotalDeflectionRatio
		{
			get { return fbTotalLoad; }
			set { fbTotalLoad = value; }
		}

		public float FBTotalDeflectionLimit
		{
			get { return fbTotalLoadLimit; }
			set { fbTotalLoadLimit = value; }
		}

		public float FBLiveCantileverDeflectionRatio
		{
			get { return fbCantilever; }
			set { fbCantilever = value; }
		}

		public float FBTotalCantileverDeflectionRatio
		{
			get { return fbTotalCantilever; }
			set { fbTotalCantilever = value; }
		}

		public float FBAllowableCantileverDeflection
		{
			get { return fbAllowableCantileverDeflection; }
			set { fbAllowableCantileverDeflection = value; }
		}

		public float HeaderLiveDeflectionRatio
		{
			get { return headerLiveLoad; }
			set { headerLiveLoad = value; }
		}

		public float HeaderLiveDeflectionLimit
		{
			get { return headerLiveLoadLimit; }
			set { headerLiveLoadLimit = value; }
		}

		public float HeaderTotalDeflectionRatio
		{
			get { return headerTotalLoad; }
			set { headerTotalLoad = value; }
		}

		public float HeaderTotalDeflectionLimit
		{
			get { return headerTotalLoadLimit; }
			set { headerTotalLoadLimit = value; }
		}

		public float HeaderLiveCantileverDeflectionRatio
		{
			get { return headerCantilever; }
			set { headerCantilever = value; }
		}

		public float HeaderTotalCantileverDeflectionRatio
		{
			get { return headerTotalCantilever; }
			set { headerTotalCantilever = value; }
		}

		public float RoofLiveDeflectionRatio
		{
			get { return roofLiveLoad; }
			set { roofLiveLoad = value; }
		}

		public float RoofLiveDeflectionLimit
		{
			get { return roofLiveLoadLimit; }
			set { roofLiveLoadLimit = value; }
		}

		public float RoofTotalDeflectionRatio
		{
			get { return roofTotalLoad; }
			set { roofTotalLoad = value; }
		}

		public float RoofTotalDeflectionLimit
		{
			get { return roofTotalLoadLimit; }
			set { roofTotalLoadLimit = value; }
		}

		public float RoofLiveCantileverDeflectionRatio
		{
			get { return roofCantilever; }
			set { roofCantilever = value; }
		}

		public float RoofTotalCantileverDeflectionRatio
		{
			get { return roofTotalCantilever; }
			set { roofTotalCantilever = value; }
		}

		/// <summary>
		/// The base has nothing to repair after a job loads, so it reports that no data changed and
		/// no invalidation is needed.
		/// </summary>
		public virtual void CleanUpAfterJobLoad ( out bool dataUpdated, out bool jobInvalidationRequired )
		{
			dataUpdated = false;
			jobInvalidationRequired = false;
		}

		/// <summary>
		/// A linear scan over the subclass's array. Duplicate entries are harmless, and an empty
		/// array allows nothing.
		/// </summary>
		internal bool IsLoadingStandardTypeAllowed ( LoadingStandardType type )
		{
			foreach ( LoadingStandardType aLoadingStandardType in AllowedLoadingStandardTypes )
			{
				if ( type == aLoadingStandardType )
				{
					return ( true );
				}
			}

			return ( false );
		}

		public LoadingStandardType LoadingStandardType
		{
			get
			{
				// Unlike LoadingStandardProperties, this getter reads lsProperties without lazy
				// initialization. Before any standard is set it throws a NullReferenceException.
				return ( lsProperties.LoadingStandard );
			}

			set
			{
				// Values not in AllowedLoadingStandardTypes are ignored without error. Setting the
				// current standard again is also a no-op, so UpdateLoadingStandard runs only on a
				// real change or on first initialization.
				if ( IsLoadingStandardTypeAllowed ( value ) )
				{
					if ( ( lsProperties == null ) || ( lsProperties.LoadingStandard != value ) )
					{
						UpdateLoadingStandard ( value );
					}
				}
			}
		}

		public LoadingStandardProperties LoadingStandardProperties
		{
			get
			{
				// Lazily resolves to the first allowed standard on first access. Reading this
				// property can therefore run subclass code and change state.
				if ( lsProperties == null )
				{
					UpdateLoadingStandard ( AllowedLoadingStandardTypes [ 0 ] );
				}
				return ( lsProperties );
			}
			protected set { lsProperties = value; }
		}

		/// <summary>
		/// Lets subclasses check whether a standard is set without triggering the lazy
		/// initialization in LoadingStandardProperties.
		/// </summary>
		protected bool IsLoadingStandardInitialized
		{
			get { return ( lsProperties != null ); }
		}

		public bool Unique
		{
			get { return this._unique; }
			set { this._unique = value; }
		}

		/// <summary>
		/// Returns the DecoratedName of each material whose fixing method equals the one mapped
		/// from materialType, in collection order. Suspended and Clipped both match
		/// SuspendedOrOverbattens materials. An empty collection gives an empty list.
		/// </summary>
		public static List<string> FilterBasedOnMaterialType ( MaterialLoadingPropsCollection materials, MaterialTypeFilter materialType )
		{
			List<string> namesToDisplay = new List<string> ();

			foreach ( MaterialLoadingProperties materialLoadingProperty in materials )
			{
				if ( MapFixingType ( materialType ) == materialLoadingProperty.ML_FixingMethod )
				{
					namesToDisplay.Add ( materialLoadingProperty.DecoratedName );
				}
			}

			return ( namesToDisplay );
		}

		/// <summary>
		/// Several filters can share a fixing method: Suspended and Clipped both give
		/// SuspendedOrOverbattens, and Decking gives Direct. Filter values not listed here fall
		/// back to None.
		/// </summary>
		protected static MaterialLoadingProperties.FixingMethod MapFixingType ( MaterialTypeFilter materialType )
		{
			switch ( materialType )
			{
				case MaterialTypeFilter.Battens:
					return MaterialLoadingProperties.FixingMethod.Battens;
				case MaterialTypeFilter.Suspended:
				case MaterialTypeFilter.Clipped:
					return MaterialLoadingProperties.FixingMethod.SuspendedOrOverbattens;
				case MaterialTypeFilter.Decking:
					return MaterialLoadingProperties.FixingMethod.Direct;
				case MaterialTypeFilter.None:
					return MaterialLoadingProperties.FixingMethod.None;
				default:
					return MaterialLoadingProperties.FixingMethod.None;
			}
		}

		/// <summary>
		/// Builds the filter choices a user can pick for a material collection. It first gathers
		/// the distinct fixing methods present, then walks MaterialTypeFilter in declaration order
		/// and keeps each filter whose mapped method was found.
		/// </summary>
		public static List<Enum> GetAvailableMaterialTypeEnums ( MaterialLoadingPropsCollection loadingMaterials )
		{
			List<MaterialLoadingProperties.FixingMethod> availableFixings = new List<MaterialLoadingProperties.FixingMethod> ();
			List<Enum> materialTypeEnums = new List<Enum> ();

			foreach ( MaterialLoadingProperties prop in loadingMaterials )
			{
				if ( !availableFixings.Contains ( prop.ML_FixingMethod ) )
				{
					availableFixings.Add ( prop.ML_FixingMethod );
				}
			}

			// For example, a collection with only battened and direct materials yields Battens and
			// Decking. If suspended materials are present, both Suspended and Clipped are offered,
			// except under the AsiaPacific configuration, where Clipped is skipped.
			foreach ( MaterialTypeFilter filterType in Enum.GetValues ( typeof ( MaterialTypeFilter ) ) )
			{
				if ( filterType != MaterialTypeFilter.Clipped || !( ApplicationConfiguration.IsCurrentConfiguration ( LormeNix.Settings.Configuration.AsiaPacific ) ) )
				{
					var fixingType = MapFixingType ( filterType );
					// The Contains check stops Enum.GetValues from adding the same value twice
					// when two enum names share one underlying value.
					if ( availableFixings.Contains ( fixingType ) && !materialTypeEnums.Contains ( filterType ) )
					{
						materialTypeEnums.Add ( filterType );
					}
				}
			}
			return materialTypeEnums;
		}

		/// <summary>
		/// Always builds a direct-fixed material with a clad restraint edge and continuous spacing.
		/// The three numeric arguments after spacing are passed as zero, and only the name, load,
		/// stiffness, default flag, property type and wind permeability vary.
		/// </summary>
		public static MaterialLoadingProperties CreateDirectMaterial ( string materialName, float loadValue, float stiffness, bool isDefault, MaterialLoadingProperties.PropertyType propertyType, bool windPermeability = false )
		{
			return new MaterialLoadingProperties ( materialName, MaterialLoadingProperties.FixingMethod.Direct, MaterialLoadingProperties.RestraintEdge.Clad,
				loadValue, stiffness, MaterialLoadingProperties.SpacingMethod.Continuous, 0, 0, 0, isDefault, propertyType, windPermeability );
		}
	}
}
