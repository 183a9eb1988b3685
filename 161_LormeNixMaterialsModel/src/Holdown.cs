/*
 * Describes a holdown connector as an immutable record. The constructor passes the catalogue
 * fields to SystemMaterial and copies twenty-two holdown values into readonly fields, each exposed
 * unchanged by a same-named getter. No value is validated, converted or derived from another, and
 * MaterialType is always Holdown.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class Holdown : SystemMaterial
	{
		#region Constructor

		/// <summary>
		/// The parameter list is long and mostly float, so a swap such as height for height2 or
		/// length for length1 compiles silently. Callers must follow this exact order, which
		/// matches the assignment and field order below.
		/// </summary>
		public Holdown(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete
			, Guid manufacturerId, float anchorBoltDiameter, float boltHeight, float boltSpacing, float centerLength, float concreteSpace
			, HoldownGroupType connectorGroup, string connectorGroupName, int containerQuantity, float depth, float embedmentLength
			, float faceHoleDiameter, int faceHoleQuantity, float gauge, float gaugeBase, float height, float height2, float length, float length1
			, string series, float weight, float width
			)
			: base(key, name, description, alias, applicationGroup, isObsolete)
		{
			_manufacturerId = manufacturerId;
			_anchorBoltDiameter = anchorBoltDiameter;
			_boltHeight = boltHeight;
			_boltSpacing = boltSpacing;
			_centerLength = centerLength;
			_concreteSpace = concreteSpace;
			// ConnectorGroup holds a HoldownGroupType value and ConnectorGroupName a separate
			// string; nothing ties the two together here.
			_connectorGroup = connectorGroup;
			_connectorGroupName = connectorGroupName;
			// ContainerQuantity and FaceHoleQuantity are the two integer values; the other
			// dimensions are floats.
			_containerQuantity = containerQuantity;
			_depth = depth;
			_embedmentLength = embedmentLength;
			_faceHoleDiameter = faceHoleDiameter;
			_faceHoleQuantity = faceHoleQuantity;
			_gauge = gauge;
			_gaugeBase = gaugeBase;
			_height = height;
			// Height2 and Length1 are kept alongside Height and Length as independent values, not
			// computed from them.
			_height2 = height2;
			_length = length;
			_length1 = length1;
			_series = series;
			_weight = weight;
			_width = width;
		}
		#endregion

		public override MaterialType MaterialType { get { return MaterialType.Holdown; } }

		/// <summary>
		/// All getters return the stored readonly fields directly, so a Holdown's values do not
		/// change after construction.
		/// </summary>
		public Guid ManufacturerId { get { return _manufacturerId; } }

		public float AnchorBoltDiameter { get { return _anchorBoltDiameter; } }
		public float BoltHeight { get { return _boltHeight; } }
		public float BoltSpacing { get { return _boltSpacing; } }
		public float CenterLength { get { return _centerLength; } }
		public float ConcreteSpace { get { return _concreteSpace; } }
		public HoldownGroupType ConnectorGroup { get { return _connectorGroup; } }
		public string ConnectorGroupName { get { return _connectorGroupName; } }
		public int ContainerQuantity { get { return _containerQuantity; } }
		public float Depth { get { return _depth; } }
		public float EmbedmentLength { get { return _embedmentLength; } }
		public float FaceHoleDiameter { get { return _faceHoleDiameter; } }
		public int FaceHoleQuantity { get { return _faceHoleQuantity; } }
		public float Gauge { get { return _gauge; } }
		public float GaugeBase { get { return _gaugeBase; } }
		public float Height { get { return _height; } }
		public float Height2 { get { return _height2; } }
		public float Length { get { return _length; } }
		public float Length1 { get { return _length1; } }
		public string Series { get { return _series; } }
		public float Weight { get { return _weight; } }
		public float Width { get { return _width; } }

		#region private fields

		private readonly Guid _manufacturerId;
		private readonly float _anchorBoltDiameter;
		private readonly float _boltHeight;
		private readonly float _boltSpacing;
		private readonly float _centerLength;
		private readonly float _concreteSpace;
		private readonly HoldownGroupType _connectorGroup;
		private readonly string _connectorGroupName;
		private readonly int _containerQuantity;
		private readonly float _depth;
		private readonly float _embedmentLength;
		private readonly float _faceHoleDiameter;
		private readonly int _faceHoleQuantity;
		private readonly float _gauge;
		private readonly float _gaugeBase;
		private readonly float _height;
		private readonly float _height2;
		private readonly float _length;
		private readonly float _length1;
		private readonly string _series;
		private readonly float _weight;
		private readonly float _width;

		#endregion
	}
}
