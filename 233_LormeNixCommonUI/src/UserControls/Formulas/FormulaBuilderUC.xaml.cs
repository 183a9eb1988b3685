/*
 * Code-behind for the formula builder view. It exposes the view model through DataContext, brings
 * the properties tab forward whenever the data-provider tree selection changes, and writes
 * instruction text into the rich-text formula editor.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Foundation.UI.Controls.RichText;

#pragma warning restore 1591

namespace LormeNix.Common.UI.UserControls.Formulas
{
    /// <summary>
    /// Interaction logic for FormulaBuilderUC.xaml
    /// </summary>
    public partial class FormulaBuilderUC : UserControl, IFormulaBuilderUC
    {
        public FormulaBuilderUC()
        {
            InitializeComponent();
            _dataProviderTreeView.SelectedItemChanged += delegate { _propertiesTabItem.IsSelected = true; };
        }

        #region IFormulaBuilderUC Members

        public FormulaBuilderUCViewModel ViewModel
        {
            get
            {
                // Explicit cast: it throws InvalidCastException if DataContext holds another type,
                // and it returns null when DataContext is null.
                return (FormulaBuilderUCViewModel) DataContext;
            }
            set
            {
                // Skips the assignment when the same object is set again.
                if (DataContext != value)
                    DataContext = value;
            }
        }

        public void InsertInstructionText(string text)
        {
          // With text selected, the selection is replaced by itself plus the new text, so the
          // instruction lands right after the selected text and nothing is lost.
          if (_formulaEditorTextBox.Selection.Text.Length > 0)
          {
            _formulaEditorTextBox.Selection.Text = _formulaEditorTextBox.Selection.Text + text;
            _formulaEditorTextBox.SetFocus();
          }
          else
          {
            if (_formulaEditorTextBox.DetermineCursorAndFormattingForInsert())
            {
              _formulaEditorTextBox.SetFocusAtEndOfText();
            }
            // The selection is empty on this path, so inserting at index 0 leaves the selection
            // text equal to the instruction text alone.
            _formulaEditorTextBox.Selection.Text = _formulaEditorTextBox.Selection.Text.Insert(0, text);
            _formulaEditorTextBox.SetFocus();
          }
        }

        public void ClearSelection()
        {
          // Deletes whatever text is currently selected in the editor.
          _formulaEditorTextBox.Selection.Text = string.Empty;
        }
        #endregion // IFormulaBuilderUC Members
    }
}
