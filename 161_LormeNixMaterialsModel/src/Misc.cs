/*
 * Defines the miscellaneous fastener kind: it adds no fields, passes all data to the Fastener
 * base, and reports FastenerType through its KindId constant.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class Misc : Fastener
	{
		public const FastenerType KindId = FastenerType.Misc;
		public override FastenerType FastenerType { get { return KindId; } }

		public Misc( MaterialKey key, string name, string description, string alias
			, ApplicationGroup applicationGroup, bool isObsolete
			, Guid manufacturerId, float diameter, float length, float weight
			)
			: base( key, name, description, alias, applicationGroup, isObsolete
			, manufacturerId, diameter, length, weight
			)
		{
		}
	}
}
