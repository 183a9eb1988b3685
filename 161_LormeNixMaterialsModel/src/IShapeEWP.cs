/*
 * Holds an I-shaped engineered wood product as an immutable record. The catalogue fields go to
 * SystemMaterial, and twelve product values are copied into readonly fields, each returned
 * unchanged by a matching getter, with MaterialType always IShapeEWP.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class IShapeEWP : SystemMaterial
	{
		#region Constructor

		/// <summary>
		/// Strings and floats alternate at the start of the list (condition, flangeDepth, grade,
		/// manufactureDepth), so a misplaced string fails to compile. Swapping neighbouring floats
		/// such as manufactureDepth and manufactureWidth, or massPerLength and maxLength at the
		/// end, does not.
		/// </summary>
		public IShapeEWP(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup
			, bool isObsolete, Guid manufacturerId, string condition, float flangeDepth, string grade, float manufactureDepth
			, float manufactureWidth, string series, string size, string treatment, float webThickness
			, float massPerLength, float maxLength
			)
			: base(key, name, description, alias, applicationGroup, isObsolete)
		{
			_manufacturerId = manufacturerId;
			_condition = condition;
			_flangeDepth = flangeDepth;
			_grade = grade;
			_manufactureDepth = manufactureDepth;
			_manufactureWidth = manufactureWidth;
			_series = series;
			_size = size;
			_treatment = treatment;
			_webThickness = webThickness;
			// MassPerLength and MaxLength are stored as given; no weight for a length is computed
			// here.
			_massPerLength = massPerLength;
			_maxLength = maxLength;
		}
		#endregion

		public override MaterialType MaterialType { get { return MaterialType.IShapeEWP; } }

		public Guid ManufacturerId { get { return _manufacturerId; } }

		public string Condition { get { return _condition; } }

		public float FlangeDepth { get { return _flangeDepth; } }

		public string Grade { get { return _grade; } }

		public float ManufactureDepth { get { return _manufactureDepth; } }

		public float ManufactureWidth { get { return _manufactureWidth; } }

		public string Series { get { return _series; } }

		/// <summary>
		/// Size is text kept apart from the numeric depth and width values; the two are not checked
		/// against each other.
		/// </summary>
		public string Size { get { return _size; } }

		public string Treatment { get { return _treatment; } }

		public float WebThickness { get { return _webThickness; } }

		public float MassPerLength { get { return _massPerLength; } }

		public float MaxLength { get { return _maxLength; } }

		#region private fields

		private readonly Guid _manufacturerId;
		private readonly string _condition;
		private readonly float _flangeDepth;
		private readonly string _grade;
		private readonly float _manufactureDepth;
		private readonly float _manufactureWidth;
		private readonly string _series;
		private readonly string _size;
		private readonly string _treatment;
		private readonly float _webThickness;
		private readonly float _massPerLength;
		private readonly float _maxLength;

		#endregion
	}
}
