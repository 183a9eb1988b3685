/*
 * Adds a second list of supported IDs and a girder fix condition string to
 * IExternalConnectionInfo.
 */
using System;
using System.Collections.Generic;
using LormeNix.FabricatedItems;

namespace LormeNix.Pieces
{
	public interface IExternalConnectionInfoEx : IExternalConnectionInfo, IPiece, ICloneable
	{
		List<Guid> SupportedModeledIDs { get; }

		string GirderFixCondition { get; }
	}
}
