/*
 * Holds a field hinge plate. The general plate data (size, weight, area, coating and so on) is
 * passed to the Plate base by named arguments. The ring radii, perpendicular offset, shape and
 * nail positions stay here as readonly fields exposed by getters.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class FieldHingePlate : Plate
	{
		public new const PlateKinds KindId = PlateKinds.FieldHingePlate;
		public override PlateKinds Kind { get { return KindId; } }

		/// <summary>
		/// Because the base is called with named arguments, the base parameter order can differ
		/// from this list; only the positional order here binds callers.
		/// </summary>
		public FieldHingePlate( MaterialKey key, string name, string description, string alias
			, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId,
			float area, float innerRingRadius, float length, float massPerArea
			, NailPosition[] nailPositions, float outerRingRadius, float perpOffset
			, string plateType, Shape shape, string size, float weight, float width, string coating
			)
			: base( key, name, description, alias, applicationGroup, isObsolete
			, manufacturerId, length: length, massPerArea: massPerArea
			, plateType: plateType, size: size, weight: weight, width: width, area: area, coating: coating
			)
		{
			_innerRingRadius = innerRingRadius;
			// The array reference is kept as given, and NailPositions returns that same instance.
			_nailPositions = nailPositions;
			_outerRingRadius = outerRingRadius;
			_perpOffset = perpOffset;
			_shape = shape;
		}

		private readonly float _innerRingRadius;
		private readonly NailPosition[] _nailPositions;
		private readonly float _outerRingRadius;
		private readonly float _perpOffset;
		private readonly Shape _shape;

		public float InnerRingRadius { get { return _innerRingRadius; } }

		public NailPosition[] NailPositions { get { return _nailPositions; } }

		public float OuterRingRadius { get { return _outerRingRadius; } }

		public float PerpOffset { get { return _perpOffset; } }

		public Shape Shape { get { return _shape; } }
	}
}
