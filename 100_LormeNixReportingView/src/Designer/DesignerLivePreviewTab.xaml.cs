using ActiproSoftware.Windows.Controls.Editors;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for <see cref="DesignerLivePreviewTab"/>.xaml
    /// </summary>
    public partial class DesignerLivePreviewTab : ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab
    {
        #region Fields

        /// <summary>
        /// Identifier for this UI Tab
        /// </summary>
        public const string TabId = "DesignerLivePreiewDataTab";

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Builds the live preview ribbon tab and gives it the fixed TabId, so code that looks the
        /// tab up by that string finds it.
        /// </summary>
        public DesignerLivePreviewTab()
        {
            // The Id is set before InitializeComponent, so it is already in place while the XAML
            // content loads.
            this.Id = TabId;
            // Required to initialize variables
            InitializeComponent();
        }

        #endregion Constructors
    }
}
