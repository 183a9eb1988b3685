/*
 * Gives a RichTextBox a bindable string that holds its document as XAML, and a bindable way to
 * format the current selection. With IsUseHelper true, text changes serialize the document into
 * BindableFlowDocument and push it to the source at once under a PropertyChanged trigger.
 * Otherwise a HasChanged flag waits for LostFocus or DoUpdateSource. Values from the source are
 * parsed back into Document. The static _isUpdateToSource list marks controls writing their own
 * properties, so the change callbacks skip reloading or reformatting. FlowDocumentUtils parses and
 * serializes the XAML.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace LormeNix.Foundation.UI.Helpers {
    /// <summary>
    ///     RichTextBoxHelper
    /// </summary>
    public static class RichTextBoxHelper {
        #region static private readonly fields

        static private readonly DependencyProperty IsUseHelperProperty = DependencyProperty.RegisterAttached("IsUseHelper",
            typeof(bool),
            typeof(RichTextBoxHelper),
            new PropertyMetadata(false, OnIsTargetDocumentChanged)
        );

        /// <summary>
        /// Marks edits that have not yet been written to the source; an attached bool property
        /// defaults to false.
        /// </summary>
        static private readonly DependencyProperty HasChangedProperty =
            DependencyProperty.RegisterAttached(
                "HasChanged",
                typeof(bool),
                typeof(RichTextBoxHelper)
            );

        static public readonly DependencyProperty BindableFlowDocumentProperty =
            DependencyProperty.RegisterAttached(
                "BindableFlowDocument",
                typeof(string),
                typeof(RichTextBoxHelper),
                new PropertyMetadata(string.Empty, OnBindableFlowDocumentChanged)
            );

        static private readonly DependencyProperty SelectionFormatProperty =
            DependencyProperty.RegisterAttached(
                "SelectionFormat",
                typeof(TextFormatSetter),
                typeof(RichTextBoxHelper),
                new PropertyMetadata(null, OnSelectionFormatPropertyChanged)
            );

        #endregion

        #region static private fields

        /// <summary>
        /// This list is shared by all controls. A control is in it only while this helper is
        /// setting that control's properties, which lets OnBindableFlowDocumentChanged and
        /// OnSelectionFormatPropertyChanged tell the helper's own writes from outside ones.
        /// </summary>
        static private List<DependencyObject> _isUpdateToSource = new List<DependencyObject>();

        #endregion

        #region event handles

        static private void OnIsTargetDocumentChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e) {
            var helper = d as RichTextBox;
            if(helper != null) {
                // The handlers come off when the flag goes from true to false and go on when it
                // goes from false to true; only RichTextBox targets are wired.
                if((bool) e.OldValue) {
                    helper.LostFocus -= RichTextBox_LostFocus;
                    helper.SelectionChanged -= RichTextBox_SelectionChanged;
                    helper.TextChanged -= RichTextBox_TextChanged;
                }

                if((bool) e.NewValue) {
                    helper.LostFocus += RichTextBox_LostFocus;
                    helper.SelectionChanged += RichTextBox_SelectionChanged;
                    helper.TextChanged += RichTextBox_TextChanged;
                }
            }
        }

        static private bool GetHasChange(DependencyObject d) {
            return (bool)d.GetValue(HasChangedProperty);
        }

        static private void SetHasChange(DependencyObject d, bool value) {
            d.SetValue(HasChangedProperty, value);
        }

        static private void RichTextBox_TextChanged(object sender, TextChangedEventArgs e) {

            var control = sender as RichTextBox;
            if(control != null) {
                _isUpdateToSource.Add(control);

                var be = BindingOperations.GetBindingExpression(control, BindableFlowDocumentProperty);
                // With a PropertyChanged trigger, every text change reserializes the whole
                // document through XamlWriter and updates the source; any other trigger only marks
                // the control as changed.
                if(be != null && be.ParentBinding.UpdateSourceTrigger == UpdateSourceTrigger.PropertyChanged) {
                    SetBindableFlowDocument(control, FlowDocumentUtils.GetXml(control.Document));
                    be.UpdateSource();
                } else {
                    SetHasChange(control, true);
                }

                _isUpdateToSource.Remove(control);
            }
        }

        /// <summary>
        /// This only checks for an opening FlowDocument tag and a matching closing tag somewhere in
        /// the text, and Singleline lets the content span lines; it does not validate the XAML. xml
        /// must not be null.
        /// </summary>
        public static bool IsFlowDocument(string xml)
        {
            return Regex.IsMatch(xml, @"<FlowDocument\b[^>]*>(.*?)</FlowDocument>", RegexOptions.Singleline);
        }

        /// <summary>
        /// This is a public flush for triggers the event handlers do not cover, such as Explicit:
        /// it writes only when edits are pending and then clears the flag.
        /// </summary>
        public static void DoUpdateSource(RichTextBox control)
        {
            _isUpdateToSource.Add(control);
            var be = BindingOperations.GetBindingExpression(control, BindableFlowDocumentProperty);
            if(be != null && GetHasChange(control)) 
            {
                SetBindableFlowDocument(control, FlowDocumentUtils.GetXml(control.Document));
                be.UpdateSource();
                SetHasChange(control, false);
            }
            _isUpdateToSource.Remove(control);
        }


        static private void RichTextBox_SelectionChanged(object sender, RoutedEventArgs e) {
            var control = sender as RichTextBox;
            if(control != null) {
                _isUpdateToSource.Add(control);
                // Replacing the format with an empty setter makes the next setter assigned count
                // as a change, even if it is the same instance as the last one. The list entry
                // keeps this reset from reaching the selection.
                SetSelectionFormat(control, new TextFormatSetter(null, null));
                _isUpdateToSource.Remove(control);
            }
        }

        static private void RichTextBox_LostFocus(object sender, RoutedEventArgs e) {
            var control = sender as RichTextBox;
            if(control != null) {
                _isUpdateToSource.Add(control);
                var be = BindingOperations.GetBindingExpression(control, BindableFlowDocumentProperty);
                if(be != null) {
                    // Only LostFocus and Default triggers flush here, and only when edits are
                    // pending, so losing focus without edits writes nothing.
                    if(be.ParentBinding.UpdateSourceTrigger == UpdateSourceTrigger.LostFocus ||
                        be.ParentBinding.UpdateSourceTrigger == UpdateSourceTrigger.Default)
                    {
                        if(GetHasChange(control)) 
                        {
                            SetBindableFlowDocument(control, FlowDocumentUtils.GetXml(control.Document));
                            be.UpdateSource();
                            SetHasChange(control, false);
                        }
                    }
                }
                _isUpdateToSource.Remove(control);
            }
        }

        #endregion

		#region static public getters/setters

        static public void SetIsUseHelper(DependencyObject richTextBox,bool value) {
            richTextBox.SetValue(IsUseHelperProperty,value);
        }

        static public bool IsUseHelper(DependencyObject richTextBox) {
            return (bool)richTextBox.GetValue(IsUseHelperProperty);
        }

        static public void SetBindableFlowDocument(DependencyObject richTextBox, string value) {
            richTextBox.SetValue(BindableFlowDocumentProperty, value);
        }

        static public string GetBindableFlowDocument(DependencyObject richTextBox) {
            return (string)richTextBox.GetValue(BindableFlowDocumentProperty);
        }

        static private void OnBindableFlowDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var control = d as RichTextBox;

            // This skips values the helper wrote itself, which would otherwise replace the
            // document the user is editing. It also skips targets that are not RichTextBoxes and
            // controls whose IsUseHelper is still false, so a value that arrives before the flag
            // is set is never loaded.
            if(_isUpdateToSource.Contains(d) || control == null || !IsUseHelper(d)) {
                return;
            }
            
            // Null or empty text gives a blank document. In both branches HasChanged is cleared,
            // because the control now matches the source.
            if(e.NewValue == null || string.IsNullOrEmpty(e.NewValue.ToString())) {
                control.Document = new FlowDocument();
                SetHasChange(control, false);
                return;
            }

            control.Document = FlowDocumentUtils.GetFlowDocument(e.NewValue.ToString());
            SetHasChange(control, false);
        }



        static public void SetSelectionFormat(DependencyObject richTextBox, TextFormatSetter value) {
            // Targets that are not RichTextBoxes are ignored, so GetSelectionFormat returns null
            // for them.
            if(richTextBox is RichTextBox) {
                richTextBox.SetValue(SelectionFormatProperty, value);
            }
        }

        static public TextFormatSetter GetSelectionFormat(DependencyObject dependencyProperty) {
            var control = dependencyProperty as RichTextBox;
            var iReturnValue = control?.GetValue(SelectionFormatProperty) as TextFormatSetter;

            return iReturnValue;
        }

        private static void OnSelectionFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var control = d as RichTextBox;
            if(control != null) {
                if(_isUpdateToSource.Contains(d)) {
                    return;
                }

                var value = e.NewValue as TextFormatSetter;
                if(value != null && value.FormatProperty != null) {
                    try {
                        // This applies one property, such as font weight, to the selected text and
                        // gives focus back to the box, which a toolbar click may have taken. The
                        // empty catch drops values that ApplyPropertyValue rejects.
                        control.Selection.ApplyPropertyValue(value.FormatProperty, value.Value);
                        control.Focus();
                    }
                    catch {

                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// CLASS: TextFormatSetter
    /// </summary>
    public class TextFormatSetter {
        #region data members

        private DependencyProperty _formatProperty;
        private object _value;

        #endregion

        #region constructor

        /// <summary>
        /// An immutable pair read by OnSelectionFormatPropertyChanged; a null format means nothing
        /// is applied.
        /// </summary>
        public TextFormatSetter(DependencyProperty format, object value) {
            _value = value;
            _formatProperty = format;
        }

        #endregion

        #region properties
        public DependencyProperty FormatProperty {
            get {
                return _formatProperty;
            }
        }

        public object Value {
            get {
                return _value;
            }
        }

        #endregion
    }

    /// <summary>
    /// CLASS: FlowDocumentUtils
    /// </summary>
    public static class FlowDocumentUtils {
        #region static public methods

        /// <summary>
        /// Returns a <see cref="T:System.Windows.Documents.FlowDocument"/> from the specified <paramref name="value"/>.
        /// </summary>
        /// <param name="value">Xml string representation.</param>
        /// <returns>A <see cref="T:FlowDocument"/>.</returns>
        static public FlowDocument GetFlowDocument(string value) {
            // Text without FlowDocument tags, such as plain "hello", gives an empty document.
            // Checking for null first also keeps a null argument away from IsFlowDocument.
            if(string.IsNullOrEmpty(value) || !RichTextBoxHelper.IsFlowDocument(value)) {
                return new FlowDocument();
            }

            var xmlReader = System.Xml.XmlReader.Create(new System.IO.StringReader(value));

            try {
                return System.Windows.Markup.XamlReader.Load(xmlReader) as FlowDocument;
            }
            catch {
                // Markup that looks like a FlowDocument but fails to parse is kept as plain text
                // in a single paragraph, so it still shows.
                return new FlowDocument(new Paragraph(new Run(value)));
            }
        }

        /// <summary>
        /// Returns a xml string from the specified <paramref name="value"/>.
        /// </summary>
        /// <param name="value">FlowDocument passed.</param>
        /// <returns>Serialized xml string.</returns>
        static public string GetXml(FlowDocument value) {
            if(value == null) {
                return string.Empty;
            }

            // XamlWriter output is the same form that GetFlowDocument parses back.
            return System.Windows.Markup.XamlWriter.Save(value);
        }

        /// <summary>
        /// Returns an instance of <typeparamref name="T"/> from the specified <paramref name="value"/>.
        /// </summary>
        /// <param name="value">Xml string representation.</param>
        /// <returns>A <typeparamref name="T"/>.</returns>
        static public T GetT<T>(string value) where T : DependencyObject {
            if(string.IsNullOrEmpty(value)) {
                return null;
            }

            var xmlReader = System.Xml.XmlReader.Create(new System.IO.StringReader(value));

            try {
                // T is constrained to DependencyObject, a reference type, so default(T) is null
                // here; a root of another type also gives null through the as cast.
                return System.Windows.Markup.XamlReader.Load(xmlReader) as T;
            } catch {
                return default(T);
            }
        }

        /// <summary>
        /// Returns a xml string from the specified <paramref name="value"/>.
        /// </summary>
        /// <param name="value">Object passed.</param>
        /// <returns>Serialized xml string.</returns>
        static public string GetXmlT<T>(T value) where T : DependencyObject {
            // A null object serializes to an empty string, which GetT turns back into null.
            if(value == null) {
                return string.Empty;
            }

            return System.Windows.Markup.XamlWriter.Save(value);
        }

        #endregion
    }
}
