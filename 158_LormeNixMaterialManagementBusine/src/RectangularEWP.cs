/*
 * Holds a rectangular-section member material whose only stored dimensions are a manufacture width
 * and depth. Width, Depth, the nominal, manufacture and design dimensions all return that pair, so
 * every dimension view agrees. Grade, species, size, treatment, condition, density, series, design
 * usage, maximum length and a rotation flag are stored once and read back unchanged. The
 * IMemberMaterial and IHasDesignDimensions members are explicit, so they can only be reached
 * through those interfaces.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;


namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
    [IncludeInOutputGroup("material")]
    public sealed class RectangularEWP : ProprietaryMaterial, IRectangularEWP
	{
		#region constructors

		/// <summary>
		/// Blanks the six strings. _designUsage, the floats and _canBeRotated keep their defaults.
		/// </summary>
		public RectangularEWP()
		{
			_species = string.Empty;
			_grade = string.Empty;
			_condition = string.Empty;
			_treatment = string.Empty;
			_size = string.Empty;	
			_series = string.Empty;
		}

		/// <summary>
		/// Passes an empty extension string to the base. Density, species and the dimensions are
		/// stored without checks, and canBeRotated is the last parameter, after maxLength.
		/// </summary>
		internal RectangularEWP(
			Guid materialsId,
			Guid materialCategoriesId,
			string name,
			string description,
			string alias,
			Guid? imagesID, object image,
			string grade,
			string size,
			string condition,
			string treatment,
			float density,
			string species,
			float manufactureWidth,
			float manufactureDepth,
			Guid manufacturersId,
			bool isObsolete,
			string series,
			DesignUsage designUsage,
			SqlBinary timestamp,
			float maxLength,
            bool canBeRotated
			)
			: 
			base(materialsId,
				materialCategoriesId,
				manufacturersId,
				name,
				description,
				alias,
				string.Empty,
				imagesID,
				image,
				false,
				false,
				isObsolete,
				timestamp)
		{
			_grade = grade;
			_size = size;
			_condition = condition;
			_treatment = treatment;
			_manufactureWidth = manufactureWidth;
			_manufactureDepth = manufactureDepth;
			_density = density;
			_species = species;
			_series = series;
			_designUsage = designUsage;
			_maxLength = maxLength;
		    _canBeRotated = canBeRotated;
		}

		#endregion constructors

		#region not inherited

		[ExcludeFromOutput]
        public override MaterialClassType MaterialClassType
        {
        	get { return MaterialClassType.RectangularShapeEWP; }
        }

		#endregion not inherited

		#region IRectangularEWP Members

        /// <summary>
        /// Reads the manufacture width. There is no separate nominal or design field, so a
        /// manufacture width of 1.75 is also the nominal and design width.
        /// </summary>
        public float Width 
		{
		    get { return this._manufactureWidth; }
		}

        public float Depth 
		{
		    get { return this._manufactureDepth; }
		}

		#endregion IRectangularEWP Members

		#region IHasSize Members

        [ExcludeFromOutput]
        public float NominalWidth
        {
            get { return this._manufactureWidth; }
        }

        [ExcludeFromOutput]
        public float NominalDepth
        {
            get { return this._manufactureDepth; }
        }

		public string Grade
		{
			get
			{
				return this._grade;
			}
		}

		public string Condition
		{
			get
			{
				return this._condition;
			}
		}

		public string Treatment
		{
			get
			{
				return this._treatment;
			}
		}

		public float Density
		{
			get
			{
				return this._density;
			}
		}

		public string Species
		{
			get
			{
				return this._species;
			}
		}

		public string Size
		{
			get
			{
				return this._size;
			}
		}
		
        [ExcludeFromOutput]
		public float ManufactureWidth
		{
			get
			{
				return this._manufactureWidth;
			}
		}

        [ExcludeFromOutput]
		public float ManufactureDepth
		{
			get
			{
				return this._manufactureDepth;
			}
		}

		public string Series
		{
			get
			{
				return this._series;
			}
		}

	    public DesignUsage DesignUsage
	    {
	        get
	        {
	            return _designUsage;
	        }
	    }

		public float MaxLength
		{
			get
			{
				return _maxLength;
			}
		}

    	public bool CanBeRotated
    	{
    		get
    		{
    			return _canBeRotated;
    		}
    	}

    	#endregion IHasSize Members

		#region IMemberMaterial

        /// <summary>
        /// Explicit, so code holding a RectangularEWP reference does not see ParentMaterials.
        /// Through the interface it returns null, not an empty list.
        /// </summary>
        [ExcludeFromOutput]
        IList<IMaterial> IMemberMaterial.ParentMaterials { get { return null; } }

        /// <summary>
        /// Returns this instance, so the material is its own base.
        /// </summary>
        IMaterial IMemberMaterial.BaseMaterial()
		{
			return this;
		}

        /// <summary>
        /// Explicit like the members above; the design width is the manufacture width.
        /// </summary>
        [ExcludeFromOutput]
        float IHasDesignDimensions.DesignWidth
        {
            get { return this._manufactureWidth; }
        }

        [ExcludeFromOutput]
        float IHasDesignDimensions.DesignDepth
        {
            get { return this._manufactureDepth; }
        }

		#endregion IMemberMaterial

		#region private members/constants
		private readonly string _species;
		private readonly float _density;
		private readonly string _grade;
		private readonly string _condition;
		private readonly string _treatment;
		private readonly string _size;
		private readonly float _manufactureWidth;
		private readonly float _manufactureDepth;
		private readonly string _series;
		/// <summary>
		/// Not set by the parameterless constructor, so an instance made that way holds the enum's
		/// default value.
		/// </summary>
		private readonly DesignUsage _designUsage;
		private readonly float _maxLength;
		private readonly bool _canBeRotated;
		#endregion private members/constants
	}
}
