using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LormeNix.Management.Projects.UI.Shell
{
    /// <summary>
    /// The notes window of the simple projects shell (the launcher puts it in SimpleNotesControlRegion). Its markup
    /// is not among the part's files: this view edits the view model's project summary note and the note of the
    /// selected order transaction note and structure note, each chosen from the view model's lists.
    /// </summary>
    public class NotesControl : UserControl
    {
        public NotesControl(NotesControlViewModel viewModel)
        {
            DataContext = viewModel;

            var panel = new StackPanel { Orientation = Orientation.Vertical };
            panel.Children.Add(CreateNoteBox("_projectSummaryNoteTextBox", nameof(NotesControlViewModel.ProjectSummaryNote)));

            panel.Children.Add(CreateNoteList("_orderTransactionNotesComboBox", nameof(NotesControlViewModel.OrderTransactionNoteModels), nameof(NotesControlViewModel.SelectedOrderTransactionNoteModel)));
            panel.Children.Add(CreateNoteBox("_orderTransactionNoteTextBox", nameof(NotesControlViewModel.SelectedOrderTransactionNoteNote)));

            panel.Children.Add(CreateNoteList("_structureNotesComboBox", nameof(NotesControlViewModel.StructureNoteModels), nameof(NotesControlViewModel.SelectedStructureNoteModel)));
            panel.Children.Add(CreateNoteBox("_structureNoteTextBox", nameof(NotesControlViewModel.SelectedStructureNoteNote)));

            Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        public NotesControlViewModel ViewModel => DataContext as NotesControlViewModel;

        private static TextBox CreateNoteBox(string name, string path)
        {
            var textBox = new TextBox { Name = name, AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, MinHeight = 60, Margin = new Thickness(2) };
            textBox.SetBinding(TextBox.TextProperty, new Binding(path) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus });
            return textBox;
        }

        private static ComboBox CreateNoteList(string name, string itemsPath, string selectedPath)
        {
            var comboBox = new ComboBox { Name = name, Margin = new Thickness(2) };
            comboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(itemsPath));
            comboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding(selectedPath) { Mode = BindingMode.TwoWay });
            return comboBox;
        }
    }
}
