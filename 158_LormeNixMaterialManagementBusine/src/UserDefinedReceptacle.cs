using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// A receptacle is a user-defined material whose dimensions and weight live as stored property
	/// values, with no typed fields, so every property reads and writes through the base property
	/// store.
	/// </summary>
	[Serializable]
	public sealed class UserDefinedReceptacle : UserDefinedMaterial, IUserDefinedReceptacle
	{
		#region Constructors

		/// <summary>
		/// Explicit constructor, should only be used by the database provider/repository.
		/// </summary>
		public UserDefinedReceptacle()
			: base()
		{
		}

		/// <summary>
		/// parameterized constructor for creating a UserDefinedReceptacle with default measurements as its properties
		/// and their defaults.
		/// </summary>
		/// <param name="newId">the GUID for the new receptacle</param>
		/// <param name="name">the name for the new receptacle</param>
		/// <param name="materialCategoriesId">the material category of the new receptacle</param>
		/// <param name="materialPropertyIds">the new receptacle's properties default measurements</param>
		public UserDefinedReceptacle(Guid newId, string name, Guid materialCategoriesId, IEnumerable<Guid> materialPropertyIds = null)
			: base(newId, name, materialCategoriesId, materialPropertyIds)
		{
			// A new receptacle gets one standard property per measurement, each with the default
			// value, so every getter below finds a stored value to read.
			AddStandardProperty(MaterialProperty.ReceptacleShape);
			AddStandardProperty(MaterialProperty.Length);
			AddStandardProperty(MaterialProperty.Width);
			AddStandardProperty(MaterialProperty.Depth);
			AddStandardProperty(MaterialProperty.Diameter);
			AddStandardProperty(MaterialProperty.Weight);
		}

		/// <summary>
		/// All values constructor.  This is the constructor used by the database provider/repository to create entities.
		/// </summary>
		/// <param name="materialsId"></param>
		/// <param name="name"></param>
		/// <param name="imagesID"></param>
		/// <param name="image"></param>
		/// <param name="materialCategoriesId"></param>
		/// <param name="isObsolete"></param>
		/// <param name="timeStamp"></param>
		/// <param name="shape"></param>
		/// <param name="length"></param>
		/// <param name="width"></param>
		/// <param name="depth"></param>
		/// <param name="diameter"></param>
		/// <param name="weight"></param>
		public UserDefinedReceptacle(Guid materialsId, string name, string description, Guid? imagesID, object image, Guid materialCategoriesId, bool isObsolete, System.Data.SqlTypes.SqlBinary timeStamp, ReceptacleShapeEnum shape, float length, float width, float depth, float diameter, float weight)
			: base(materialsId, name, description, imagesID, image, materialCategoriesId, isObsolete, timeStamp)
		{
			// The stored values are added in the same set and order as the parameterless-values
			// constructor, so a loaded receptacle and a new one expose the same properties.
			AddStandardProperty(MaterialProperty.ReceptacleShape, shape);
			AddStandardProperty(MaterialProperty.Length, length);
			AddStandardProperty(MaterialProperty.Width, width);
			AddStandardProperty(MaterialProperty.Depth, depth);
			AddStandardProperty(MaterialProperty.Diameter, diameter);
			AddStandardProperty(MaterialProperty.Weight, weight);
		}

		#endregion Constructors

		#region IUserDefinedReceptacle

		/// <summary>
		/// Identifies this class as a user-defined receptacle, which other code can test instead of
		/// checking the runtime type.
		/// </summary>
		public override MaterialClassType MaterialClassType
		{
			get { return MaterialClassType.UserDefinedReceptacle; }
		}

		/// <summary>
		/// the shape of the receptacle
		/// </summary>
		public ReceptacleShapeEnum Shape
		{
			// Shape is kept under the ReceptacleShape property id, while the change notification
			// below uses the name "Shape".
			get { return GetPropertyValue<ReceptacleShapeEnum>(MaterialProperty.ReceptacleShape); }

			set { SetPropertyValue<ReceptacleShapeEnum>(MaterialProperty.ReceptacleShape, "Shape", value); }
		}

		/// <summary>
		/// the length of the receptacle
		/// </summary>
		public float Length
		{
			// All receptacle measurements are floats, with no range check, so zero or negative
			// values are stored as given.
			get { return GetPropertyValue<float>(MaterialProperty.Length); }

			set { SetPropertyValue(MaterialProperty.Length, "Length", value); }
		}

		/// <summary>
		/// The width of the receptacle
		/// </summary>
		public float Width
		{
			get { return GetPropertyValue<float>(MaterialProperty.Width); }

			set { SetPropertyValue(MaterialProperty.Width, "Width", value); }
		}

		/// <summary>
		/// the Diameter of the receptacle
		/// </summary>
		public float Diameter
		{
			get { return GetPropertyValue<float>(MaterialProperty.Diameter); }

			set { SetPropertyValue(MaterialProperty.Diameter, "Diameter", value); }
		}

		/// <summary>
		/// the depth of the receptacle
		/// </summary>
		public float Depth
		{
			get { return GetPropertyValue<float>(MaterialProperty.Depth); }

			set { SetPropertyValue(MaterialProperty.Depth, "Depth", value); }
		}

		/// <summary>
		/// the weight of the receptacle
		/// </summary>
		public float Weight
		{
			get { return GetPropertyValue<float>(MaterialProperty.Weight); }

			set { SetPropertyValue(MaterialProperty.Weight, "Weight", value); }
		}
		#endregion IUserDefinedReceptacle
	}
}
