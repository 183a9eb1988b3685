namespace LormeNix.Foundation.UI.Helpers
{
	using System.Windows;

	// ****************************************************************************
	/// <summary>
	/// Periodic Custom Control Helpers
	/// </summary>
	public class FocusHelper
	{
		// ************************************************************************
		/// <summary>Identifies the FocusOnLoad Attached Property.</summary>
		/// <remarks>
		/// Focus on load can be used like this: <TextBlock Content="Textbox that gets Focus on Load" Helper:FocusHelpers.FocusOnLoaded="True"/>.
		/// </remarks>
		private static DependencyProperty FocusOnLoadedProperty = DependencyProperty.RegisterAttached(
			"FocusOnLoaded", typeof(bool), typeof(FocusHelper), new PropertyMetadata(false, OnFocusOnLoadedAttached));

		// ************************************************************************
		/// <summary>Identifies the FocusOnVisible Attached Property.</summary>
		/// <remarks>
		/// Focus on visible can be used like this: <TextBlock Content="Textbox that gets Focus on Visible" Helper:FocusHelpers.FocusOnVisible="{Binding IsSelected}"/>.
		/// </remarks>
		private static DependencyProperty FocusOnVisibleProperty = DependencyProperty.RegisterAttached(
			"FocusOnVisible", typeof(bool), typeof(FocusHelper), new PropertyMetadata(false, OnFocusOnVisibleAttached));

		/// <summary>
		/// Gets the focus on loaded property.
		/// </summary>
		/// <param name="dependencyObject">The dependency object.</param>
		/// <returns>Value Object</returns>
		public static bool GetFocusOnLoaded(DependencyObject dependencyObject)
		{
			// The cast assumes the property holds a bool. It always does, because the property is
			// registered with type bool and a default of false.
			return (bool)dependencyObject.GetValue(FocusOnLoadedProperty);
		}

		/// <summary>
		/// Sets the focus on loaded property.
		/// </summary>
		/// <param name="dependencyObject">The dependency object.</param>
		/// <param name="value">if set to <c>true</c> [value].</param>
		public static void SetFocusOnLoaded(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(FocusOnLoadedProperty, value);
		}

		// *************************************************************************
		/// <summary>
		/// Gets the focus on visible property.
		/// </summary>
		/// <param name="dependencyObject">FocusOnVisible dependency object.</param>
		/// <returns>Value Object</returns>
		public static bool GetFocusOnVisible(DependencyObject dependencyObject)
		{
			return (bool)dependencyObject.GetValue(FocusOnVisibleProperty);
		}

		/// <summary>
		/// Sets the focus on visible property.
		/// </summary>
		/// <param name="dependencyObject">FocusOnVisible dependency object.</param>
		/// <param name="value">Property Value</param>
		public static void SetFocusOnVisible(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(FocusOnVisibleProperty, value);
		}

		// ********************************************************************
		/// <summary>
		/// Handles the <see cref="E:FocusOnLoadedAttached" /> event.
		/// </summary>
		/// <param name="dependencyObject">The dependency object.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnFocusOnLoadedAttached(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			// The handler is added on every change of the property, including a change back to
			// false. Toggling the value therefore attaches Loaded more than once, and nothing here
			// ever removes it.
			if (dependencyObject is FrameworkElement targetElement)
			{
				// The value is checked only when Loaded fires, not here. An element whose property
				// was reset to false before loading does not get focus.
				targetElement.Loaded += Element_Loaded;
			}
		}

		// ********************************************************************
		/// <summary>
		/// Handles the <see cref="E:Loaded" /> event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private static void Element_Loaded(object sender, RoutedEventArgs e)
		{
			// Loaded can fire again each time the element re-enters the tree, for example on tab
			// switches. Focus is taken every time it fires while the property is still true.
			if (sender is FrameworkElement element && GetFocusOnLoaded(element))
			{
				element.Focus();
			}
		}

		// ********************************************************************
		/// <summary>
		/// Handles the <see cref="E:FocusOnVisibleAttached" /> event.
		/// </summary>
		/// <param name="dependencyObject">The dependency object.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnFocusOnVisibleAttached(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			if (dependencyObject is FrameworkElement targetElement)
			{
				// As with Loaded, each property change adds another subscription. Multiple
				// subscriptions make Focus run more than once for one transition.
				targetElement.IsVisibleChanged += Element_VisibleChanged;
			}
		}

		// ********************************************************************
		/// <summary>
		/// Handles the <see cref="E:VisibleChanged" /> event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void Element_VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Only the hidden-to-visible transition takes focus. Becoming hidden, or the property
			// being false at that moment, does nothing.
			if (sender is UIElement element && !(bool)e.OldValue && (bool)e.NewValue && GetFocusOnVisible(element))
			{
				element.Focus();
			}
		}
	}
}
