/*
 * Describes a moment frame as a sealed, immutable record. The catalogue fields go to
 * SystemMaterial, and frame span, height, column width, beam depth, frame type, series, holdown
 * distance and weight are stored with the manufacturer in readonly fields read back by getters.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public sealed class MomentFrame : SystemMaterial
	{
		#region Constructor
		/// <summary>
		/// Unlike the other materials here, manufacturerId comes second, right after key and before
		/// name, so positional calls must not follow the usual order.
		/// </summary>
		public MomentFrame(MaterialKey key, Guid manufacturerId, string name, string description, string alias
			, ApplicationGroup applicationGroup, bool isObsolete, float nominalFrameSpan, float nominalFrameHeight, float columnWidth
			, float beamDepth, MomentFrameType momentFrameType, string series, float holdownDistance, float weight
			)
			: base(key, name, description, alias, applicationGroup, isObsolete)
		{
			_manufacturerId = manufacturerId;
			// Span and height are nominal values stored as given; no size is computed from column
			// width or beam depth.
			_nominalFrameSpan = nominalFrameSpan;
			_nominalFrameHeight = nominalFrameHeight;
			_columnWidth = columnWidth;
			_beamDepth = beamDepth;
			_momentFrameType = momentFrameType;
			_series = series;
			_holdownDistance = holdownDistance;
			_weight = weight;
		}
		#endregion

		public Guid ManufacturerId { get { return _manufacturerId; } }

		public float NominalFrameSpan { get { return _nominalFrameSpan; } }

		public float NominalFrameHeight { get { return _nominalFrameHeight; } }

		public float ColumnWidth { get { return _columnWidth; } }

		public float BeamDepth { get { return _beamDepth; } }

		public MomentFrameType MomentFrameType { get { return _momentFrameType; } }

		public override MaterialType MaterialType
		{
			get { return MaterialType.MomentFrame; }
		}

		public string Series
		{
			get { return _series; }
		}

		public float HoldownDistance
		{
			get { return _holdownDistance; }
		}

		public float Weight
		{
			get { return _weight; }
		}

		#region private fields

		private readonly Guid _manufacturerId;
		private readonly float _nominalFrameSpan;
		private readonly float _nominalFrameHeight;
		private readonly float _columnWidth;
		private readonly float _beamDepth;
		private readonly MomentFrameType _momentFrameType;
		private readonly string _series;
		private readonly float _holdownDistance;
		private readonly float _weight;

		#endregion
	}
}
