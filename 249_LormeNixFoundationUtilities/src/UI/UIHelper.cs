using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace LormeNix.Foundation.Utilities.UI
{
	public static class UIHelper
	{
		/// <summary>
		/// Walks up the tree and returns false at the first ancestor whose Visibility is not
		/// Visible; Visual and Visual3D use the visual parent, other objects the logical parent.
		/// </summary>
		public static bool IsControlVisible(DependencyObject dpo)
		{
			var visible = true;

			do
			{
				if ((Visibility) dpo.GetValue(UIElement.VisibilityProperty) == Visibility.Visible)
				{
					if (dpo is Visual || dpo is Visual3D)
					{
						dpo = VisualTreeHelper.GetParent(dpo);
					}
					else
					{
						dpo = LogicalTreeHelper.GetParent(dpo);
					}
				}
				else
				{
					visible = false;
				}

			} while (visible && dpo != null);

			return visible;
		}

		/// <summary>
		/// Searches the Visual Tree and returns a parent ancestor of the WPF Control
		/// </summary>
		/// <param name="control">The starting point in the Visual Tree that the search will emanate from</param>
		/// <param name="parentType">The type of control we're searching for</param>
		/// <returns>Reference to the first DependencyObject that is of type we're searching for</returns>
		/// <remarks>If this method returns null, then we have hit the top of the Visual Tree and did not find a parent which has the
		/// specified type</remarks>
		/// <remarks>This method only works for controls within 1 XAML Page since it will not look outside the highest
		/// ancestor in the Visualisual Tree.</remarks>
		public static DependencyObject FindVisualParent(DependencyObject control, Type parentType)
		{
			var currentParent = control;

			DependencyObject previousParent = null;

			//walk up the Visual Tree level by level until we find the right control to retrieve
			while (currentParent != null && !(currentParent is Window || currentParent is System.Windows.Controls.Page))
			{
				previousParent = currentParent;

				// The starting control itself never counts as a match.
				if (parentType.IsInstanceOfType(currentParent) && !currentParent.Equals(control))
				{
					//if the current parent is of correct type, then stop - we found one!
					break;
				}

				// The logical parent comes first; the visual parent is only the fallback when
				// there is no logical parent.
				currentParent = LogicalTreeHelper.GetParent(previousParent);
				if (currentParent == null) currentParent = VisualTreeHelper.GetParent(previousParent);
			}

			//do not return something that can not convert back to parentType
			if (currentParent == null || !parentType.IsInstanceOfType(currentParent)) return null;

			return currentParent;
		}

		public static TParent FindVisualParent<TParent>(DependencyObject control) where TParent : DependencyObject
		{
			return (TParent) FindVisualParent(control, typeof(TParent));
		}

		/// <summary>
		/// Searches the Visual Tree for an Element of type and returns a child
		/// </summary>
		/// <typeparam name="T">The type of control we're searching for</typeparam>
		/// <param name="depObj">The parent depObj</param>
		/// <param name="depProp">The dependency property to match</param>
		/// <param name="depPropValue">The dependency property value</param>
		/// <returns>Reference to the first child that is of type we're searching for</returns>
		/// <remarks>This method only works for controls within 1 XAML Page since it will not look outside the highest
		/// ancestor in the Visualisual Tree.</remarks>
		public static T GetVisualChildOfType<T>(this DependencyObject depObj, DependencyProperty depProp = null, object depPropValue = null) where T : DependencyObject
		{
			// When a property filter is given, T must have a CLR property with the same name, or
			// the search returns null.
			if (depObj == null || depProp != null && typeof(T).GetProperty(depProp.Name) == null) return null;

			for (var i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
			{
				var child = VisualTreeHelper.GetChild(depObj, i);
				var result = (child as T);

				// Depth first: a child that fails the type or value test is searched below before
				// its later siblings. Equals is called on the property's value, so a null value
				// throws.
				var visualChild = 
					(result == null || depProp != null && ! result.GetValue(depProp).Equals(depPropValue)) ? GetVisualChildOfType<T>(child, depProp, depPropValue) : result;

				if (visualChild != null) return visualChild;
			}

			return null;
		}

		/// <summary>
		/// Determines whether the DataContext of a element is a DisconnectedSource
		/// </summary>
		/// <param name="dataContext">The DataContext of the element</param>
		/// <returns><c> true</c> if provide context of a element is a DisconnectedSource; otherwise, <c></c>false</returns>
		public static bool IsDisconnectedSource(object dataContext)
		{
			return (dataContext == BindingOperations.DisconnectedSource);
		}
	}
}
