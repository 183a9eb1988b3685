/*
 * Holds one I-shape material, with flange depth and web thickness alongside width and depth, as
 * readonly fields set once by the internal constructor. A single width and depth pair answers the
 * nominal, design and manufacture dimension properties, so all three views always agree. As a
 * member material it reports itself as its own base material and has no parent materials.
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
    public sealed class IShapeEWP : ProprietaryMaterial, IIShapeEWP
	{
		#region constructors

		/// <summary>
		/// Blanks the five strings so a default instance returns empty text rather than null. The
		/// numeric fields stay at 0.
		/// </summary>
		public IShapeEWP()
		{
			_grade = string.Empty;
			_size = string.Empty;
			_condition = string.Empty;
			_treatment = string.Empty;
			_series = string.Empty;
		}

		/// <summary>
		/// The weight argument is stored as mass per unit length, and maxLength comes last, after
		/// the timestamp. String arguments are kept as passed, so a null here reaches the getters.
		/// </summary>
		internal IShapeEWP(
			Guid materialId,
			Guid materialCategoriesId,
			string name,
			string description,
			string alias, 
			Guid? imagesID, object image, 
			string grade,
			string size,
			string condition,
			string treatment,
			float weight,
			float width,
			float depth,
			float flangeDepth,
			float webThickness,
			Guid manufacturersId,
			bool isObsolete,
			string series,
			SqlBinary timeStamp,
			float maxLength)
			:
			base(materialId,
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
				timeStamp)
		{
			_grade = grade;
			_size = size;
		    _condition = condition;
		    _treatment = treatment;

		    _width = width;
			_depth = depth;
			_flangeDepth = flangeDepth;
			_weightPerUnitLength = weight;
			_webThickness = webThickness;
			_series = series;
			_maxLength = maxLength;
		}

		#endregion constructors

		#region not inherited

		[ExcludeFromOutput]
        public override MaterialClassType MaterialClassType
        {
        	get { return MaterialClassType.IShapeEWP; }
        }

		#endregion not inherited

		#region IIShapeEWP Members

		public float Depth
		{
			get { return _depth; }
		}

		public float Width
		{
			get { return _width; }
		}

		public float FlangeDepth
		{
			get { return _flangeDepth; }
		}

		public float WebThickness
		{
			get { return _webThickness; }
		}

		public float MassPerUnitLength
		{
			get { return _weightPerUnitLength; }
		}

		public string Grade
		{
			get { return _grade; }
		}

		#endregion

		#region IHasSize Members

	    /// <summary>
	    /// Reads the same field as Width. A width of 3.5 reads as 3.5 through Width, NominalWidth,
	    /// DesignWidth and ManufactureWidth alike.
	    /// </summary>
	    [ExcludeFromOutput]
		public float NominalWidth
		{
		    get { return _width; }
		}

	    [ExcludeFromOutput]

		public float NominalDepth
		{
		    get { return _depth; }
		}

		#endregion

		#region IHasDesignDimensions
	    [ExcludeFromOutput]
		public float DesignWidth
		{
		    get { return _width; }
		}

	    [ExcludeFromOutput]
		public float DesignDepth
		{
		    get { return _depth; }
		}

		#endregion
		
		#region IHasManufactureDimensions
	    [ExcludeFromOutput]
		public float ManufactureWidth
		{
		    get { return _width; }
		}

	    [ExcludeFromOutput]
		public float ManufactureDepth
		{
		    get { return _depth; }
		}

		#endregion
		
	    /// <summary>
	    /// Returns this instance, making the material its own base.
	    /// </summary>
	    public IMaterial BaseMaterial()
	    {
	        return this;
	    }

	    /// <summary>
	    /// Returns null, not an empty list, so a caller must check for null before iterating.
	    /// </summary>
	    [ExcludeFromOutput]
		public IList<IMaterial> ParentMaterials
		{
		    get { return null; }
		}

		public string Size
		{
			get
			{
				return this._size;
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

		public string Series
		{
			get
			{
				return this._series;
			}
		}

		public float MaxLength
		{
			get
			{
				return _maxLength;
			}
		}



		#region private members/constants

		/// <summary>
		/// Backs MassPerUnitLength; the constructor fills it from the weight argument.
		/// </summary>
		private readonly float _weightPerUnitLength;
		private readonly float _width;
		private readonly float _depth;
		private readonly float _flangeDepth;
		private readonly float _webThickness;
		private readonly string _grade;
		private readonly string _size;
		private readonly string _condition;
		private readonly string _treatment;
		private readonly string _series;
		private readonly float _maxLength;
		#endregion private members/constants
	}
}
