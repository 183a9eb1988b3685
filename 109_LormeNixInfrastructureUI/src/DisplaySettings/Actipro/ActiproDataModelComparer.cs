/*
 * Orders Actipro data models by SortOrder, ascending, and breaks ties by comparing display names
 * with the culture-sensitive string CompareTo. Models that do not implement IHasSortOrder count as
 * order 0, and null sorts before any item.
 */
using System;
using System.Collections;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;

namespace LormeNix.Infrastructure.UI.DisplaySettings.Actipro
{
	/// <summary>
	/// Controls sorting of Actipro PropertyModels and CategoryModels.
	/// </summary>
	public class ActiproDataModelComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			if (x == y) { return 0; }
			if (x == null) { return -1; }
			if (y == null) { return 1; }

			var model1 = x as IDataModel;
			var model2 = y as IDataModel;

			// Any pair where one item is not an IDataModel is reported as equal.
			if (model1 == null || model2 == null)
			{
				return 0; //We don't know how to handle this case
			}

			var model1Text = model1.DisplayName;
			var model2Text = model2.DisplayName;
			var model1SortOrder = model1 is IHasSortOrder ? (model1 as IHasSortOrder).SortOrder : 0;
			var model2SortOrder = model2 is IHasSortOrder ? (model2 as IHasSortOrder).SortOrder : 0;

			if (model1SortOrder < model2SortOrder) { return -1; }
			if (model1SortOrder > model2SortOrder) { return 1; }
			// Example: two models with order 2 named "Alpha" and "Beta" reach this line and give a
			// negative result.
			return model1Text.CompareTo(model2Text);
		}
	}
}
