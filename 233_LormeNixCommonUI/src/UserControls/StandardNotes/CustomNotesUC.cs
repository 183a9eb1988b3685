using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using LormeNix.Foundation.UI.Controls.RichText;

namespace LormeNix.Common.UI.UserControls.StandardNotes
{
    /// <summary>
    /// A formatted notes editor. <see cref="Notes"/> holds the text as flow document XAML, the form
    /// the entities store their details and notes in.
    /// </summary>
    public class CustomNotesUC : UserControl
    {
        public static readonly DependencyProperty NotesProperty =
            DependencyProperty.Register("Notes", typeof(string), typeof(CustomNotesUC),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnNotesChanged));

        private readonly RichTextEditUC _editor = new RichTextEditUC { MinHeight = 60, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        private bool _isUpdating;

        public CustomNotesUC()
        {
            Content = _editor;
            _editor.TextChanged += EditorTextChanged;
        }

        /// <summary>The notes as flow document XAML; empty when nothing is written.</summary>
        public string Notes
        {
            get { return (string)GetValue(NotesProperty); }
            set { SetValue(NotesProperty, value); }
        }

        private static void OnNotesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (CustomNotesUC)d;
            if (control._isUpdating)
            {
                return;
            }

            control._isUpdating = true;
            try
            {
                var xaml = e.NewValue as string;
                control._editor.Document = string.IsNullOrWhiteSpace(xaml) ? new FlowDocument() : (FlowDocument)XamlReader.Parse(xaml);
            }
            finally
            {
                control._isUpdating = false;
            }
        }

        private void EditorTextChanged(object sender, TextChangedEventArgs e)
        {
            if (_isUpdating)
            {
                return;
            }

            _isUpdating = true;
            try
            {
                SetCurrentValue(NotesProperty, XamlWriter.Save(_editor.Document));
            }
            finally
            {
                _isUpdating = false;
            }
        }
    }
}
