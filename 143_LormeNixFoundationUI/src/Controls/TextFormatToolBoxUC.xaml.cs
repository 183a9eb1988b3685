/*
 * Ties the toolbox's enabled state to focus on one RichTextBox: it starts disabled, and assigning
 * TargetRichTextBox moves the focus handlers from the old box to the new one. Focus entering the
 * target enables the toolbox, and focus leaving it disables the toolbox again. It also supplies a
 * fixed list of font sizes.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// Text formatting toolbox that is enabled only while its target
    /// RichTextBox has focus.
    /// </summary>
    public partial class TextFormatToolBoxUC : UserControl
    {
        #region Data Members

        /// <summary>
        /// The change callback does the handler bookkeeping, so setting the property through the
        /// wrapper, through SetValue or through a binding rewires the focus handlers in each case.
        /// </summary>
        private static readonly DependencyProperty TargetRichTextBoxProperty = DependencyProperty.Register("TargetRichTextBox", typeof(RichTextBox), typeof(TextFormatToolBoxUC), new PropertyMetadata(null, new PropertyChangedCallback(OnTargetRichTextBoxChanged)));
        private static readonly DependencyProperty HasSelectionChangedProperty = DependencyProperty.Register("HasSelectionChanged", typeof(bool), typeof(TextFormatToolBoxUC), new PropertyMetadata(false));

        #endregion

        #region Constructor
        public TextFormatToolBoxUC()
        {
            this.InitializeComponent();

            this.IsEnabled = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the target RichTextBox.
        /// </summary>
        public RichTextBox TargetRichTextBox 
        { 
            get { return this.GetValue(TextFormatToolBoxUC.TargetRichTextBoxProperty) as RichTextBox; } 
            set { this.SetValue(TextFormatToolBoxUC.TargetRichTextBoxProperty, value); } 
        }

        /// <summary>
        /// Gets the items for a font size ArrayList.
        /// </summary>
        public static ArrayList FontSizeItems
        {
            get
            {
                // Create the font size array
                ArrayList lstFontSize = new ArrayList();
                // Builds a new list on each read: 8 to 11, then even sizes 12 to 28, then 36, 48
                // and 72, for 16 entries in all.
                for (int i = 8; i < 12; i++) lstFontSize.Add(i);
                for (int i = 12; i < 30; i += 2) lstFontSize.Add(i);
                lstFontSize.Add(36);
                lstFontSize.Add(48);
                lstFontSize.Add(72);
                return lstFontSize;
            }
        }

        internal bool HasSelectionChanged
        {
            get { return (bool)GetValue(TextFormatToolBoxUC.HasSelectionChangedProperty); }
            set { SetValue(TextFormatToolBoxUC.HasSelectionChangedProperty, value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Called when the TargetRichTextBox is changed.
        /// </summary>
        private static void OnTargetRichTextBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextFormatToolBoxUC ctrl = d as TextFormatToolBoxUC;
            if (ctrl != null)
            {
                // Detaching from the old box first keeps it from toggling this toolbox after it is
                // replaced; disabling here covers a switch made while the old box had focus.
                RichTextBox formerRichTextBox = e.OldValue as RichTextBox;
                if (formerRichTextBox != null)
                {
                    formerRichTextBox.GotFocus -= ctrl.Rtb_GotFocus;
                    formerRichTextBox.LostFocus -= ctrl.Rtb_LostFocus;
                    ctrl.IsEnabled = false;
                }

                RichTextBox richTextBox = e.NewValue as RichTextBox;
                // The new box only subscribes here, so the toolbox stays disabled until that box's
                // next GotFocus, even if it already has focus.
                if (richTextBox != null)
                {
                    richTextBox.GotFocus += new RoutedEventHandler(ctrl.Rtb_GotFocus);
                    richTextBox.LostFocus += new RoutedEventHandler(ctrl.Rtb_LostFocus);
                }
            }
        }

        private void Rtb_GotFocus(object sender, RoutedEventArgs e)
        {
            this.IsEnabled = true;
        }

        private void Rtb_LostFocus(object sender, RoutedEventArgs e)
        {
            this.IsEnabled = false;
        }

        /// <summary>
        /// Applies the same rule as Rtb_LostFocus, keyed to keyboard focus events.
        /// </summary>
        private void Rtb_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.IsEnabled = false;
        }

        private void Rtb_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.IsEnabled = true;
        }
        #endregion
    }
}
