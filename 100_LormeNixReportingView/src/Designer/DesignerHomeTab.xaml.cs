/*
 * A ribbon tab holding the report designer's home commands. Its static constructor registers one
 * handler, for every instance, that fixes up cloned undo and redo split buttons. The instance
 * constructor loads the XAML layout and then extends the font combo box's list. A preview
 * mouse-down handler runs the format painter command directly and passes it the click count.
 */
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using LormeNix.Reporting.Controls;
using System;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Reporting.View.Designer
{
	public partial class DesignerHomeTab : Tab
	{
		static DesignerHomeTab()
		{
			// Handle the CloneCreated routed event
			EventManager.RegisterClassHandler(
				typeof(DesignerHomeTab), CloneService.CloneCreatedEvent, new EventHandler<DependencyObjectItemRoutedEventArgs>(OnCloneCreated));
		}

		public DesignerHomeTab()
			: base()
		{
			// Initialize
			this.InitializeComponent();
			PropertyGridFontFamilyComboBox.AddArialNarrowToFontList(_fontsFontFamilyComboBox);
		}

		private static void OnCloneCreated(
			object sender, DependencyObjectItemRoutedEventArgs e)
		{
			// Determine if this is a SplitButton for the quick access toolbar
			if (e.Source is SplitButton)
			{
				SplitButton splitButton = e.Source as SplitButton;
				SplitButton newSplitButton = e.Item as SplitButton;
				if ((splitButton != null) && (newSplitButton != null))
				{
					// Handle the special cases for Undo and Redo
					if (splitButton.Name.Contains("undo") || splitButton.Name.Contains("redo"))
					{
						// The clone gets a new popup control that takes the original popup's
						// DataContext, so both show the same data.
						newSplitButton.PopupContent = new UndoRedoPopupUC()
						{
							DataContext = ((System.Windows.Controls.UserControl)splitButton.PopupContent).DataContext
						};
					}
				}
			}
		}

		private void FormatPainterButtonPreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if ((sender as Button) is Button button)
			{
				ICommand command = button.Command;
				if (command != null)
				{
					if (button.CommandParameter is ICheckableCommandParameter parameter)
					{
						// Tag carries the click count, for example 2 for a double-click.
						parameter.Tag = e.ClickCount;
						// Execute the command
						if (command.CanExecute(parameter))
						{
							command.Execute(parameter);
						}
					}
				}
			}
			// Set even when no command runs, so later mouse handling never sees this press.
			e.Handled = true;
		}
	}
}
