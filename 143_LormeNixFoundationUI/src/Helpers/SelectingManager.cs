/*
 * Adds multi-selection to arbitrary elements through attached properties. Setting IsSelectable on
 * an element hooks its focus and preview-click handlers and binds its private IsSelected to
 * Selector.IsSelected. From then on, each change of Selector.IsSelected adds the element to, or
 * removes it from, a list kept on its container, or on one shared default container. Focus without
 * modifiers selects only that element and makes it the anchor, Ctrl toggles the element, and Shift
 * selects everything between the element and the anchor in visual-tree order. A container marked
 * IsSelectableItemsContainer clears its list when it is clicked without Ctrl.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace LormeNix.Foundation.UI.Helpers
{
	internal class SelectingManager
	{
		/// <summary>
		/// Mirrors Selector.IsSelected through the binding set in OnCanDragPropertyChanged; its
		/// callback keeps the container's selected list in step.
		/// </summary>
		private static DependencyProperty IsSelectedProperty = DependencyProperty.RegisterAttached("IsSelected", typeof(bool), typeof(SelectingManager), new PropertyMetadata(false, OnIsSelectedPropertyChanged));

		private static readonly DependencyProperty SelectedControlsProperty = DependencyProperty.RegisterAttached("SelectedControls", typeof(List<FrameworkElement>), typeof(MouseHelper), new PropertyMetadata(null));

		/// <summary>
		/// Anchor element for Shift range selection, stored on the container.
		/// </summary>
		private static readonly DependencyProperty LastSingleSelectedControlProperty = DependencyProperty.RegisterAttached("LastSingleSelectedControl", typeof(FrameworkElement), typeof(MouseHelper));

		private static readonly DependencyProperty IsSelectableItemsContainerProperty = DependencyProperty.RegisterAttached("IsSelectableItemsContainer", typeof(bool), typeof(MouseHelper), new PropertyMetadata(false, OnIsSelectableItemsContainerChanged));

		/// <summary>
		/// Shared fallback: elements with no Container set all keep their selection list and anchor
		/// on this one object.
		/// </summary>
		private static readonly DependencyObject defaultContainer = new DependencyObject();

		private static readonly DependencyProperty ContainerProperty = DependencyProperty.RegisterAttached("Container", typeof(DependencyObject), typeof(SelectingManager), new PropertyMetadata(propertyChangedCallback: null));

		private static readonly DependencyProperty SelectedDataFormatProperty = DependencyProperty.RegisterAttached("SelectedDataFormat", typeof(string), typeof(SelectingManager), new PropertyMetadata(string.Empty));

		private static readonly DependencyProperty SelectedDataProperty = DependencyProperty.RegisterAttached("SelectedData", typeof(object), typeof(SelectingManager));

		private static readonly DependencyProperty IsSelectableProperty = DependencyProperty.RegisterAttached("IsSelectable", typeof(bool), typeof(SelectingManager), new PropertyMetadata(false, OnCanDragPropertyChanged));

		/// <summary>
		/// Args of the last GotFocus that was handled. GotFocus bubbles, so the same instance can
		/// reach nested selectable elements, and only the first handler acts on it.
		/// </summary>
		private static RoutedEventArgs _handledEvent;

		/// <summary>
		/// Adds on a false-to-true change and removes on a true-to-false change, so setting the
		/// same value again leaves the list unchanged.
		/// </summary>
		private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FrameworkElement frameworkElement = (FrameworkElement)d;
			if ((bool)e.NewValue && !(bool)e.OldValue)
			{
				GetSelectedControls(GetContainer(frameworkElement)).Add(frameworkElement);
			}
			else if (!(bool)e.NewValue && (bool)e.OldValue)
			{
				GetSelectedControls(GetContainer(frameworkElement)).Remove(frameworkElement);
			}
		}

		private static bool GetSelectorIsSelected(DependencyObject d)
		{
			return (bool)d.GetValue(Selector.IsSelectedProperty);
		}

		/// <summary>
		/// Does nothing for a ListBoxItem, whereas ForceSelectorIsSelected sets the value on any
		/// element.
		/// </summary>
		private static void SetSelectorIsSelected(DependencyObject d, bool value)
		{
			if (!(d is ListBoxItem))
			{
				d.SetValue(Selector.IsSelectedProperty, value);
			}
		}

		private static void ForceSelectorIsSelected(DependencyObject d, bool value)
		{
			d.SetValue(Selector.IsSelectedProperty, value);
		}

		/// <summary>
		/// Always takes index 0 because each pass shrinks the list only indirectly: clearing
		/// Selector.IsSelected flows through the binding into IsSelected, whose callback removes
		/// the element. Forcing the value also clears ListBoxItems.
		/// </summary>
		private static void ClearSelections(List<FrameworkElement> _selectedElements)
		{
			while (_selectedElements.Count > 0)
			{
				ForceSelectorIsSelected(_selectedElements[0], value: false);
			}
		}

		private static void ToggleSelectedElement(FrameworkElement element)
		{
			SetSelectorIsSelected(element, !GetSelectorIsSelected(element));
		}

		/// <summary>
		/// Depth-first walk of visible elements in visual-tree order. selectingIndicator counts the
		/// boundaries met: 0 before start or end, 1 between them, 2 after both, at which point the
		/// walk stops. Boundary elements and everything between them are selected if they are
		/// selectable and belong to this container. Example: siblings A, B, C, D with start B and
		/// end D: A is skipped, B is selected and sets 1, C is selected, and D is selected and sets
		/// 2. If start equals end, the count jumps from 0 to 2 and only that element is selected.
		/// </summary>
		private static void SelectChildren(FrameworkElement container, FrameworkElement start, FrameworkElement end, FrameworkElement curr, ref int selectingIndicator)
		{
			if (curr == null)
			{
				return;
			}
			if (selectingIndicator == 1 || curr == start || curr == end)
			{
				if (GetIsSelectable(curr) && GetContainer(curr) == container)
				{
					SetSelectorIsSelected(curr, value: true);
				}
			}
			if (curr == start || curr == end)
			{
				selectingIndicator += ((curr == start) ? 1 : 0) + ((curr == end) ? 1 : 0);
				if (selectingIndicator == 2)
				{
					return;
				}
			}
			if (curr != null && curr.IsVisible)
			{
				for (int i = 0; i < VisualTreeHelper.GetChildrenCount(curr); i++)
				{
					FrameworkElement frameworkElement = VisualTreeHelper.GetChild(curr, i) as FrameworkElement;
					if (frameworkElement != null && frameworkElement.IsVisible)
					{
						SelectChildren(container, start, end, VisualTreeHelper.GetChild(curr, i) as FrameworkElement, ref selectingIndicator);
						if (selectingIndicator == 2)
						{
							break;
						}
					}
				}
			}
		}

		private static void SelectChildren(FrameworkElement container, FrameworkElement start, FrameworkElement end)
		{
			int selectingIndicator = 0;
			SelectChildren(container, start, end, container, ref selectingIndicator);
		}

		/// <summary>
		/// Creates and stores an empty list on first access, so callers never get null.
		/// </summary>
		internal static List<FrameworkElement> GetSelectedControls(DependencyObject dependencyObject)
		{
			List<FrameworkElement> list = dependencyObject.GetValue(SelectedControlsProperty) as List<FrameworkElement>;
			if (list == null)
			{
				list = new List<FrameworkElement>();
				SetSelectedControls(dependencyObject, list);
			}
			return list;
		}

		private static void SetSelectedControls(DependencyObject dependencyObject, List<FrameworkElement> value)
		{
			dependencyObject.SetValue(SelectedControlsProperty, value);
		}

		private static FrameworkElement GetLastSingleSelectedControl(DependencyObject dependencyObject)
		{
			if (dependencyObject.GetValue(LastSingleSelectedControlProperty) as FrameworkElement == null)
			{
				return null;
			}
			return dependencyObject.GetValue(LastSingleSelectedControlProperty) as FrameworkElement;
		}

		/// <summary>
		/// Keeps an existing anchor, so repeated Shift selections extend from the last plain
		/// selection instead of moving the anchor.
		/// </summary>
		private static void SetLastSingleSelectedControlIfNull(DependencyObject dependencyObject, FrameworkElement value)
		{
			if (GetLastSingleSelectedControl(dependencyObject) == null)
			{
				dependencyObject.SetValue(LastSingleSelectedControlProperty, value);
			}
		}

		private static void SetLastSingleSelectedControl(DependencyObject dependencyObject, FrameworkElement value)
		{
			dependencyObject.SetValue(LastSingleSelectedControlProperty, value);
		}

		public static bool GetIsSelectableItemsContainer(DependencyObject dependencyObject)
		{
			return (bool)dependencyObject.GetValue(IsSelectableItemsContainerProperty);
		}

		public static void SetIsSelectableItemsContainer(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(IsSelectableItemsContainerProperty, value);
		}

		/// <summary>
		/// Subscribes on a false-to-true change and unsubscribes on true-to-false, so setting the
		/// same value twice does not attach the handler twice.
		/// </summary>
		private static void OnIsSelectableItemsContainerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UIElement uIElement)
			{
				if (!(bool)e.NewValue && (bool)e.OldValue)
				{
					uIElement.MouseLeftButtonDown -= ContainerUIElement_MouseLeftButtonDown;
				}
				else if ((bool)e.NewValue && !(bool)e.OldValue)
				{
					uIElement.MouseLeftButtonDown += ContainerUIElement_MouseLeftButtonDown;
				}
			}
		}

		/// <summary>
		/// Clicking the container itself without Ctrl clears the list stored on that container.
		/// </summary>
		private static void ContainerUIElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (sender is FrameworkElement frameworkElement && (Keyboard.Modifiers & ModifierKeys.Control) == 0)
			{
				ClearSelections(GetSelectedControls(frameworkElement));
			}
		}

		/// <summary>
		/// Never returns null: an element without a container is assigned defaultContainer on first
		/// read.
		/// </summary>
		public static DependencyObject GetContainer(DependencyObject dependencyObject)
		{
			if (!(dependencyObject.GetValue(ContainerProperty) is DependencyObject result))
			{
				SetContainer(dependencyObject, defaultContainer);
				return defaultContainer;
			}
			return result;
		}

		public static void SetContainer(DependencyObject dependencyObject, DependencyObject value)
		{
			dependencyObject.SetValue(ContainerProperty, value);
		}

		public static string GetSelectedDataFormat(DependencyObject dependencyObject)
		{
			return dependencyObject.GetValue(SelectedDataFormatProperty).ToString();
		}

		public static void SetSelectedDataFormat(DependencyObject dependencyObject, string value)
		{
			dependencyObject.SetValue(SelectedDataFormatProperty, value);
		}

		public static object GetSelectedData(DependencyObject d)
		{
			return d.GetValue(SelectedDataProperty);
		}

		public static void SetSelectedData(DependencyObject d, object value)
		{
			d.SetValue(SelectedDataProperty, value);
		}

		/// <summary>
		/// Change callback of IsSelectable. Turning it on hooks the handlers and binds IsSelected
		/// to the element's own Selector.IsSelected; turning it off unhooks the handlers.
		/// </summary>
		private static void OnCanDragPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UIElement uIElement)
			{
				if (!(bool)e.NewValue && (bool)e.OldValue)
				{
					uIElement.PreviewMouseLeftButtonDown -= sourceUIElement_MouseLeftButtonDown;
					uIElement.GotFocus -= sourceUIElement_GotFocus;
				}
				else if ((bool)e.NewValue && !(bool)e.OldValue)
				{
					uIElement.PreviewMouseLeftButtonDown += sourceUIElement_MouseLeftButtonDown;
					uIElement.GotFocus += sourceUIElement_GotFocus;
					Binding binding = new Binding("(Selector.IsSelected)")
					{
						Source = d
					};
					(d as FrameworkElement).SetBinding(IsSelectedProperty, binding);
				}
			}
		}

		public static bool GetIsSelectable(DependencyObject dependencyObject)
		{
			return (bool)dependencyObject.GetValue(IsSelectableProperty);
		}

		public static void SetIsSelectable(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(IsSelectableProperty, value);
		}

		/// <summary>
		/// With Shift, sets the anchor if there is none, clears the selection and selects the range
		/// from this element to the anchor. With Ctrl, toggles this element alone. Otherwise,
		/// clears the selection, selects this element and makes it the new anchor.
		/// </summary>
		private static void sourceUIElement_GotFocus(object sender, RoutedEventArgs e)
		{
			if (!(sender is FrameworkElement frameworkElement) || _handledEvent == e)
			{
				return;
			}
			if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
			{
				SetLastSingleSelectedControlIfNull(GetContainer(frameworkElement), frameworkElement);
				ClearSelections(GetSelectedControls(GetContainer(frameworkElement)));
				// With defaultContainer the cast yields null, so there is no tree to walk and only
				// this element is selected.
				FrameworkElement container = GetContainer(frameworkElement) as FrameworkElement;
				if (container == null)
				{
					SetSelectorIsSelected(frameworkElement, value: true);
				}
				else
				{
					SelectChildren(container, frameworkElement, GetLastSingleSelectedControl(GetContainer(frameworkElement)));
				}
			}
			else if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
			{
				ToggleSelectedElement(frameworkElement);
			}
			else
			{
				ClearSelections(GetSelectedControls(GetContainer(frameworkElement)));
				// The list was just cleared, so the toggle selects the element, except a
				// ListBoxItem, which SetSelectorIsSelected leaves alone.
				ToggleSelectedElement(frameworkElement);
				SetLastSingleSelectedControl(GetContainer(frameworkElement), frameworkElement);
			}
			_handledEvent = e;
		}

		/// <summary>
		/// Handles clicks on an element that already has focus, where GotFocus would not fire
		/// again. Only clicks aimed at the element itself and made without Shift count: Ctrl
		/// toggles, and a plain click leaves just this element selected.
		/// </summary>
		private static void sourceUIElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (sender is FrameworkElement frameworkElement && frameworkElement.IsFocused && sender == e.Source && (Keyboard.Modifiers & ModifierKeys.Shift) == 0)
			{
				if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
				{
					ToggleSelectedElement(frameworkElement);
					return;
				}
				ClearSelections(GetSelectedControls(GetContainer(frameworkElement)));
				ToggleSelectedElement(frameworkElement);
			}
		}
	}
}
