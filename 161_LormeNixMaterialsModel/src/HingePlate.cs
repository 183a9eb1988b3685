/*
 * Holds a hinge plate. The shared plate data goes to the Plate base by named arguments, and the
 * ring radii, perpendicular offset and shape are kept as readonly fields. Kind reports the
 * HingePlate constant.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class HingePlate : Plate
	{
		public new const PlateKinds KindId = PlateKinds.HingePlate;
		public override PlateKinds Kind { get { return KindId; } }

		/// <summary>
		/// Unlike the field variant, there are no nail positions, and outerRingRadius follows
		/// massPerArea directly, so the two constructors are not positionally interchangeable.
		/// </summary>
		public HingePlate( MaterialKey key, string name, string description, string alias
			, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId,
			float area, float innerRingRadius, float length, float massPerArea, float outerRingRadius
			, float perpOffset, string plateType, Shape shape, string size, float weight, float width
			, string coating
			)
			: base( key, name, description, alias, applicationGroup, isObsolete
			, manufacturerId, length: length, massPerArea: massPerArea
			, plateType: plateType, size: size, weight: weight, width: width, area: area, coating: coating
			)
		{
			// These four values are kept here only and are not passed to the base.
			_innerRingRadius = innerRingRadius;
			_outerRingRadius = outerRingRadius;
			_perpOffset = perpOffset;
			_shape = shape;
		}

		private readonly float _innerRingRadius;
		private readonly float _outerRingRadius;
		private readonly float _perpOffset;
		private readonly Shape _shape;

		public float InnerRingRadius { get { return _innerRingRadius; } }

		public float OuterRingRadius { get { return _outerRingRadius; } }

		public float PerpOffset { get { return _perpOffset; } }

		public Shape Shape { get { return _shape; } }
	}
}
