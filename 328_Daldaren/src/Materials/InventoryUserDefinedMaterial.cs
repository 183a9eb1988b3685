/*
 * Models user-defined inventory materials. The general class carries shape, product name, nominal
 * sizes, grade, weight and optional coverage, length and thickness; an I-shape subclass adds
 * flange depth, web thickness and a weight unit. Nominal sizes use float.MinValue as an unset
 * marker and fall back to the actual size on first read. Coverage, length and thickness come from
 * the user-defined category's property definitions: each raw property string is parsed and
 * converted from its internal unit to the definition's display unit, or left null. Subclass
 * constructors, Update, copying and IsSame each run the base version first, then handle their own
 * fields.
 */
using System;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.Utilities;
using Daldaren.Shared;
using LormeNix.Settings;
using LormeNix.Materials.ModelAccess;
using Daldaren.SuiteHelpers;
using LormeNix.Foundation.Units;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.API;

namespace Daldaren.Materials
{
	[Serializable]
	internal class InventoryUserDefinedMaterial : InventoryMaterial, IInventoryUserDefinedMaterial
	{
		/// <summary>
		/// No unit is attached here; the I-shape handle constructor stores a line load converted
		/// from mass per length.
		/// </summary>
		float weight;

		private const byte _version = 0;

		#region IInventoryUserDefinedMaterial Members

		private UserDefinedMaterialShape shape;
		public override MaterialType MaterialType
		{
			get
			{
				return MaterialType.UserDefinedMaterial;
			}
		}
		/// <summary>
		/// You can specify what type this user material should appear under when it shows in
		/// the material catalog.  This is important so that it shows up in the right tab and so
		/// that it can show up in suggestions.
		/// </summary>
		private string product = String.Empty;
		/// <summary>
		/// The setter calls Modified before storing.
		/// </summary>
		public string ProductName
		{
			get
			{
				return product;
			}
			set
			{
				Modified();
				product = value;
			}
		}

		/// <summary>
		/// The nominal size of a material as specified by the user.
		/// </summary>
		private float nominalWidth = float.MinValue;
        public float NominalWidth
		{
			// The fallback is written back without calling Modified. With ActualWidth 3.5, the
			// first read returns 3.5 and keeps it, so a later change to ActualWidth no longer
			// moves this value.
			get
			{
				// if the nominal value is not specified, assume that it is the same as the actual width
				if (this.nominalWidth == float.MinValue)
					this.nominalWidth = this.ActualWidth;

				return this.nominalWidth;
			}
			set
			{
				Modified();
				this.nominalWidth = value;
			}
		}

		/// <summary>
		/// The nominal size of a material as specified by the user.
		/// </summary>
		private float nominalDepth = float.MinValue;
		public float NominalDepth
		{
			// Resolved and stored the same way as NominalWidth, with the same one-time fallback to
			// ActualDepth.
			get
			{
				// if the nominal value is not specified, assume that it is the same as the actual Depth
				if (this.nominalDepth == float.MinValue)
					this.nominalDepth = this.ActualDepth;

				return this.nominalDepth;
			}
			set
			{
				Modified();
				this.nominalDepth = value;
			}
		}

		/// <summary>
		/// Runs only in the US inch configuration and divides a nominal size by 12 when the result
		/// still exceeds the actual size minus the tolerance. With nominal 48 and actual 3.5, 4
		/// exceeds about 3.5, so nominal becomes 4; a second call leaves 4, because 0.33 is
		/// smaller. NaN, 0 and the float.MinValue marker, whose twelfth is still hugely negative,
		/// stay untouched, and Modified is not called.
		/// </summary>
		protected void UpdateLegacyNominalDimensions()
		{
			if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.USInch))
			{
				if (!float.IsNaN(nominalWidth) && nominalWidth != 0 && nominalWidth / 12 > ActualWidth - Units.ToleranceDistance)
					nominalWidth = nominalWidth / 12;
				if (!float.IsNaN(nominalDepth) && nominalDepth != 0 && nominalDepth / 12 > ActualDepth - Units.ToleranceDistance)
					nominalDepth = nominalDepth / 12;
			}
		}

		public float ProductWeight
		{
			get
			{
				return weight;
			}
			set
			{
				Modified();
				weight = value;
			}
		}

		/// <summary>
		/// Null means no parsable coverage was found for the material's category, or none was
		/// supplied.
		/// </summary>
		private float? coverage;
		public float? Coverage
		{
			get
			{
				return coverage;
			}
			set
			{
				Modified();
				coverage = value;
			}
		}

        private float? udmLength;
        public float? UDMLength
        {
            get
            {
                return udmLength;
            }
            set
            {
                Modified();
                udmLength = value;
            }
        }


        private float? udmThickness;
        public float? UDMThickness
        {
            get
            {
                return udmThickness;
            }
            set
            {
                Modified();
                udmThickness = value;
            }
        }

        private string grade = String.Empty;
		public string Grade
		{
			get
			{
				return grade;
			}
			set
			{
				Modified();
				grade = value;
			}
		}

		public UserDefinedMaterialShape Shape
		{
			get
			{
				return shape;
			}
			set
			{
				Modified();
				shape = value;
			}
		}
        #endregion IInventoryUserDefinedMaterial Members

        #region Constructors and Destructors

        /// <summary>
        /// For deserialization support only.
        /// </summary>
        protected InventoryUserDefinedMaterial(SerializationInfo info, StreamingContext context)
		{
			// The I-shape serialization constructor chains here, so DataIn runs for both types.
			SerializeHelper.DataIn(this, info, context);
		}

		/// <summary>
		/// Leaves every field at its initializer: nominal sizes unset at float.MinValue, strings
		/// empty, and nullable values null.
		/// </summary>
		protected InventoryUserDefinedMaterial()
		{
		}
		
		public InventoryUserDefinedMaterial(Guid id, string name, float actualWidth, float actualDepth,
									MaterialManufacturer manufacturer, bool inInventory,
									string alternateID, MaterialSource source, bool canBeRotated,
									ProductTags productTags, bool isPerm)
			: base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
		{
		}
		/// <summary>
		/// Values are stored raw, so passing float.MinValue for a nominal size keeps the fallback
		/// to the actual size.
		/// </summary>
		public InventoryUserDefinedMaterial(Guid id, string name, float actualWidth, float actualDepth,
											MaterialManufacturer manufacturer, bool inInventory, string alternateID,
											MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm,
											UserDefinedMaterialShape shape, 
											string product, float nominalWidth, float nominalDepth, string grade, float weight, float? coverage,
											float? length, float? thickness)
			: base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
		{
			this.shape = shape;

			this.product = product;
			this.nominalWidth = nominalWidth;
			this.nominalDepth = nominalDepth;

			this.grade = grade;
			this.weight = weight;

			this.coverage = coverage;
            this.udmLength = length;
            this.udmThickness = thickness;
		}

		public override void Update(InventoryMaterial src)
		{
            base.Update(src);

			// Runs after base.Update, so a src of another subtype throws InvalidCastException once
			// the shared data has already been copied.
			InventoryUserDefinedMaterial udm = (InventoryUserDefinedMaterial)src;
			this.shape = udm.shape;

			this.product = udm.product;
			this.nominalWidth = udm.nominalWidth;
			this.nominalDepth = udm.nominalDepth;

			this.grade = udm.grade;
			this.weight = udm.weight;
			this.coverage = udm.coverage;
            this.udmLength = udm.udmLength;
            this.udmThickness = udm.udmThickness;
		}

		public InventoryUserDefinedMaterial(InventoryUserDefinedMaterial mat) : base(mat)
		{
			this.shape = mat.shape;

			this.product = mat.product;
			this.nominalWidth = mat.nominalWidth;
			this.nominalDepth = mat.nominalDepth;

			this.grade = mat.grade;
			this.weight = mat.weight;
			this.coverage = mat.coverage;
            this.udmLength = mat.udmLength;
            this.udmThickness = mat.udmThickness;
		}

		/// <summary>
		/// Only base initialization; shape, nominal sizes and the optional values keep their
		/// initializers.
		/// </summary>
		public InventoryUserDefinedMaterial(UserMaterialHandle mat) : base(mat)
		{
		}
		public InventoryUserDefinedMaterial(GenericMaterialHandle mat, Manufacturers manufacturers) : base(mat)
		{
			// Generic handles always receive the non-proprietary manufacturer, whatever the handle
			// holds.
			this.Manufacturer = manufacturers.NonProprietary;
		}
        #endregion

        /// <summary>
        /// The three lookups are independent, so any one of coverage, length or thickness can end
        /// up null while the others hold values.
        /// </summary>
        protected override void UDMFormulaBuilderProps(UserDefinedMaterialHandle mat)
		{
			UserDefinedMaterialCategoryHandle udmCategoryHandle = MaterialApi.Data.MaterialCategoryCollection.Find(MaterialCategoryObj.Id) as UserDefinedMaterialCategoryHandle;
			this.coverage = GetUDMFormBuilderProps(udmCategoryHandle, mat, CoveragePropertyType.Id, CoveragePropertyType.InternalUnit);
            this.udmLength = GetUDMFormBuilderProps(udmCategoryHandle, mat, LengthPropertyType.Id, LengthPropertyType.InternalUnit);
            this.udmThickness = GetUDMFormBuilderProps(udmCategoryHandle, mat, ThicknessPropertyType.Id, ThicknessPropertyType.InternalUnit);
		}

		/// <summary>
		/// Returns null unless the property exists, its text parses as a float, the category
		/// defines that property type, and both the internal and display unit codes map to external
		/// units.
		/// </summary>
		private float? GetUDMFormBuilderProps(MaterialCategoryHandle udmCategoryHandle, UserDefinedMaterialHandle mat, Guid propertyTypeId, int propInternalUnit)
		{
			PropertyValueHandle propVal = mat.Properties.Find(propertyTypeId);
            UserDefinedMaterialCategoryHandle udmCategoryHandle1 = MaterialApi.Data.MaterialCategoryCollection.Find(this.MaterialCategoryObj.Id) as UserDefinedMaterialCategoryHandle;
            if (propVal != null)
            {
                float udmPropertyValueValue;
                // float.TryParse follows the current culture, so text such as "1,5" may parse
                // differently depending on locale; a failed parse gives null.
                if (float.TryParse(propVal.Value, out udmPropertyValueValue))
                {
                    PropertyDefinitionHandle propDef = (udmCategoryHandle1 as UserMaterialCategoryHandle).PropertyDefinitionCollection.FindByPropertyTypeID(propertyTypeId);
                    if (propDef != null)
                    {
                        int displayUnitType = propDef.DisplayUnitType;
                        // Both integer codes are cast to ExternalUnits before mapping; the value
                        // is converted from the internal unit to the definition's display unit.
                        IExternalUnit coverageIntExternalUnit = ((ExternalUnits)propInternalUnit).ToExternalUnit();
                        IExternalUnit coverageExternalUnit = ((ExternalUnits)displayUnitType).ToExternalUnit();
                        if (coverageIntExternalUnit != null && coverageExternalUnit != null)
                        {
                            return GetConvertedValue(coverageIntExternalUnit, coverageExternalUnit, udmPropertyValueValue);
                        }
                    }
                }
            }
            return null;
        }

		internal static float GetConvertedValue(IExternalUnit externalUnitSource, IExternalUnit externalUnitTarget, float valueToConvert)
		{
			// The converter is chosen by the source's measurement type; the result goes through
			// double and is narrowed back to float.
			return (float)Convert.ToDouble(UnitsAPI.Instance.GetConverter(externalUnitSource.MeasurementType).Convert(valueToConvert, externalUnitSource.MeasurementUnit, externalUnitTarget.MeasurementUnit));
		}

		/// <summary>
		/// Coverage, length and thickness take no part in this comparison. Nominal fields are
		/// compared raw, so an instance whose nominal width is still float.MinValue differs from
		/// one already resolved by a read, even if both getters would return the same value.
		/// </summary>
		internal override bool IsSame(InventoryMaterial material)
		{
			if (base.IsSame(material) == false)
				return false;

			InventoryUserDefinedMaterial other = (InventoryUserDefinedMaterial)material;

			return shape == other.shape
				&& product == other.product
				&& nominalWidth == other.nominalWidth && nominalDepth == other.nominalDepth
				&& grade == other.grade && weight == other.weight;
		}

		internal override InventoryMaterial Copy()
		{
			return new InventoryUserDefinedMaterial(this);
		}
	}

	/// <summary>
	/// Class for I-Shapes
	/// </summary>
	[Serializable]
	internal class InventoryUserDefinedIShapeMaterial : InventoryUserDefinedMaterial, IInventoryUserDefinedIShapeMaterial
	{
		/// <summary>
		/// Unlike the nominal sizes, these markers have no fallback, so an unset value reads back
		/// as float.MinValue.
		/// </summary>
		float flangeDepth = float.MinValue;
		float webThickness = float.MinValue;
		UserDefinedMaterialWeightUnit weightUnit;

		private const byte _version = 0;

		#region IInventoryUserDefinedMaterial Members

		public override MaterialType MaterialType
		{
			get
			{
				return MaterialType.IShapeUDM;
			}
		}
		#endregion


		#region IInventoryUserDefinedIShapeMaterial Members

		public float FlangeDepth
		{
			get
			{
				return this.flangeDepth;
			}
			set
			{
				Modified();
				this.flangeDepth = value;
			}
		}
		public float WebThickness
		{
			get
			{
				return this.webThickness;
			}
			set
			{
				Modified();
				this.webThickness = value;
			}
		}

		public UserDefinedMaterialWeightUnit UserDefinedMaterialWeightUnit
		{
			get
			{
				return weightUnit;
			}
			set
			{
				Modified();
				weightUnit = value;
			}
		}
		public float Depth
		{
            get
			{
                // The I Shape UDM uses Flange Depth and Web Thickness.
                return 0;
			}
		}

        #endregion IInventoryUserDefinedIShapeMaterial Members


        #region Constructors and Destructors

        /// <summary>
        /// For deserialization support only.
        /// </summary>
        private InventoryUserDefinedIShapeMaterial(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public InventoryUserDefinedIShapeMaterial(Guid id, string name, float actualWidth, float actualDepth, 
									MaterialManufacturer manufacturer, bool inInventory,
									string alternateID, MaterialSource source, bool canBeRotated,
									ProductTags productTags, bool isPerm)
			: base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
		{
		}
		public InventoryUserDefinedIShapeMaterial(Guid id, string name, float actualWidth, float actualDepth,
										MaterialManufacturer manufacturer, bool inInventory, string alternateID, bool notDisplayed,
										MaterialSource source, bool canBeRotated, MaterialApplicationCategoryCollection applicationCategories,
										ProductTags productTags, bool isPerm,
										UserDefinedMaterialShape shape,
										string product, float nominalWidth, float nominalDepth, 
										string grade, float weight, float coverage, float length, float thickness, 
										UserDefinedMaterialWeightUnit weightUnit, 
										bool treated,
										float flangeDepth, float webThickness, float capWidth,
										float capThickness)
			: base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm,
							shape, product, nominalWidth, nominalDepth, grade, weight, coverage, length, thickness)
		{
			// Of the I-shape-specific arguments, only flange depth, web thickness and weight unit
			// are kept.
			this.flangeDepth = flangeDepth;
			this.webThickness = webThickness;
			this.weightUnit = weightUnit;
		}

		public override void Update(InventoryMaterial src)
		{
			base.Update(src);

			// Throws InvalidCastException after the base update when src is not an I-shape
			// material.
			InventoryUserDefinedIShapeMaterial udm = (InventoryUserDefinedIShapeMaterial)src;
			this.flangeDepth = udm.flangeDepth;
			this.webThickness = udm.webThickness;
			this.weightUnit = udm.weightUnit;
		}
		
		public InventoryUserDefinedIShapeMaterial(InventoryUserDefinedIShapeMaterial mat) : base(mat)
		{
			this.flangeDepth = mat.flangeDepth;
			this.webThickness = mat.webThickness;
			this.weightUnit = mat.weightUnit;
			// After the base copy, the manufacturer is assigned again from the source through the
			// property.
			this.Manufacturer = mat.Manufacturer;
		}
		/// <summary>
		/// Builds from a suite I-shape handle. Shape, grade and weight go through property setters,
		/// so Modified runs during construction. Nominal sizes stay unset and resolve to the
		/// converted actual sizes on first read.
		/// </summary>
		public InventoryUserDefinedIShapeMaterial(UDMIShapeHandle mat, Manufacturers manufacturers) : base(mat)
		{
			this.Shape = UserDefinedMaterialShape.IShape;

			this.ActualWidth = this.unitConverter.DistanceFromSuite(mat.ManufactureWidth);
			this.ActualDepth = this.unitConverter.DistanceFromSuite(mat.ManufactureDepth);

			this.Grade = mat.Grade;

			// The line-load conversion is applied in every configuration, unlike the steel bracing
			// constructor, which depends on the configuration.
			this.ProductWeight = this.unitConverter.LineLoadFromSuiteMassPerLength(mat.MassPerLength);

			this.flangeDepth = this.unitConverter.DistanceFromSuite(mat.FlangeDepth);
			this.webThickness = this.unitConverter.DistanceFromSuite(mat.WebThickness);

			// The weight unit is fixed here and is not read from the handle.
			this.weightUnit = UserDefinedMaterialWeightUnit.PoundsPerLinealFoot;
			//create + initialize members common to all UDM types.
			this.MaterialType = MaterialType.IShapeUDM;
			// The category is the general user-defined one, while the type is IShapeUDM.
			this.MaterialCategory = MaterialCategory.UserDefinedMaterial;

			this.Manufacturer = manufacturers.NonProprietary;
		}

        #endregion Constructors and Destructors

        /// <summary>
        /// Base fields are compared first; a different subtype that passes the base comparison
        /// makes the cast throw.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
		{
			if (base.IsSame(material) == false)
				return false;

			InventoryUserDefinedIShapeMaterial other = (InventoryUserDefinedIShapeMaterial)material;

			return flangeDepth == other.flangeDepth
				&& webThickness == other.webThickness
				&& weightUnit == other.weightUnit;
		}

		internal override InventoryMaterial Copy()
		{
			return new InventoryUserDefinedIShapeMaterial(this);
		}
	}
}
