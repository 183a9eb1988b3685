#region Imports

using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
#endregion

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// An engineered wood member stores its manufactured size in Width and Depth, and its nominal
	/// and design dimensions are only views of those two values.
	/// </summary>
	[Serializable]
	public sealed class UserDefinedRectangularEWP : UserDefinedRectangular, IUserDefinedRectangularEWP
	{
		#region Constructors

		/// <summary>
		/// Explicit constructor, should only be used by the database provider/repository.
		/// </summary>
		public UserDefinedRectangularEWP() : base()
		{
		}

		/// <summary>
		/// parameterized constructor that takes a Guid, name,, and an option list of MaterialPropertyIds.
		/// This exists to facilliate constructing a new User Defined Rectangular EWP from codes.
		/// </summary>
		/// <param name="newId">a Guid, hopefully unique, for the newly created rectangular EWP</param>
		/// <param name="name">the name for the new rectangular EWP</param>
		/// <param name="materialCategoriesId">the material catergory for the new rectangular EWP</param>
		/// <param name="materialPropertyIds">an option list of material property ids</param>
		public UserDefinedRectangularEWP(Guid newId, string name, Guid materialCategoriesId, IEnumerable<Guid> materialPropertyIds = null)
			: base(newId, name, materialCategoriesId, materialPropertyIds)
		{
			// Nominal and design dimension properties are removed so that they cannot drift away
			// from Width and Depth. Species and Series are added, and the usage defaults to Top
			// instead of the inherited Chord.
			RemoveStandardProperty(MaterialProperty.NominalWidth);
			RemoveStandardProperty(MaterialProperty.NominalDepth);
			RemoveStandardProperty(MaterialProperty.DesignWidth);
			RemoveStandardProperty(MaterialProperty.DesignDepth);
			AddStandardProperty(MaterialProperty.Species);
			AddStandardProperty(MaterialProperty.Series);
			DesignUsage = DesignUsage.Top;
		}

		/// <summary>
		/// Constructor that contains all of the values that build a rectangular EWP. contructor is used by the database
		/// repository the contruct this material from the MaterialId
		/// </summary>
		/// <param name="materialsId">  </param>
		/// <param name="name">  </param>
		/// <param name="imagesID">  </param>
		/// <param name="image">  </param>
		/// <param name="materialCategoriesId">  </param>
		/// <param name="isObsolete">  </param>
		/// <param name="species">  </param>
		/// <param name="series">  </param>
		/// <param name="grade">  </param>
		/// <param name="size">  </param>
		/// <param name="condition">  </param>
		/// <param name="treatment">  </param>
		/// <param name="manufactureWidth">  </param>
		/// <param name="manufactureDepth">  </param>
		/// <param name="weight">  </param>
		/// <param name="timestamp">  </param>
		public UserDefinedRectangularEWP(Guid materialsId, Guid materialCategoriesId, string name, string description, Guid? imagesID, object image, string species, string series, string grade, string size, string condition, string treatment, float manufactureWidth, float manufactureDepth, float weight, bool isObsolete, DesignUsage designUsage, System.Data.SqlTypes.SqlBinary timestamp, float maxLength, bool canBeRotated)
			: base(materialsId, name, description, imagesID, image, materialCategoriesId, isObsolete, timestamp, manufactureWidth, manufactureDepth, weight, grade, treatment, condition, size, maxLength, canBeRotated)
		{
			AddStandardProperty(MaterialProperty.Species, species);
			AddStandardProperty(MaterialProperty.Series, series);
			// Set after the base constructor has run, which overrides the Chord default it
			// applied.
			DesignUsage = designUsage;
		}

		#endregion Constructors

		#region IUserDefinedRectangularEWP

		public override MaterialClassType MaterialClassType
		{
			get { return MaterialClassType.UserDefinedRectangularEWP; }
		}

		/// <summary>
		/// For an EWP, the nominal depth is the manufactured depth. The Composer data does not make a distinction between the two.
		/// </summary>
		public override float NominalDepth
		{
			// Both directions go through Depth, so setting NominalDepth also raises the Density
			// notifications and stores nothing under a separate property id.
			get
			{
				return Depth;
			}

			set
			{
				Depth = value;
			}
		}

		/// <summary>
		/// For an EWP, the nominal width is the manufactured width. The Composer data does not make a distinction between the two.
		/// </summary>
		public override float NominalWidth
		{
			get
			{
				return Width;
			}

			set
			{
				Width = value;
			}
		}

		/// <summary>
		/// the species of the EWP
		/// </summary>
		public string Species
		{
			get { return GetPropertyValue<string>(MaterialProperty.Species); }

			set { SetPropertyValue(MaterialProperty.Species, "Species", value); }
		}

		/// <summary>
		/// the series of the EWP
		/// </summary>
		public string Series
		{
			get { return GetPropertyValue<string>(MaterialProperty.Series); }

			set { SetPropertyValue(MaterialProperty.Series, "Series", value); }
		}
		#endregion IUserDefinedRectangularEWP

		#region IMemberMaterial

		/// <summary>
		/// An EWP reports no parent materials, and it returns null, not an empty list.
		/// </summary>
		System.Collections.Generic.IList<IMaterial> IMemberMaterial.ParentMaterials
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Manufacture width
		/// </summary>
		public float ManufactureWidth
		{
			get { return Width; }
		}

		/// <summary>
		/// Manufacture depth
		/// </summary>
		public float ManufactureDepth
		{
			get { return Depth; }
		}

		float IHasDesignDimensions.DesignWidth
		{
			get { return Width; }

		}

		float IHasDesignDimensions.DesignDepth
		{
			get { return Depth; }

		}

		/// <summary>
		/// Copy the properties from the material
		/// </summary>
		/// <param name="material"></param>
		/// <returns></returns>
		public override bool CopyPropertiesFrom(IMaterial material)
		{
			// Copies only from a catalogue rectangular material that also implements
			// IRectangularEWP. Anything else falls back to the base copy.
			if (material.MaterialClassType == MaterialClassType.Rectangular)
			{
				var rectangularEWP = material as IRectangularEWP;
				if (rectangularEWP != null)
				{
					Condition = rectangularEWP.Condition;
					Description = rectangularEWP.Description;
					DesignUsage = rectangularEWP.DesignUsage;
					Grade = rectangularEWP.Grade;
					Size = rectangularEWP.Size;
					Species = rectangularEWP.Species;
					Series = rectangularEWP.Series;
					Treatment = rectangularEWP.Treatment;
					// The source supplies only density, so weight is rebuilt as density times
					// area; for example, 2 × 1.5 × 4 gives 12. This must run from source values,
					// not from this object's Width and Depth, which are assigned only on the next
					// lines.
					Weight = rectangularEWP.Density * rectangularEWP.Width * rectangularEWP.Depth;
					Width = rectangularEWP.Width;
					Depth = rectangularEWP.Depth;

					// These go into Width and Depth again through the overrides, so they repeat
					// the source's actual width and depth just copied.
					NominalWidth = rectangularEWP.Width;
					NominalDepth = rectangularEWP.Depth;
					CanBeRotated = rectangularEWP.CanBeRotated;
					return true;
				}
			}
			return base.CopyPropertiesFrom(material);
		}

		/// <summary>
		/// Override the base AddPropertyValue so that user cannot add manufacture measurements
		/// properties. The EWP stores the manufacture measurement in the depth and width
		/// </summary>
		/// <param name="mpv"></param>
		/// <returns></returns>
		public override bool AddPropertyValue(IMaterialPropertyValue mpv)
		{
			// A null value throws instead of returning false, so false means only that the value
			// was rejected.
			if (mpv == null)
			{
				throw new ArgumentNullException("mpv");
			}

			// EWP does not use nominals, we use the depth and width as the manufacturers
			// depth and width
			if (mpv.PropertyId == MaterialProperty.NominalDepth ||
				mpv.PropertyId == MaterialProperty.NominalWidth ||
				mpv.PropertyId == MaterialProperty.DesignDepth ||
				mpv.PropertyId == MaterialProperty.DesignWidth)
			{
				// Rejected without error, so callers have to check the return value to know that
				// the value was not stored.
				return false;
			}

			return base.AddPropertyValue(mpv);
		}

		/// <summary>
		/// An EWP is its own base material.
		/// </summary>
		IMaterial IMemberMaterial.BaseMaterial()
		{
			return this;
		}

		#endregion IMemberMaterial

		protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
		{
			base.OnPropertyChanged(propertyName);
			// The nominal dimensions mirror Width and Depth, so a change to either also raises the
			// matching nominal name. The recursive call names other properties, so it ends after
			// one level.
			switch (propertyName)
			{
				case "Width":
					OnPropertyChanged("NominalWidth");
					break;
				case "Depth":
					OnPropertyChanged("NominalDepth");
					break;
			}
		}
	}
}
