using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace LormeNix.Foundation.UI.Controls.RichText
{
    /// <summary>
    /// A rich text editor whose text is held in Data as the XAML of its document; an edit reaches
    /// Data, and the source it is bound to, when UpdateContent2Source is called.
    /// </summary>
    public class RichTextEditor : RichTextBox
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(string), typeof(RichTextEditor),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDataChanged));

        private bool _updatingSource;

        public string Data
        {
            get { return (string)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        /// <summary>Writes the document into Data and pushes it to the bound source.</summary>
        public void UpdateContent2Source()
        {
            _updatingSource = true;
            try
            {
                Data = XamlWriter.Save(Document);
            }
            finally
            {
                _updatingSource = false;
            }

            GetBindingExpression(DataProperty)?.UpdateSource();
        }

        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (RichTextEditor)d;
            if (!editor._updatingSource)
            {
                string xaml = (string)e.NewValue;
                editor.Document = string.IsNullOrEmpty(xaml) ? new FlowDocument() : (FlowDocument)XamlReader.Parse(xaml);
            }
        }
    }

    /// <summary>A rich text box whose document is bound, as its XAML, through Content.</summary>
    public class BindableRichTextBox : RichTextBox
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(string), typeof(BindableRichTextBox),
                new PropertyMetadata(null, OnContentChanged));

        public string Content
        {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string xaml = (string)e.NewValue;
            ((BindableRichTextBox)d).Document = string.IsNullOrEmpty(xaml) ? new FlowDocument() : (FlowDocument)XamlReader.Parse(xaml);
        }
    }
}
