#region Imports

using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;
#endregion

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// User-defined strip material. The stored Weight property holds mass per unit length, and
	/// Depth and the nominal dimensions are read-only views of Width and Thickness.
	/// </summary>
	[global::System.Serializable]
	public class UserDefinedStrip : UserDefinedMaterial, IUserdefinedStrip
	{
		#region Constructors

		/// <summary>
		/// Explicit constructor, should only be used by the database provider/repository.
		/// </summary>
		public UserDefinedStrip() : base()
		{
		}

		/// <summary>
		/// parameterized constructor that takes a Guid and name.   This exists to facilliate constructing a new UserDefinedStrip from codes.
		/// </summary>
		/// <param name="newId">a GUID for the new UserDefinedStrip</param>
		/// <param name="name">the name for the new UserDefinedStrip</param>
		/// <param name="materialCategoriesId">the category for the new UserDefinedStrip</param>
		/// <param name="materialPropertyIds">a list of properties for the new UserDefinedStrip</param>
		public UserDefinedStrip(Guid newId, string name, Guid materialCategoriesId, IEnumerable<Guid> materialPropertyIds = null)
			: base(newId, name, materialCategoriesId, materialPropertyIds)
		{
			// A new strip starts with default values for width, thickness, weight and grade, and
			// it has no length property.
			AddStandardProperty(MaterialProperty.Width);
			AddStandardProperty(MaterialProperty.Thickness);
			AddStandardProperty(MaterialProperty.Weight);
			AddStandardProperty(MaterialProperty.Grade);
		}

		/// <summary>
		/// Constructor used by the database repository the contruct a UserDefinedStrip object from values stored in the database.
		/// </summary>
		/// <param name="materialsId">Guid, Id of the material, unique, has database Primary Key constraint placed on it.</param>
		/// <param name="name">material name, should be unique but has a database Unique constraint on it, and  other tables may have a reference this value</param>
		/// <param name="imagesId">Guid, Id of the image, this is the link to the Id of the image record specific or NULL if no image</param>
		/// <param name="image">bitmap, the actual image that will associated with this material</param>
		/// <param name="materialCategoriesId">Guid,  Material Category that this material should be chosen from</param>
		/// <param name="isObsolete">bool should this material be appearing to users of the product</param>
		/// <param name="width">float, in inches the Width of the strip material</param>
		/// <param name="thickness">float, in inches, the thickness of the strip material</param>
		/// <param name="weight">float, in pounds the weight of the strip material</param>
		/// <param name="grade">the grade of this strip material</param>
		/// <param name="timeStamp">row version, used for concurrency checking.</param>
		public UserDefinedStrip(Guid materialsId, string name, string description, Guid? imagesId, object image, Guid materialCategoriesId, bool isObsolete, System.Data.SqlTypes.SqlBinary timeStamp, float width, float thickness, float weight, string grade)
			: base(materialsId, name, description, imagesId, image, materialCategoriesId, isObsolete, timeStamp)
		{
			// The order and set match the other constructor, so loaded and new strips expose
			// identical properties.
			AddStandardProperty(MaterialProperty.Width, width);
			AddStandardProperty(MaterialProperty.Thickness, thickness);
			AddStandardProperty(MaterialProperty.Weight, weight);
			AddStandardProperty(MaterialProperty.Grade, grade);
		}

		#endregion Constructors

		#region IStrip members

		/// <summary>
		/// the class type of Strip
		/// </summary>
		public override MaterialClassType MaterialClassType
		{
			// Identifies this class as a user-defined strip when code checks material class types.
			get { return MaterialClassType.UserDefinedStrip; }
		}

		/// <summary>
		/// Gets or sets the width defined the value of the IMaterial.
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
		/// The mass per / unit length of the strip
		/// </summary>
		public float MassPerUnitLength
		{
			// Reads and writes the Weight property, and the change is reported under "Weight", not
			// this property's name.
			get { return GetPropertyValue<float>(MaterialProperty.Weight); }

			set { SetPropertyValue(MaterialProperty.Weight, "Weight", value); }
		}


		/// <summary>
		/// The thickness of the strip
		/// </summary>
		public float Thickness
		{
			get { return GetPropertyValue<float>(MaterialProperty.Thickness); }

			set { SetPropertyValue(MaterialProperty.Thickness, "Thickness", value); }
		}

		/// <summary>
		/// Gets the depth defined the value of the IMaterial.  
		/// </summary>
		public float Depth
		{
			// A strip's depth is its thickness. Setting Thickness raises no Depth notification.
			get { return Thickness; }
		}


		/// <summary>
		/// The strip's grade
		/// </summary>
		public string Grade
		{
			get { return GetPropertyValue<string>(MaterialProperty.Grade); }

			set { SetPropertyValue(MaterialProperty.Grade, "Grade", value); }
		}

		/// <summary>
		/// Gets or sets the nominal width defined the value of the IMaterial.
		/// This is always the same as width.
		/// </summary>
		/// <value>The width of the nominal.</value>
		public float NominalWidth
		{
			// Read-only mirror of Width; there is no nominal width property stored for a strip.
			get { return Width; }

		}

		/// <summary>
		/// Gets or sets the nominal depth defined the value of the IMaterial.
		/// This is always the same as depth.
		/// </summary>
		/// <value>The depth of the nominal.</value>
		public float NominalDepth
		{
			// Goes through Depth to Thickness, so a strip's nominal depth always equals its
			// thickness.
			get { return Depth; }

		}

		#endregion IStrip members
	}
}
