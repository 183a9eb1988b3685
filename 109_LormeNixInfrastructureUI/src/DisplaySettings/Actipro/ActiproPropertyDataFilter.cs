/*
 * Grid filter that keeps only Actipro property models whose IsBrowsable is true, and drops
 * everything else together with its descendants.
 */
using ActiproSoftware.Windows.Data.Filtering;

namespace LormeNix.Infrastructure.UI.DisplaySettings.Actipro
{
	public class ActiproPropertyDataFilter : DataFilterBase
	{
		public override DataFilterResult Filter(object item, object context)
		{
			//Filter out properties marked as unbrowsable.
			var model = item as ActiproPropertyModel;
			// A non-property item makes model null, so the test falls to false.
			if (model?.IsBrowsable ?? false)
			{
				return DataFilterResult.Included;
			}

			return DataFilterResult.ExcludedWithDescendants;
		}
	}
}
