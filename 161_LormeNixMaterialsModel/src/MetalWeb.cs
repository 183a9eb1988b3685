/*
 * Holds a metal web member: the catalogue data goes to SystemMaterial, and manufacturer, depth,
 * length, shape, standard chord depth, teeth cluster length, thickness and weight are kept in
 * readonly fields, each returned unchanged.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class MetalWeb : SystemMaterial
	{
		#region Constructor

		/// <summary>
		/// Apart from shape, the measures after manufacturerId are floats in the order depth,
		/// length, then stdChordDepth, teethClusterLength, thickness, weight, so positional swaps
		/// among them compile silently.
		/// </summary>
		public MetalWeb(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete
			, Guid manufacturerId, float depth, float length, Shape shape, float stdChordDepth, float teethClusterLength
			, float thickness, float weight)
			: base(key, name, description, alias, applicationGroup, isObsolete)
		{
			_manufacturerId = manufacturerId;
			_depth = depth;
			_length = length;
			_shape = shape;
			// StdChordDepth is a stored value, not derived from Depth.
			_stdChordDepth = stdChordDepth;
			_teethClusterLength = teethClusterLength;
			_thickness = thickness;
			_weight = weight;
		}
		#endregion

		public override MaterialType MaterialType { get { return MaterialType.MetalWeb; } }

		public Guid ManufacturerId { get { return _manufacturerId; } }

		public float Depth { get { return _depth; } }

		public float Length { get { return _length; } }

		public Shape Shape { get { return _shape; } }

		public float StdChordDepth { get { return _stdChordDepth; } }

		public float TeethClusterLength { get { return _teethClusterLength; } }

		public float Thickness { get { return _thickness; } }

		public float Weight { get { return _weight; } }

		#region private fields

		private readonly Guid _manufacturerId;
		private readonly float _depth;
		private readonly float _length;
		private readonly Shape _shape;
		private readonly float _stdChordDepth;
		private readonly float _teethClusterLength;
		private readonly float _thickness;
		private readonly float _weight;

		#endregion
	}
}
