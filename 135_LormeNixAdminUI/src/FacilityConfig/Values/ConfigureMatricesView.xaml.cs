/*
 * Code-behind for a matrices tab built around a DevExpress tab control of layers. It forwards
 * layer selection to a view model command and selects a layer tab whenever that tab gains focus.
 * IsWithinNewLayerArea hit-tests a mouse click to decide whether it landed on empty space in the
 * tab header strip. An attached IsUneditable flag decides whether each axis value header text box
 * is read-only, and it is applied when a box loads and again when it loses focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Core;
using LormeNix.Foundation.UI.Attributes;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using QueryContinueDragEventArgs = System.Windows.QueryContinueDragEventArgs;
using UIElement = System.Windows.UIElement;
using GroupBox = System.Windows.Controls.GroupBox;
using TextBox = System.Windows.Controls.TextBox;
using Unity;

using Border=System.Windows.Controls.Border;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
	[FusionInjection("FacilitySetValues", 3)]
	public partial class ConfigureMatricesView : TabItem, IConfigureMatricesView
	{
		#region Private attributes
		/// <summary>
		/// Attached flag, false by default, read when a header text box loads or loses focus to set
		/// its read-only state; AffectsRender makes a change redraw the element.
		/// </summary>
		public static readonly DependencyProperty IsUneditableProperty = DependencyProperty.RegisterAttached("IsUneditable", typeof(bool), typeof(ConfigureMatricesView), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

		#endregion Private attributes

		#region Constructor
		public ConfigureMatricesView()
		{
			InitializeComponent();
		}
		#endregion Constructor
		
		#region Public methods

		//=========================================
		// Use for setting a value for if a UI element is
		// uneditable or not. Used by the editable axis value header text boxes
		//=========================================
		public static void SetIsUneditable(UIElement element, bool value)
		{
			element.SetValue(IsUneditableProperty, value);
		}

		//=========================================
		// Use for getting the value for if a UI element is
		// uneditable or not. Used by the editable axis value header text boxes
		//=========================================
		public static bool GetIsUneditable(UIElement element)
		{
			return (bool)element.GetValue(IsUneditableProperty);
		}
		
		#endregion Public methods

		#region Properties
		/// <summary>
		/// Unity injects the view model here; the setter stores it as the DataContext and skips the
		/// assignment when that object is already set.
		/// </summary>
		[Dependency]
		public ConfigureMatricesViewModel ViewModel
		{
			get
			{
				return (ConfigureMatricesViewModel) this.DataContext;
			}
			set
			{
				if (value != this.DataContext)
					this.DataContext = value;
				
			}
		}
		#endregion Properties

		// Go to the specified layer tab item
		public void MoveToLayerTabItem(int idx)
		{
            _tabControl_Layers.SelectedIndex = idx;
		}
		
		#region EventHandlers

		/// <summary>
		/// First hit-tests the point against the tab control, where null means no element of the
		/// control lies under the click. If container and the first tab's container both exist, the
		/// result is narrowed to the header strip: a rectangle starting at the tab control's offset
		/// in container plus the first tab's offset in the control, as wide as the tab control and
		/// as tall as the first tab. For example, offsets (10,20) and (0,0), width 300 and tab
		/// height 25 accept X in [10,310) and Y in [20,45).
		/// </summary>
		public bool IsWithinNewLayerArea(GroupBox container, MouseButtonEventArgs e)
		{
            bool isWithinAddNewLayerArea = _tabControl_Layers.InputHitTest(e.GetPosition(_tabControl_Layers)) == null;
			var templateWrappedTabItem = (_tabControl_Layers.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement);

			if (container != null && isWithinAddNewLayerArea && templateWrappedTabItem != null)
			{
				var posInContainer = e.GetPosition(container);

				var tcPosition = _tabControl_Layers.GetPosition(container);
				var tabPosition = templateWrappedTabItem.GetPosition(_tabControl_Layers);

				var xOffset = tcPosition.X + tabPosition.X;
				var yOffset = tcPosition.Y + tabPosition.Y;

				isWithinAddNewLayerArea = posInContainer.X >= xOffset && posInContainer.X < xOffset + _tabControl_Layers.ActualWidth &&
											posInContainer.Y >= yOffset && posInContainer.Y < yOffset + templateWrappedTabItem.ActualHeight;
			}

			return isWithinAddNewLayerArea;
		}

		private void _tabControl_Layers_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
		{
			// Passes the newly selected item to the view model's SelectedLayerChangedCommand, so
			// layer selection is handled there.
			ViewModel.SelectedLayerChangedCommand.Execute((sender as DXTabControl).SelectedItem);
		}

		private void tabItem_GotFocus(object sender, RoutedEventArgs e)
		{
			// Keeps selection in step with focus: a tab that gets focus without being selected is
			// selected by its index in the item container generator.
			if (_tabControl_Layers.SelectedItem != sender)
			{
				_tabControl_Layers.SelectedIndex = _tabControl_Layers.ItemContainerGenerator.IndexFromContainer((DependencyObject) sender);
			}
		}

		//=======================================
		// EditableAxisValueHeaderTextBox Event Handlers
		//=======================================
		private void EditableAxisValueHeaderTextBoxLoaded(object sender, RoutedEventArgs e)
		{
			var textbox = sender as TextBox;

			// A loaded header box takes focus only while the name text box is not focused, so it
			// does not pull focus away from typing in the name; its read-only state comes from the
			// attached IsUneditable value.
			if (!_nameTextBox.IsFocused && textbox != null)
			{
				textbox.SetValue(TextBox.IsReadOnlyProperty, GetIsUneditable(textbox));
				textbox.Focus();
			}
		}

		private void EditableAxisValueHeaderTextBoxOnLostFocus(object sender, RoutedEventArgs e)
		{
			var textbox = sender as TextBox;
			if (textbox != null)
			{
				// Re-applies the read-only state from IsUneditable when the box loses focus.
				textbox.SetValue(TextBox.IsReadOnlyProperty, GetIsUneditable(textbox));
			}
		}
		#endregion EventHandlers
	}
}
