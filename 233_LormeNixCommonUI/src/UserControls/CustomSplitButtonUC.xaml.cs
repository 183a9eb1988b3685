/*
 * A split button user control whose menu half opens its context menu on a left click. The click
 * handler rebinds the menu items, places the menu below the button and opens it. The usual
 * right-click opening is suppressed. Dependency properties expose the display text, the menu
 * items, a converter item collection, and popup and context-changed commands with their
 * parameters, so XAML can bind to them. Whenever the display text is longer than 23 characters, it
 * also becomes the content button's tooltip.
 */
namespace LormeNix.Common.UI.UserControls
{
	using System;
	using System.Collections;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Markup;

	/// <summary>
	/// Interaction logic for CustomSplitButtonUC.xaml
	/// </summary>
	public partial class CustomSplitButtonUC : UserControl
	{
		/// <summary>
		/// These command properties use default metadata, so each starts as null and has no change
		/// callback.
		/// </summary>
		public static readonly DependencyProperty PopUpCommandProperty = DependencyProperty.Register("PopUpCommand", typeof(ICommand), typeof(CustomSplitButtonUC), new FrameworkPropertyMetadata());
		public static readonly DependencyProperty PopUpCommandParameterProperty = DependencyProperty.Register("PopUpCommandParameter", typeof(object), typeof(CustomSplitButtonUC), new FrameworkPropertyMetadata());
		public static readonly DependencyProperty ContextChangedCommandProperty = DependencyProperty.Register("ContextChangedCommand", typeof(ICommand), typeof(CustomSplitButtonUC), new FrameworkPropertyMetadata());
		public static readonly DependencyProperty ContextChangedCommandParameterProperty = DependencyProperty.Register("ContextChangedCommandParameter", typeof(object), typeof(CustomSplitButtonUC), new FrameworkPropertyMetadata());
		public static readonly DependencyProperty DisplayTextProperty =
			DependencyProperty.Register("DisplayText", typeof(String), typeof(CustomSplitButtonUC),
			new FrameworkPropertyMetadata(OnTextChanged));

		/// <summary>
		/// Registered under the name MenuItemSource, which matches the CLR property rather than
		/// this field's name. Bindings refer to the registered name.
		/// </summary>
		public static readonly DependencyProperty MenuItemsSourceProperty =
			DependencyProperty.Register("MenuItemSource", typeof(IEnumerable), typeof(CustomSplitButtonUC),
			new FrameworkPropertyMetadata());

		public static readonly DependencyProperty ConverterItemsCollectionProperty =
			DependencyProperty.Register("ConverterItemsCollection", typeof(IEnumerable), typeof(CustomSplitButtonUC),
			new FrameworkPropertyMetadata());

		private Enum _controlType;

		public CustomSplitButtonUC()
		{
			InitializeComponent();
			_menuButton.Click += MenuButtonClick;
			_menuButton.ContextMenuOpening += MenuButtonContextMenuOpening;
		}

		private void MenuButtonContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			// Closes any menu a right click would open and marks the event handled, so
			// MenuButtonClick is the only way this code shows the menu.
			_menuButton.ContextMenu.IsOpen = false;
			e.Handled = true;
		}

		private void MenuButtonClick(object sender, RoutedEventArgs e)
		{
			// Clearing ItemsSource first makes the menu rebuild its items even when MenuItemSource
			// is the same collection instance as before.
			_menuButton.ContextMenu.ItemsSource = null;
			_menuButton.ContextMenu.ItemsSource = MenuItemSource;
			// Placement is set both on the menu and through ContextMenuService on the button, so
			// the menu opens below the button.
			_menuButton.ContextMenu.PlacementTarget = _menuButton;
			_menuButton.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
			ContextMenuService.SetPlacement(_menuButton, System.Windows.Controls.Primitives.PlacementMode.Bottom);
			_menuButton.ContextMenu.IsOpen = true;
		}

		#region Public Properties
		/// <summary>
		/// The property is registered as String, so SetValue accepts only strings or null despite
		/// the object type here.
		/// </summary>
		public object DisplayText
		{
			get { return GetValue(DisplayTextProperty); }
			set { SetValue(DisplayTextProperty, value); }
		}
		public IEnumerable MenuItemSource
		{
			get { return (IEnumerable)GetValue(MenuItemsSourceProperty); }
			set { SetValue(MenuItemsSourceProperty, value); }
		}

		public IEnumerable ConverterItemsCollection
		{
			get { return (IEnumerable)GetValue(ConverterItemsCollectionProperty); }
			set { SetValue(ConverterItemsCollectionProperty, value); }
		}

		/// <summary>
		/// The Command for the detail button of the contextMenu button.
		/// </summary>
		public ICommand PopUpCommand
		{
			get { return (ICommand)GetValue(PopUpCommandProperty); }
			set { SetValue(PopUpCommandProperty, value); }
		}

		/// <summary>
		/// Command paramerter for the "detail" button dependency property
		/// </summary>
		public object PopUpCommandParameter
		{
			get { return (object)GetValue(PopUpCommandParameterProperty); }
			set { SetValue(PopUpCommandParameterProperty, value); }
		}
		public ICommand ContextChangedCommand
		{
			get { return (ICommand)GetValue(ContextChangedCommandProperty); }
			set { SetValue(ContextChangedCommandProperty, value); }
		}
		public object ContextChangedCommandParameter
		{
			get { return (object)GetValue(ContextChangedCommandParameterProperty); }
			set { SetValue(ContextChangedCommandParameterProperty, value); }
		}

		/// <summary>
		/// A plain CLR property rather than a dependency property, so it cannot be a binding target
		/// and raises no change notification.
		/// </summary>
		public Enum ControlType
		{
			get
			{
				return _controlType;
			}

			set
			{
				_controlType = value;
			}
		}

		#endregion
		#region Private Methods
		/// <summary>
		/// Runs on every DisplayText change. It clears the tooltip first, then sets it to the text
		/// only when the text exceeds 23 characters. For example, a 24-character string gets a
		/// tooltip and a 23-character one does not. Null is treated as an empty string, so it
		/// leaves no tooltip.
		/// </summary>
		private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			CustomSplitButtonUC customSplitButton = (CustomSplitButtonUC)d;
			String s = e.NewValue == null ? String.Empty : e.NewValue.ToString();
			customSplitButton._contentButton.ToolTip = null;

			if (s.Length > 23)
			{
				customSplitButton._contentButton.ToolTip = s;
			}
		}
		#endregion
	}
}
