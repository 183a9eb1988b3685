using System;
using System.Runtime.Serialization;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;
using Daldaren;
using Daldaren.Records;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Materials
{
	#region Moved From Daldaren.Materials.dll

	/// <summary>
	/// <p>The central point of reference for inventory dimension lumber information.
	/// InventoryDimensionLumber is used by classes that are derived from process.
	/// It is a concrete class to keep it as simple and intuitive as possible.
	/// The idea is that there is no need for it to be thread-safe.</p>
	/// 
	/// <p>This was added to handle all information pertaining to 'KILN DRIED'
	/// type of materials.</p> 
	/// </summary>
	[Serializable]
	public class InventoryDimensionLumber : InventoryMaterial, IInventoryDimensionLumber
	{
		#region Members & Properties

		/// <summary>
		/// Parameterless constructor for derived types; fields keep their initializers, so nominal
		/// sizes and density start at float.MinValue.
		/// </summary>
		protected InventoryDimensionLumber()
		{
		}

		public override MaterialCategory MaterialCategory
		{
			get { return MaterialCategory.DimensionLumber; }
		}

		public override MaterialType MaterialType
		{
			get { return Daldaren.Materials.MaterialType.DimensionLumber; }
		}

		/// <summary>
		/// float.MinValue marks "not set"; the Guid-based constructors replace it with 0 or a
		/// supplied value.
		/// </summary>
		private float nominalWidth = float.MinValue;
		private float nominalDepth = float.MinValue;

		private string speciesLong = "";
		private string speciesShort = "";
		private string grade = "";
		private string size = string.Empty;
		private string condition = "";
		private string treatment = "";

		/// <summary>
		/// Nominal width of the lumber, not the surfaced/actual amount
		/// </summary>
		public float NominalWidth { get { return nominalWidth; } set { Modified(); nominalWidth = value; } }
		
		/// <summary>
		/// Nominal depth of the lumber, not the surfaced/actual amount
		/// </summary>
		public float NominalDepth { get { return nominalDepth; } set { Modified(); nominalDepth = value; } }

		/// <summary>
		/// This is the full name of the species of the wood, per the
		/// TJC database / wood that should be identified for this.
		/// <para>An example is, 'Douglas Fir Larch'</para>
		/// </summary>
		public string SpeciesLong { get { return speciesLong; } set { Modified(); speciesLong = value; } }

		/// <summary>
		/// This is the shortened name for the species of the wood,
		/// per the TJC database / wood that should be identified for this.
		/// <para>An example is 'DFL'</para>
		/// </summary>
		public string SpeciesShort { get { return speciesShort; } set { Modified(); speciesShort = value; } }

		/// <summary>
		/// <para>This is the wood grade ('No 2', '##', etc.).</para>
		/// 
		/// <para>Similar to the SpeciesLong and SpeciesShort, this is a way for the
		/// inventory item to refer to its actual species/grade/condition</para>
		/// </summary>
		public string Grade { get { return grade; } set { Modified(); grade = value; } }

		/// <summary>
		/// Size as labeled (2x4,2x6...)
		/// </summary>
		public string Size
		{
			// Lazily builds the label from the nominal sizes the first time it is read while
			// empty, then caches it, so later changes to NominalWidth or NominalDepth do not
			// refresh it.
			get
			{
				if (size == string.Empty)
				{
					// Both values are converted to display units, giving a label like "<width> x
					// <depth>".
					size = Units.InternalToDisplayString(NominalWidth, Units.Type.Distance, true) + " x " + Units.InternalToDisplayString(NominalDepth, Units.Type.Distance, true);
				}
				return size;
			}
		}

		/// <summary>
		/// Condition of the board (Kiln Dried, Dry, Green)
		/// </summary>
		public string Condition { get { return condition; } set { Modified(); condition = value; } }
		public string Treatment { get { return treatment; } set { Modified(); treatment = value; } }

		/// <summary>
		/// F-b
		/// </summary>
		public float Bending { get { return bending; } set { Modified(); bending = value; } }

		/// <summary>
		/// F-t
		/// </summary>
		public float Tension { get { return tension; } set { Modified(); tension = value; } }

		/// <summary>
		/// F-v
		/// </summary>
		public float Shear { get { return shear; } set { Modified(); shear = value; } }

		/// <summary>
		/// E-50
		/// </summary>
		public float E50 { get { return e50; } set { Modified(); e50 = value; } }

		/// <summary>
		/// G-05
		/// </summary>
		public float G05 { get { return g05; } set { Modified(); g05 = value; } }

			/// <summary>
		/// <para>This is the TJS database / TJC internal identifier which tells the
		/// proper Wood Work plugin / solver module "how" to work.</para>
		/// </summary>
		public int WoodGroup { get { return woodGroup; } set { Modified(); woodGroup = value; } }

		/// <summary>
		/// This is much the same as WoodGroup; but gets used by the Hanger Work portion
		/// of the solvers, which may not be exactly the same/or may not even exist
		/// for a framing / stud type of material.
		/// </summary>
		public int HangerWoodGroup { get { return hangerWoodGroup; } set { Modified(); hangerWoodGroup = value; } }

		/// <summary>
		/// Based off the TJC values, this is an explicit density
		/// for the variable
		/// 
		/// <para>DENSITY IN PCF</para>
		/// </summary>
		public float Density { get { return density; } set { Modified(); density = value; } }

		/// <summary>
		/// Truss Joist MacMillan (TJM) Id (or product id). This id is used to exchange data with TJM Trend Wood software.
		/// </summary>
		public string TJProductID { get { return tjProductID; } set { Modified(); tjProductID = value; } }

		/// <summary>
		/// Allowable unit stress in compression parallel to grain in PSI
		/// </summary>
		public float Fc { get { return fc; } set { Modified(); fc = value; } }

		/// <summary>
		/// Allowable unit stress in compression perpendicular to grain in PSI
		/// </summary>
		public float Fcp { get { return fcp; } set { Modified(); fcp = value; } }

		/// <summary>
		/// Allowable modulus of elasticity
		/// </summary>
		public float Emin { get { return emin; } set { Modified(); emin = value; } }

		private float bending;
		private float tension;
		private float shear;
		private float e50;
		private float g05;
		private int woodGroup;
		private int hangerWoodGroup;
		private float density = float.MinValue;
		private string tjProductID = string.Empty;

		private float fc;
		private float fcp;
		private float emin;

		/// <summary>
		/// Stored version of this class layout; kept at 0 here.
		/// </summary>
		private const byte _version = 0;

		#endregion

		#region Constructors

		/// <summary>
		/// Deserialization constructor; fields are filled by SerializeHelper.DataIn instead of the
		/// initializers' later assignments.
		/// </summary>
		private InventoryDimensionLumber(SerializationInfo info, StreamingContext context)
		{
			Serialization.SerializeHelper.DataIn(this, info, context);
		}

		/// <summary>
		/// Writes fields directly, not through setters, so building the record does not flag it
		/// modified; every value starts at 0 or "".
		/// </summary>
		public InventoryDimensionLumber(Guid id, string name,
			float actualWidth, float actualDepth, MaterialManufacturer manufacturer,
			bool inInventory, string alternateID,
			MaterialSource source,
			bool canBeRotated, ProductTags productTags,
			bool isPerm)
			: base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
		{
			//this has been provided to set up the Builder update table
			//to be complete - generated on the fly (takes time)
			nominalWidth = 0;
			nominalDepth = 0;
			grade = "";
			condition = "";
			treatment = "";
			bending = 0;
			tension = 0;
			shear = 0;
			e50 = 0;
			g05 = 0;
			woodGroup = 0;
			hangerWoodGroup = 0;
			speciesShort = "";
			speciesLong = "";
			tjProductID = "";
			density = 0;
			fc = 0;
			fcp = 0;
			emin = 0;
		}//end-InventoryDimensionLumber

		/// <summary>
		/// Optional fc, fcp and emin default to 0 so callers without compression or Emin data still
		/// compile; tjProductID keeps its "" initializer.
		/// </summary>
		public InventoryDimensionLumber(Guid id, string name,
			float actualWidth, float actualDepth, MaterialManufacturer manufacturer,
			bool inInventory, string alternateID,
			MaterialSource source,
			bool canBeRotated, ProductTags productTags,
			bool isPerm,
			float nominalWidth, float nominalDepth,
			string grade, string condition, string treatment, float bending,
			float tension, float shear, float e50, float g05,
			int woodGroup, int hangerWoodGroup, string speciesShort, string speciesLong,
			float density, float fc = 0, float fcp = 0, float emin = 0)
			: base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
		{
			this.nominalWidth = nominalWidth;
			this.nominalDepth = nominalDepth;
			this.grade = grade;
			this.condition = condition;
			this.treatment = treatment;
			this.bending = bending;
			this.tension = tension;
			this.shear = shear;
			this.e50 = e50;
			this.g05 = g05;
			this.woodGroup = woodGroup;
			this.hangerWoodGroup = hangerWoodGroup;
			this.speciesShort = speciesShort;
			this.speciesLong = speciesLong;

			this.density = density;

			this.fc = fc;
			this.fcp = fcp;
			this.emin = emin;

		}//end-InventoryDimensionLumber

		/// <summary>
		/// Copies fields directly without calling Modified(); size is not copied,
		/// and the cast throws for another material type.
		/// </summary>
		public override void Update(InventoryMaterial src)
		{
			base.Update(src);
			var lum = (InventoryDimensionLumber)src;
			nominalWidth = lum.nominalWidth;
			nominalDepth = lum.nominalDepth;
			grade = lum.grade;
			condition = lum.condition;
			treatment = lum.treatment;
			bending = lum.bending;
			tension = lum.tension;
			shear = lum.shear;
			e50 = lum.e50;
			g05 = lum.g05;
			woodGroup = lum.woodGroup;
			hangerWoodGroup = lum.hangerWoodGroup;
			speciesShort = lum.speciesShort;
			speciesLong = lum.speciesLong;
			density = lum.density;
			fc = lum.fc;
			fcp = lum.fcp;
			emin = lum.emin;
			tjProductID = lum.tjProductID;
		}// end-Update

		/// <summary>
		/// Copy constructor; size is not copied, so a copy rebuilds its Size label.
		/// </summary>
		public InventoryDimensionLumber(InventoryDimensionLumber mat)
			: base(mat)
		{
			// copy member variables
			nominalWidth = mat.nominalWidth;
			nominalDepth = mat.nominalDepth;
			grade = mat.grade;
			condition = mat.condition;
			treatment = mat.treatment;
			bending = mat.bending;
			tension = mat.tension;
			shear = mat.shear;
			e50 = mat.e50;
			g05 = mat.g05;
			woodGroup = mat.woodGroup;
			hangerWoodGroup = mat.hangerWoodGroup;
			speciesShort = mat.speciesShort;
			speciesLong = mat.speciesLong;
			density = mat.density;
			fc = mat.fc;
			fcp = mat.fcp;
			emin = mat.emin;
			tjProductID = mat.tjProductID;
		}// end-copy constructor

		/// <summary>
		/// Builds from a database timber handle; Manufacturer is matched by id, and engineering
		/// values are converted from suite units.
		/// </summary>
		public InventoryDimensionLumber(LormeNix.Materials.ModelAccess.TimberHandle mat, Manufacturers manufacturers)
			: base(mat)
		{
			MaterialType = Daldaren.Materials.MaterialType.DimensionLumber;
			MaterialCategory = Daldaren.Materials.MaterialCategory.DimensionLumber;
			Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);

			ActualWidth = unitConverter.DistanceFromSuite(mat.ActualWidth);
			ActualDepth = unitConverter.DistanceFromSuite(mat.ActualDepth);

			// Get engineering properties from engineering API
			LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial material = DataModel.Instance.MaterialCache.Find(mat).Entity as LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial;
			// Without a cached member material, only dimensions and manufacturer are set and the
			// engineering fields stay at their defaults.
			if (material != null)
			{
				LormeNix.EngineeringInterfaces.ILumberProperties props = _engPropAPI.GetLumberProperties(material as LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial);

				AlternateID					= string.Empty;
				bending						= unitConverter.PressureFromSuite(props.Fb);
				condition					= mat.Condition;
				density						= unitConverter.DensityFromSuite(mat.Density);
				e50							= unitConverter.PressureFromSuite(props.E);
				g05							= unitConverter.PressureFromSuite(props.G);
				grade						= mat.Grade;
				hangerWoodGroup				= props.HangerWoodGroup;
				MaterialCategory			= Daldaren.Materials.MaterialCategory.DimensionLumber;
				nominalDepth				= unitConverter.DistanceFromSuite(mat.NominalDepth);
				nominalWidth				= unitConverter.DistanceFromSuite(mat.NominalWidth);
				shear						= unitConverter.PressureFromSuite(props.Fv);
				// Size comes straight from the handle, so the lazy label in Size is only built
				// when this string is empty.
				size						= mat.Size;
				speciesLong					= mat.SpeciesName;
				speciesShort				= mat.SpeciesAbbr;
				tension						= unitConverter.PressureFromSuite(props.Ft);
				treatment					= mat.Treatment;
				woodGroup					= props.WoodGroup;
				fc							= unitConverter.PressureFromSuite(props.Fc);
				fcp							= unitConverter.PressureFromSuite(props.Fcp);
				emin						= unitConverter.PressureFromSuite(props.Emin);
			}
		}

		/// <summary>
		/// Builds from a user-defined rectangular timber handle; these always get the
		/// non-proprietary manufacturer.
		/// </summary>
		public InventoryDimensionLumber(LormeNix.Materials.ModelAccess.UDMRectangularTimberHandle mat, Manufacturers manufacturers)
			: base(mat)
		{
			MaterialType = Daldaren.Materials.MaterialType.DimensionLumber;
			MaterialCategory = Daldaren.Materials.MaterialCategory.DimensionLumber;
			Manufacturer = manufacturers.NonProprietary;

			ActualWidth = unitConverter.DistanceFromSuite(mat.ActualWidth);
			ActualDepth = unitConverter.DistanceFromSuite(mat.ActualDepth);

			// Get engineering properties from engineering API
			LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial material = DataModel.Instance.MaterialCache.Find(mat).Entity as LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial;
			if (material != null)
			{
				// Density is derived as mass per length over cross-section in suite units, before
				// conversion; for example 2 over 0.5 area gives 4. A zero or negative area gives 0
				// instead of dividing by zero.
				float fCrossSectionalArea = mat.ActualWidth * mat.ActualDepth;
				float fDensity = fCrossSectionalArea > 0.0f ? mat.MassPerLength / fCrossSectionalArea : 0.0f;

				LormeNix.EngineeringInterfaces.ILumberProperties props = _engPropAPI.GetLumberProperties(material as LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial);

				AlternateID					= string.Empty;
				bending						= unitConverter.PressureFromSuite(props.Fb);
				condition					= mat.Condition;
				density						= unitConverter.DensityFromSuite(fDensity);
				e50							= unitConverter.PressureFromSuite(props.E);
				g05							= unitConverter.PressureFromSuite(props.G);
				grade						= mat.Grade;
				hangerWoodGroup				= props.HangerWoodGroup;
				MaterialCategory			= Daldaren.Materials.MaterialCategory.DimensionLumber;
				nominalDepth				= unitConverter.DistanceFromSuite(mat.NominalDepth);
				nominalWidth				= unitConverter.DistanceFromSuite(mat.NominalWidth);
				shear						= unitConverter.PressureFromSuite(props.Fv);
				size						= mat.Size;
				// Only the species abbreviation is available from this handle, so it is used for
				// both the long and short names.
				speciesLong					= mat.SpeciesAbbr;
				speciesShort				= mat.SpeciesAbbr;
				tension						= unitConverter.PressureFromSuite(props.Ft);
				treatment					= mat.Treatment;
				woodGroup					= props.WoodGroup; 
				// These three are converted from suite units, as in the timber-handle
				// constructor.
				fc							= unitConverter.PressureFromSuite(props.Fc);
				fcp							= unitConverter.PressureFromSuite(props.Fcp);
				emin						= unitConverter.PressureFromSuite(props.Emin);
			}
		}

		#endregion

		/// <summary>
		/// Exact float equality on every field; tjProductID is compared here as well.
		/// </summary>
		internal override bool IsSame(InventoryMaterial material)
		{
			if (!base.IsSame(material))
				return false;

			InventoryDimensionLumber mat = (InventoryDimensionLumber)material;
			return 
				(
				nominalWidth == mat.nominalWidth &&
				nominalDepth == mat.nominalDepth &&
				grade == mat.grade &&
				condition == mat.condition &&
				treatment == mat.treatment &&
				bending == mat.bending &&
				tension == mat.tension &&
				shear == mat.shear &&
				e50 == mat.e50 &&
				g05 == mat.g05 &&
				woodGroup == mat.woodGroup &&
				hangerWoodGroup == mat.hangerWoodGroup &&
				speciesShort == mat.speciesShort &&
				speciesLong == mat.speciesLong &&
				tjProductID == mat.tjProductID &&
				density == mat.density &&
				fc == mat.Fc &&
				fcp == mat.Fcp &&
				emin == mat.Emin
				);
		}// end-IsSame

		//derived from current material object
		internal override InventoryMaterial Copy()
		{
			return new InventoryDimensionLumber(this);
		}// end-Copy

	}// end-InventoryDimensionLumber
	#endregion
}
