using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LormeNix.Foundation.UI.Helpers
{
	/// <summary>
	/// Mouse selection and drag helpers: whether a container is a drag source, the controls selected
	/// in it (kept by SelectingManager), and the clipboard data object made from their data.
	/// </summary>
	public static class MouseHelper
	{
		public static readonly DependencyProperty IsDragContainerProperty =
			DependencyProperty.RegisterAttached("IsDragContainer", typeof(bool), typeof(MouseHelper), new PropertyMetadata(false));

		public static bool GetIsDragContainer(DependencyObject dependencyObject)
		{
			return (bool)dependencyObject.GetValue(IsDragContainerProperty);
		}

		public static void SetIsDragContainer(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(IsDragContainerProperty, value);
		}

		public static List<FrameworkElement> GetSelectedControls(DependencyObject container)
		{
			return SelectingManager.GetSelectedControls(container);
		}

		/// <summary>
		/// A data object holding, for each data format of the selected controls, the list of their
		/// selected data in that format.
		/// </summary>
		public static DataObject CreateDataObject(DependencyObject container)
		{
			var dataObject = new DataObject();
			var selected = GetSelectedControls(container) ?? new List<FrameworkElement>();
			foreach (var group in selected.GroupBy(SelectingManager.GetSelectedDataFormat).Where(g => !string.IsNullOrEmpty(g.Key)))
			{
				dataObject.SetData(group.Key, group.Select(SelectingManager.GetSelectedData).ToList());
			}
			return dataObject;
		}
	}
}
