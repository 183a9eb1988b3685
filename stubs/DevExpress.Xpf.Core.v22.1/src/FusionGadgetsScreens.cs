// Stand-in for DevExpress.Xpf.Editors and DevExpress.Xpf.Core (v22.1): members the dashboard's grid
// gadgets (part 144) call: a text editor's caret and selection, an editor's edit template, the
// dialog window and the conditional formatting rules manager's view model.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public partial class BaseEdit
    {
        /// <summary>The template of the editor while it edits (its PART_Editor inside).</summary>
        public ControlTemplate EditTemplate { get; set; }
    }

    public partial class TextEditBase
    {
        private int _selectionStart;
        private int _selectionLength;

        /// <summary>The caret's place in the text: the start of the selection, within the text.</summary>
        public int CaretIndex
        {
            get { return Math.Min(_selectionStart, (Text ?? string.Empty).Length); }
            set
            {
                _selectionStart = Math.Max(0, Math.Min(value, (Text ?? string.Empty).Length));
                _selectionLength = 0;
            }
        }

        /// <summary>Where the selected text starts.</summary>
        public int SelectionStart
        {
            get { return CaretIndex; }
            set { _selectionStart = Math.Max(0, Math.Min(value, (Text ?? string.Empty).Length)); }
        }

        /// <summary>How many characters are selected from SelectionStart, within the text.</summary>
        public int SelectionLength
        {
            get { return Math.Max(0, Math.Min(_selectionLength, (Text ?? string.Empty).Length - SelectionStart)); }
            set { _selectionLength = Math.Max(0, value); }
        }
    }
}

namespace DevExpress.Xpf.Core
{
    /// <summary>A dialog window (the grid's rules managers open in one).</summary>
    public class DXDialogWindow : Window
    {
    }
}

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// The conditional formatting rules manager (DevExpress's ConditionalFormattingManager), named
    /// by the callers as ConditionalFormattingManager.ManagerViewModel under DevExpress.Xpf.Core.
    /// </summary>
    public static class ConditionalFormattingManager
    {
        /// <summary>The view model of the conditional formatting rules manager, the DataContext of its dialog.</summary>
        public class ManagerViewModel
        {
        }
    }
}
