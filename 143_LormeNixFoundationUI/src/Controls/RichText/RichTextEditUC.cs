using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Controls.RichText
{
    /// <summary>
    /// The suite's rich text editor: a rich text box that takes its editable style while it is not
    /// read-only, and places the caret for text inserted by code (after the text where the caret
    /// rests in an empty or closing paragraph).
    /// </summary>
    public class RichTextEditUC : RichTextBox
    {
        public static readonly DependencyProperty IsNotReadOnlyStyleProperty =
            DependencyProperty.Register("IsNotReadOnlyStyle", typeof(Style), typeof(RichTextEditUC), new PropertyMetadata(null, OnStyleInputChanged));

        static RichTextEditUC()
        {
            IsReadOnlyProperty.OverrideMetadata(typeof(RichTextEditUC), new FrameworkPropertyMetadata(false, OnStyleInputChanged));
        }

        public Style IsNotReadOnlyStyle
        {
            get { return (Style)GetValue(IsNotReadOnlyStyleProperty); }
            set { SetValue(IsNotReadOnlyStyleProperty, value); }
        }

        public void SetFocus()
        {
            Focus();
            Keyboard.Focus(this);
        }

        public void SetFocusAtEndOfText()
        {
            CaretPosition = Document.ContentEnd;
            Selection.Select(CaretPosition, CaretPosition);
            SetFocus();
        }

        /// <summary>
        /// Whether inserted text must go at the end of the text: the caret is not inside the text
        /// (there is none, or it rests outside the document's runs).
        /// </summary>
        public bool DetermineCursorAndFormattingForInsert()
        {
            var text = new TextRange(Document.ContentStart, Document.ContentEnd).Text;
            return string.IsNullOrWhiteSpace(text) || CaretPosition.GetAdjacentElement(LogicalDirection.Backward) is Paragraph;
        }

        private static void OnStyleInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (RichTextEditUC)d;
            if (editor.IsNotReadOnlyStyle != null)
            {
                editor.Style = editor.IsReadOnly ? null : editor.IsNotReadOnlyStyle;
            }
        }
    }
}
