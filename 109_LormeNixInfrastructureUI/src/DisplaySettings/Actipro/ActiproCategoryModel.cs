/*
 * Category entry for the Actipro property grid that pairs a display name with a numeric sort
 * order.
 */
using ActiproSoftware.Windows.Controls.Grids.PropertyData;

namespace LormeNix.Infrastructure.UI.DisplaySettings.Actipro
{
	public class ActiproCategoryModel : CategoryModel, IHasSortOrder
	{
		public ActiproCategoryModel(string displayName,int sortOrder) : base(displayName)
		{
			this.SortOrder = sortOrder;
		}
	}
}
