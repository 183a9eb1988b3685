/*
 * Defines the epoxy fastener kind, adding no data of its own: every constructor argument goes to
 * the Fastener base, and FastenerType returns the KindId constant.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class Epoxy : Fastener
	{
		public const FastenerType KindId = FastenerType.Epoxy;
		public override FastenerType FastenerType { get { return KindId; } }

		public Epoxy( MaterialKey key, string name, string description, string alias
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
