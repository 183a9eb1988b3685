using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    [PersistentlySerializable]
	public enum GadgetType
	{
		/// <summary>
		/// Persistently serialized, so members must keep their positions.
		/// </summary>
		Grid,
		PieChart,
		BarChart,
		ColumnChart,
		LineChart,
		Map,
		Production,
		ProjectDashboard,
		/// <summary>Any display type: a query of every kind of gadget.</summary>
		AllQueryGadget,
		/// <summary>No display type (part 128's mobile searches); appended.</summary>
		None,
		/// <summary>The grid that shows a search's results, under the name the management integration
		/// (part 153) gives it; appended.</summary>
		SearchResults = Grid
	}
}
