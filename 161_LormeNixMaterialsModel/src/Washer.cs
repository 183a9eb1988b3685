using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	/// <summary>
	/// A washer keeps the base Diameter and Length and adds its thickness and shape.
	/// </summary>
	public class Washer : Fastener
	{
		/// <summary>
		/// The outline of a washer.
		/// </summary>
		public enum WasherShapeEnum
		{
			Round
		}

		public const FastenerType KindId = FastenerType.Washer;
		public override FastenerType FastenerType { get { return KindId; } }

		public Washer( MaterialKey key, string name, string description, string alias
			, ApplicationGroup applicationGroup, bool isObsolete
			, Guid manufacturerId, float diameter, float thickness, float length, WasherShapeEnum washerShape, float weight
			)
			: base( key, name, description, alias, applicationGroup, isObsolete
			, manufacturerId, diameter, length, weight
			)
		{
			_thickness = thickness;
			_washerShape = washerShape;
		}

		public float Thickness { get { return _thickness; } }
		public WasherShapeEnum WasherShape { get { return _washerShape; } }

		readonly float _thickness;
		readonly WasherShapeEnum _washerShape;
	}
}
