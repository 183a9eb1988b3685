using System;

using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// One piece of a fabricated item (a member, plate, connector or sheet) with its material.
	/// </summary>
	public interface IPiece
	{
		Guid ID { get; }

		string Label { get; }

		IMaterial Material { get; }

		Materials.ModelAccess.Interface.IMaterialProduct MaterialProduct { get; }

		MaterialKey MaterialKey { get; }
	}
}
