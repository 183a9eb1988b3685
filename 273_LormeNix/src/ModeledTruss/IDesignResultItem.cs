/*
 * The base of the design result items here, holding only a status.
 */
using LormeNix.FabricatedItems;
using LormeNix.Analogs.Analysis;
using LormeNix.TrussBase;

namespace LormeNix.ModeledTruss
{
	public interface IDesignResultItem
	{
		DesignResultItemStatus Status { get; }
	}
}
