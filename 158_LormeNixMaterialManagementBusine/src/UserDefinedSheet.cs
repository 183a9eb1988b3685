#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
#endregion

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// User-defined sheet goods. The stored Weight property holds mass per unit area, and Depth,
	/// NominalWidth and NominalDepth are derived from other values.
	/// </summary>
	[global::System.Serializable]
	public class UserDefinedSheet : UserDefinedMaterial, IUserdefinedSheet
	{
		#region Fields

		#region Constants

		private const string _sheetProductTypeResourceFormat = "SheetProductTypeEnum_{0}";

		#endregion Constants

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Explicit constructor, should only be used by the database provider/repository.
		/// </summary>
		public UserDefinedSheet() : base()
		{
		}

		/// <summary>
		/// parameterizedconstructor that takes a Guid and name.   This exists to facilliate constructing a new UserDefinedSheet from codes.
		/// </summary>
		/// <param name="newId">a guid for the new Sheet</param>
		/// <param name="name">the name of the new Sheet</param>
		/// <param name="materialCategoriesId">the Id of the Material Category for the new Sheet</param>
		/// <param name="materialPropertyIds">a list of Material Properties for the new Sheet</param>
		public UserDefinedSheet(Guid newId, string name, Guid materialCategoriesId, IEnumerable<Guid> materialPropertyIds = null)
			: base(newId, name, materialCategoriesId, materialPropertyIds)
		{
			// Weight here means mass per unit area, which MassPerUnitArea exposes.
			AddStandardProperty(MaterialProperty.Width);
			AddStandardProperty(MaterialProperty.Length);
			AddStandardProperty(MaterialProperty.Thickness);
			AddStandardProperty(MaterialProperty.Weight);
			AddStandardProperty(MaterialProperty.Grade);
			AddStandardProperty(MaterialProperty.SheetProductType);
		}

		/// <summary>
		/// Constructor used by the database repository the contruct a UserDefinedSheet object from values stored in the database.
		/// </summary>
		/// <param name="materialsId">Guid, Id of the material, unique, has database Primary Key constraint placed on it.</param>
		/// <param name="name">material name, should be unique but has a database Unique constraint on it, and  other tables may have a reference this value</param>
		/// <param name="imagesID">(optional) Gui, Id of the image, this is the link to the Id of the image record specific or NULL if no image</param>
		/// <param name="image">((optional) bitmap, the actual image that will associated with this material</param>
		/// <param name="materialCategoriesId">Guid,  Material Category that this material should be chosen from</param>
		/// <param name="isObsolete">bool should this material be appearing to users of the product</param>
		/// <param name="width">float, in inches the Width of the sheet material</param>
		/// <param name="length">float, in inches, the Length of the sheet material</param>
		/// <param name="thickness">float, in inches, the thickness of the sheet material</param>
		/// <param name="grade">the grade of this sheet material</param>
		/// <param name="productType">an enumerated value of type sheetproducttype, the productType of this sheet material, non-nullable, has a default value of General</param>
		/// <param name="timeStamp">row version, used for concurrency checking.</param>
		public UserDefinedSheet(Guid materialsId, string name, string description, Guid? imagesID, object image, Guid materialCategoriesId, bool isObsolete, System.Data.SqlTypes.SqlBinary timeStamp, float width, float length, float thickness, float weight, string grade, SheetProductTypeEnum productType)
			: base(materialsId, name, description, imagesID, image, materialCategoriesId, isObsolete, timeStamp)
		{
			AddStandardProperty(MaterialProperty.Width, width);
			AddStandardProperty(MaterialProperty.Length, length);
			AddStandardProperty(MaterialProperty.Thickness, thickness);
			AddStandardProperty(MaterialProperty.Weight, weight);
			AddStandardProperty(MaterialProperty.Grade, grade);
			AddStandardProperty(MaterialProperty.SheetProductType, productType);
		}

		#endregion Constructors

		#region IUserDefinedSheet

		/// <summary>
		/// Identifies this class as a user-defined sheet; CopyPropertiesFrom, by contrast, checks
		/// the source for the catalogue Sheet type.
		/// </summary>
		public override MaterialClassType MaterialClassType
		{
			get { return MaterialClassType.UserDefinedSheet; }
		}

		/// <summary>
		/// Gets or Sets the width defined the value of the IMaterial.
		/// </summary>
		/// <value>The width.</value>
		public float Width
		{
			get
			{
				return GetPropertyValue<float>(MaterialProperty.Width);
			}

			set
			{
				SetPropertyValue(MaterialProperty.Width, "Width", value);
			}
		}

		/// <summary>
		/// Gets or sets the length defined the value of the IMaterial.
		/// </summary>
		/// <value>The length.</value>
		public float Length
		{
			get
			{
				return GetPropertyValue<float>(MaterialProperty.Length);
			}

			set
			{
				SetPropertyValue(MaterialProperty.Length, "Length", value);
			}
		}

		/// <summary>
		/// Gets or sets the mass per / unit area defined the value of the IMaterial.
		/// </summary>
		/// <value>The mass per / unit area.</value>
		public float MassPerUnitArea
		{
			get
			{
				// Same stored property as other materials' Weight, and it raises its change
				// notification as "Weight", not "MassPerUnitArea".
				return GetPropertyValue<float>(MaterialProperty.Weight);
			}

			set
			{
				SetPropertyValue(MaterialProperty.Weight, "Weight", value);
			}
		}

		/// <summary>
		/// Gets or sets the thickness defined the value of the IMaterial.
		/// </summary>
		/// <value>The thickness.</value>
		public float Thickness
		{
			get
			{
				return GetPropertyValue<float>(MaterialProperty.Thickness);
			}

			set
			{
				SetPropertyValue(MaterialProperty.Thickness, "Thickness", value);
			}
		}

		/// <summary>
		/// Gets the depth defined the value of the IMaterial.  
		/// </summary>
		public float Depth
		{
			// A sheet's depth is its thickness, and it has no change notification of its own.
			get { return Thickness; }
		}

		/// <summary>
		/// Gets or sets the area defined the value of the IMaterial.
		/// </summary>
		/// <value>The area.</value>
		public float Area
		{
			// Computed each time. For example, a length of 96 and a width of 48 give 4608, and
			// there is no notification when either one changes.
			get { return Length * Width; }
		}

		/// <summary>
		/// Grade property of the Sheet.
		/// </summary>
		public string Grade
		{
			get
			{
				return GetPropertyValue<string>(MaterialProperty.Grade);
			}

			set
			{
				SetPropertyValue(MaterialProperty.Grade, "Grade", value);
			}
		}

		/// <summary>
		/// Gets or sets the product type.
		/// </summary>
		/// <value>The product type.</value>
		public SheetProductTypeEnum ProductType
		{
			get
			{
				// When there are no property values, or the product type value is empty, this
				// gives General, so it does not fail parsing an empty string.
				if (MaterialPropertyValues.Any() && !String.IsNullOrEmpty(GetPropertyValue(MaterialProperty.SheetProductType).Value))
				{
					return GetPropertyValue<SheetProductTypeEnum>(MaterialProperty.SheetProductType);
				}

				return SheetProductTypeEnum.General;
			}

			set
			{
				SetPropertyValue(MaterialProperty.SheetProductType, "ProductType", value);
			}
		}

		#endregion IUserdefinedSheet

		#region IMaterial

		/// <summary>
		/// Gets or sets the name of the product type.
		/// </summary>
		/// <value>The name of the product type.</value>
		public string ProductTypeName
		{
			get
			{
				return LormeNix.Foundation.UI.Converters.EnumToDisplayConverter.ToDisplayString(ProductType);
			}
		}

		/// <summary>
		/// Gets or sets the nominal width defined the value of the IMaterial.
		/// This is always the same as width.
		/// </summary>
		/// <value>The width of the nominal.</value>
		public float NominalWidth
		{
			get { return Width; }

		}

		/// <summary>
		/// Gets or sets the nominal depth defined the value of the IMaterial.
		/// This is always the same as depth.
		/// </summary>
		/// <value>The depth of the nominal.</value>
		public float NominalDepth
		{
			get { return Depth; }

		}

		#endregion IMaterial

		/// <summary>
		/// Copies only from a catalogue sheet. Other class types, or a sheet-typed object that is
		/// not an ISheet, go to the base copy.
		/// </summary>
		public override bool CopyPropertiesFrom(IMaterial material)
		{
			if (material.MaterialClassType == MaterialClassType.SheetModeling)
			{
				var sheet = material as ISheet;
				if (sheet != null)
				{
					Description = sheet.Description;
					Grade = sheet.Grade;
					Length = sheet.Length;
					MassPerUnitArea = sheet.MassPerUnitArea;
					ProductType = sheet.ProductType;
					Thickness = sheet.Thickness;
					Width = sheet.Width;
					return true;
				}
			}
			return base.CopyPropertiesFrom(material);
		}
	}
}
