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
	/// Base class for user-defined rectangular lumber; UserDefinedRectangularEWP derives from it,
	/// which is why some members are virtual and one constructor is protected.
	/// </summary>
	[Serializable]
	public class UserDefinedRectangular : UserDefinedMaterial, IUserdefinedRectangular
	{
		#region Fields

		#region Constants

		private const string _designUsageResourceFormat = "DesignUsage_{0}";

		#endregion Constants

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Explicit constructor, should only be used by the database provider/repository.
		/// </summary>
		public UserDefinedRectangular() : base()
		{
		}

		/// <summary>
		/// parameterized constructor for UserDefinedRectangular
		/// </summary>
		/// <param name="newId">a Guid for the new UserDefinedRectangular</param>
		/// <param name="name">the name of the new UserDefinedRectangular</param>
		/// <param name="materialCategoriesId">the material category of the new UserDefinesRectangular</param>
		/// <param name="materialPropertyIds">the properties list for the new UserDefinedRectangular</param>
		public UserDefinedRectangular(Guid newId, string name, Guid materialCategoriesId, IEnumerable<Guid> materialPropertyIds = null)
			:base (newId, name, materialCategoriesId, materialPropertyIds)
		{
			// DesignUsage is the only standard property here that starts with a non-default value,
			// which is Chord.
			AddStandardProperty(MaterialProperty.NominalWidth);
			AddStandardProperty(MaterialProperty.NominalDepth);
			AddStandardProperty(MaterialProperty.Width);
			AddStandardProperty(MaterialProperty.Depth);
			AddStandardProperty(MaterialProperty.Weight);
			AddStandardProperty(MaterialProperty.Grade);
			AddStandardProperty(MaterialProperty.Treatment);
			AddStandardProperty(MaterialProperty.Condition);
			AddStandardProperty(MaterialProperty.Size);
			AddStandardProperty(MaterialProperty.DesignUsage, DesignUsage.Chord);
			AddStandardProperty(MaterialProperty.MaxLength);
			AddStandardProperty(MaterialProperty.CanBeRotated);
		}

		/// <summary>
		/// This constructor is used by the database repository to construct material objects.
		/// </summary>
		/// <param name="materialsId"></param>
		/// <param name="name"></param>
		/// <param name="imagesID"></param>
		/// <param name="image"></param>
		/// <param name="materialCategoriesId"></param>
		/// <param name="isObsolete"></param>
		/// <param name="timeStamp"></param>
		/// <param name="width"></param>
		/// <param name="depth"></param>
		/// <param name="weight"></param>
		/// <param name="grade"></param>
		/// <param name="treatment"></param>
		/// <param name="condition"></param>
		/// <param name="size"></param>
		/// <param name="maxLength"></param>
		/// <param name="canBeRotated"></param>
		public UserDefinedRectangular(Guid materialsId, string name, string description, Guid? imagesID, object image, Guid materialCategoriesId, bool isObsolete, System.Data.SqlTypes.SqlBinary timeStamp, float nominalWidth, float nominalDepth, float width, float depth, float weight, string grade, string treatment, string condition, string size, float maxLength, bool canBeRotated)
			: this(materialsId, name, description, imagesID, image, materialCategoriesId, isObsolete, timeStamp, width, depth, weight, grade, treatment, condition, size, maxLength, canBeRotated)
		{
			// The nominal values are added after the shared constructor has run, so a derived
			// class that calls the protected constructor never gets nominal properties.
			AddStandardProperty(MaterialProperty.NominalWidth, nominalWidth);
			AddStandardProperty(MaterialProperty.NominalDepth, nominalDepth);
		}

		/// <summary>
		/// This protected constructor is to facilite other classes that inherit from UserDefinedRectangular to construct UserDefinedRectangular properties
		/// for their own All values constructors.
		/// </summary>
		/// <param name="materialsId"></param>
		/// <param name="name"></param>
		/// <param name="imagesID"></param>
		/// <param name="image"></param>
		/// <param name="materialCategoriesId"></param>
		/// <param name="isObsolete"></param>
		/// <param name="timeStamp"></param>
		/// <param name="width"></param>
		/// <param name="depth"></param>
		/// <param name="weight"></param>
		/// <param name="grade"></param>
		/// <param name="treatment"></param>
		/// <param name="condition"></param>
		/// <param name="size"></param>
		/// <param name="maxLength"></param>
		/// <param name="canBeRotated"></param>
		protected UserDefinedRectangular(Guid materialsId, string name, string description, Guid? imagesID, object image, Guid materialCategoriesId, bool isObsolete, System.Data.SqlTypes.SqlBinary timeStamp, float width, float depth, float weight, string grade, string treatment, string condition, string size, float maxLength, bool canBeRotated)
			: base(materialsId, name, description, imagesID, image, materialCategoriesId, isObsolete, timeStamp)
		{
			// Nominal width and depth are left out on purpose, and the caller adds them if needed.
			// DesignUsage is always set to Chord here, whatever was stored, and a derived class
			// has to overwrite it afterwards.
			AddStandardProperty(MaterialProperty.Width, width);
			AddStandardProperty(MaterialProperty.Depth, depth);
			AddStandardProperty(MaterialProperty.Weight, weight);
			AddStandardProperty(MaterialProperty.Grade, grade);
			AddStandardProperty(MaterialProperty.Treatment, treatment);
			AddStandardProperty(MaterialProperty.Condition, condition);
			AddStandardProperty(MaterialProperty.Size, size);
			AddStandardProperty(MaterialProperty.DesignUsage, DesignUsage.Chord);
			AddStandardProperty(MaterialProperty.MaxLength, maxLength);
			AddStandardProperty(MaterialProperty.CanBeRotated, canBeRotated);
		}

		#endregion Constructors

		#region IUserdefinedRectangular

		/// <summary>
		/// Subclasses override this, so a rectangular EWP reports its own class type, not this one.
		/// </summary>
		public override MaterialClassType MaterialClassType
		{
			get { return MaterialClassType.UserDefinedRectangular; }
		}

		/// <summary>
		/// size value for the member measurement along the width of the member.
		/// This should be the measurement a lumber yard would sell the lumber as, if that's not available then it's should be the value you receive from the supplier
		/// Example: beam size the yard receives is 5 1/2 X 11 5/8, the yard sells this as a 2 x 12 so nominals are 2 x 12
		/// </summary>
		public virtual float NominalWidth
		{
			// Virtual so that the EWP subclass can map the nominal width onto the actual width.
			get
			{
				return GetPropertyValue<float>(MaterialProperty.NominalWidth);
			}

			set
			{
				SetPropertyValue(MaterialProperty.NominalWidth, "NominalWidth", value);
			}
		}

		/// <summary>
		/// size value for the member measurement along the depth of the member.
		/// This should be the measurement a lumber yard would sell the lumber as, if that's not available then it's should be the value you receive from the supplier
		/// Example: beam size the yard receives is 5 1/2 X 11 5/8, the yard sells this as a 2 x 12 so nominals are 2 x 12
		/// </summary>
		public virtual float NominalDepth
		{
			get
			{
				return GetPropertyValue<float>(MaterialProperty.NominalDepth);
			}

			set
			{
				SetPropertyValue(MaterialProperty.NominalDepth, "NominalDepth", value);
			}
		}

		public float Width
		{
			get
			{
				return GetPropertyValue<float>(MaterialProperty.Width);
			}

			set
			{
				// Density depends on width, so its listeners are told only when the stored width
				// actually changed.
				if (SetPropertyValue(MaterialProperty.Width, "Width", value) == true)
				{
					OnPropertyChanged(() => Density);
				}
			}
		}

		public float Depth
		{
			get
			{
				return GetPropertyValue<float>(MaterialProperty.Depth);
			}

			set
			{
				// Same rule as Width, because depth is part of the density divisor.
				if (SetPropertyValue(MaterialProperty.Depth, "Depth", value) == true)
				{
					OnPropertyChanged(() => Density);
				}
			}
		}

		public float Weight
		{
			get
			{
				return GetPropertyValue<float>(MaterialProperty.Weight);
			}

			set
			{
				// Weight is the numerator of Density, so a real change to it also raises Density.
				if (SetPropertyValue(MaterialProperty.Weight, "Weight", value) == true)
				{
					OnPropertyChanged(() => Density);
				}
			}
		}

		/// <summary>
		/// Calculated density.
		/// </summary>
		public float Density
		{
			// Density is weight per unit of cross-section area, with nothing stored. For example,
			// a weight of 12 with a width of 1.5 and a depth of 4 gives 12 / 6 = 2.
			get
			{
				var density = Width * Depth;

				// A zero or negative area returns 0, which also prevents division by zero for a
				// new member with default dimensions.
				if (density > 0)
				{
					return Weight / density;
				}

				return 0f;
			}			
		}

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

		public string Treatment
		{
			get
			{
				return GetPropertyValue<string>(MaterialProperty.Treatment);
			}

			set
			{
				SetPropertyValue(MaterialProperty.Treatment, "Treatment", value);
			}
		}

		public string Condition
		{
			get
			{
				return GetPropertyValue<string>(MaterialProperty.Condition);
			}

			set
			{
				SetPropertyValue(MaterialProperty.Condition, "Condition", value);
			}
		}

		public string Size
		{
			get
			{
				return GetPropertyValue<string>(MaterialProperty.Size);
			}

			set
			{
				SetPropertyValue(MaterialProperty.Size, "Size", value);
			}
		}

		/// <summary>
		/// The intended use of the member
		/// </summary>
		public DesignUsage DesignUsage
		{
			get
			{
				return GetPropertyValue<DesignUsage>(MaterialProperty.DesignUsage);
			}

			// Only code in this assembly can change the usage, for example the EWP constructors.
			internal set
			{
				SetPropertyValue(MaterialProperty.DesignUsage, "DesignUsage", value);
			}
		}

		/// <summary>
		/// Name of the Properties DesignUsage Enum value.
		/// </summary>
		public string DesignUsageName
		{
			get
			{
				// Display text for the current usage enum value.
				return LormeNix.Foundation.UI.Converters.EnumToDisplayConverter.ToDisplayString(DesignUsage);
			}
		}

		/// <summary>
		/// Maximum length value.
		/// </summary>
		public float MaxLength
		{
			get { return GetPropertyValue<float>(MaterialProperty.MaxLength); }

			set { SetPropertyValue(MaterialProperty.MaxLength, "MaxLength", value); }
		}

		/// <summary>
		/// Can you rotate the member for placement in a truss
		/// </summary>
		public bool CanBeRotated
		{
			get { return GetPropertyValue<bool>(MaterialProperty.CanBeRotated); }

			set { SetPropertyValue(MaterialProperty.CanBeRotated, "CanBeRotated", value); }
		}

		#endregion IUserdefinedRectangular
	}
}
