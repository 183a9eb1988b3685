/*
 * Code-behind for a settings page that groups selection, preview, processing and hardware graphics
 * options. It only builds its content from XAML. The internal fields give code in the same
 * assembly access to the named checkboxes, the zoom radio buttons and the font combo boxes.
 */
namespace LormeNix.Reporting.View.Viewer {
    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using LormeNix.Reporting.Controls;
    using System.Windows.Controls;

    public partial class PopularSettingsPageUC : UserControl {
        internal System.Windows.Controls.TextBlock _selectionOptionsTextBlock;

        internal System.Windows.Controls.CheckBox _showCategoryImageCheckBox;

        internal System.Windows.Controls.TextBlock _previewOptionsTextBlock;

        /// <summary>
        /// This class neither groups the three zoom radio buttons nor reads their state.
        /// </summary>
        internal System.Windows.Controls.RadioButton Zoom100PercentRadio;

        internal System.Windows.Controls.RadioButton ZoomFitWidthRadio;

        internal System.Windows.Controls.RadioButton ZoomFitPageRadio;

        internal System.Windows.Controls.CheckBox ResetZoomCheck;

        internal System.Windows.Controls.TextBlock _previewFontTextBlock;

        internal System.Windows.Controls.TextBlock _previewFontFamilyTextBlock;

        /// <summary>
        /// The font family and font size pickers are Actipro Ribbon combo box types, which is why
        /// that namespace is imported.
        /// </summary>
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.FontFamilyComboBox _fontFamilyComboBox;

        internal System.Windows.Controls.TextBlock _previewFontSizeTextBlock;

        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.FontSizeComboBox _fontSizeComboBox;

        internal System.Windows.Controls.TextBlock _processingOptionsTextBlock;

        internal System.Windows.Controls.CheckBox CommandRepromptCheck;

        internal System.Windows.Controls.CheckBox _doNotReusePreviewArtefactsCheckBox;

        internal System.Windows.Controls.TextBlock _doNotReuseControlledBySystemTextBlock;

        internal System.Windows.Controls.CheckBox _enableSubmitAndCloseCheckBox;

        internal System.Windows.Controls.TextBlock _managementIntegrationTextBlock;

        internal System.Windows.Controls.CheckBox _singleShotProcessOutputCheckBox;

        internal System.Windows.Controls.CheckBox _confirmPreviewSwapCheckBox;

        internal System.Windows.Controls.StackPanel _hardwareGraphicsRowStackPanel;

        internal System.Windows.Controls.CheckBox _turnOffHardwareAccelerationCheckBox;

        internal LormeNix.Reporting.Controls.InfoTip _hardwareGraphicsCheckBoxInfoIcon;
    
        internal System.Windows.Controls.TextBlock _hardwareGraphicsControlledBySystemTextBlock;

        /// <summary>
        /// Nothing besides InitializeComponent runs here, so the named fields are set only once it
        /// returns.
        /// </summary>
        public PopularSettingsPageUC() {
            this.InitializeComponent();
        }
    }
}
