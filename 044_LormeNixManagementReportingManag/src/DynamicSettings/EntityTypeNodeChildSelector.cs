using System.Collections;

using DevExpress.Xpf.Grid;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// Tell tree presenter where to gets the children tree item.
	/// </summary>
	public class EntityTypeNodeChildSelector : IChildNodesSelector
	{
		/// <summary>
		/// Selectd the children for the data context tree item.
		/// <param name="item">Tree item (a usage category or an entity type).</param>
		/// <returns>The child items.</returns>
		/// </summary>
		public IEnumerable SelectChildren(object item)
		{
			DisplayEntityType dispEntityTypeAssoc = item as DisplayEntityType;
			// Returning null for other items marks them as having no children.
			return (dispEntityTypeAssoc != null) ? dispEntityTypeAssoc.Children : null;
		}
	}
}
