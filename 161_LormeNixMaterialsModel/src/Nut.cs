/*
 * Defines a nut fastener: diameter, length and weight go to the Fastener base, while the extra
 * insideDiameter is kept in its own readonly field.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class Nut : Fastener
	{
		public const FastenerType KindId = FastenerType.Nut;
		public override FastenerType FastenerType { get { return KindId; } }

		/// <summary>
		/// insideDiameter sits between diameter and length and is the only argument not forwarded
		/// to the base.
		/// </summary>
		public Nut( MaterialKey key, string name, string description, string alias
			, ApplicationGroup applicationGroup, bool isObsolete
			, Guid manufacturerId, float diameter, float insideDiameter, float length, float weight
			)
			: base( key, name, description, alias, applicationGroup, isObsolete
			, manufacturerId, diameter, length, weight
			)
		{
			_insideDiameter = insideDiameter;
		}

		public float InsideDiameter { get { return _insideDiameter; } }

		readonly float _insideDiameter;
	}
}
