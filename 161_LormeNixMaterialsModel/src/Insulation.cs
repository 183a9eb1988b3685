/*
 * Holds an insulation product: the catalogue fields go to SystemMaterial, and manufacturer,
 * coverage, length, thickness, weight and width are kept in readonly fields and read back
 * unchanged.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class Insulation : SystemMaterial
	{
		#region Constructor

		/// <summary>
		/// The five measures are consecutive floats, so positional callers must keep the order
		/// coverage, length, thickness, weight, width; a swap still compiles.
		/// </summary>
		public Insulation( MaterialKey key, string name, string description, string alias
			, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId
			, float coverage, float length, float thickness, float weight, float width
			)
			: base( key, name, description, alias, applicationGroup, isObsolete )
		{
			_manufacturerId = manufacturerId;
			// Coverage is stored as given, not computed from length and width.
			_coverage = coverage;
			_length = length;
			_thickness = thickness;
			_weight = weight;
			_width = width;
		}
		#endregion

		public override MaterialType MaterialType { get { return MaterialType.Insulation; } }

		public Guid ManufacturerId { get { return _manufacturerId; } }

		public float Coverage { get { return _coverage; } }

		public float Length { get { return _length; } }

		public float Thickness { get { return _thickness; } }

		public float Weight { get { return _weight; } }

		public float Width { get { return _width; } }

		#region private fields

		private readonly Guid _manufacturerId;
		private readonly float _coverage;
		private readonly float _length;
		private readonly float _thickness;
		private readonly float _weight;
		private readonly float _width;

		#endregion
	}
}
