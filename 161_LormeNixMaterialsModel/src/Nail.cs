/*
 * Defines the nail fastener kind, adding no data: all values go to the Fastener base, and
 * FastenerType returns the KindId constant for nails.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class Nail : Fastener
	{
		public new const FastenerType KindId = FastenerType.Nail;
		public override FastenerType FastenerType { get { return KindId; } }

		public Nail( MaterialKey key, string name, string description, string alias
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
