/*
 * Describes metal bridging as a sealed, immutable record: the catalogue fields go to
 * SystemMaterial, and manufacturer, joist type, width, length, gauge, spacing, series and weight
 * are stored in readonly fields with getters.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public sealed class MetalBridging : SystemMaterial
	{
		#region Constructor

		public MetalBridging(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup
			, bool isObsolete, Guid manufacturerId, JoistType joistType, float width, float length, byte gauge, string joistSpacing
			, string series, float weight)
			: base(key, name, description, alias, applicationGroup, isObsolete)
		{
			_manufacturerId = manufacturerId;
			_joistType = joistType;
			_width = width;
			_length = length;
			// Gauge is a byte, so it holds whole numbers from 0 to 255 only, while the other
			// gauges in this model are floats.
			_gauge = gauge;
			// JoistSpacing is kept as text, not a number, so no spacing arithmetic happens here.
			_joistSpacing = joistSpacing;
			_series = series;
			_weight = weight;
		}
		#endregion

		public override MaterialType MaterialType { get { return MaterialType.MetalBridging; } }

		public Guid ManufacturerId { get { return _manufacturerId; } }

		public JoistType JoistType { get { return _joistType; } }

		public float Width { get { return _width; } }

		public float Length { get { return _length; } }

		public byte Gauge { get { return _gauge; } }

		public string JoistSpacing { get { return _joistSpacing; } }

		public string Series { get { return _series; } }

		public float Weight { get { return _weight; } }

		#region private fields

		private readonly Guid _manufacturerId;
		private readonly JoistType _joistType;
		private readonly float _width;
		private readonly float _length;
		private readonly byte _gauge;
		private readonly string _joistSpacing;
		private readonly string _series;
		private readonly float _weight;

		#endregion
	}
}
