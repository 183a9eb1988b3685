using System;
using System.Collections.ObjectModel;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A fabricated item as placed in a model, with the IDs of its occurrences.
	/// </summary>
	public interface IModelItem
	{
		IEntityItem FabricatedItem { get; }

		Guid ID { get; }

		ReadOnlyCollection<Guid> OccurrenceIDs { get; }
	}
}
