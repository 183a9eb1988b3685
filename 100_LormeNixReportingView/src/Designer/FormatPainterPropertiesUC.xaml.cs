using System.Windows.Controls;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Provides a user control that will allow the user to see the properties and values
    /// of the source item for a format painter operation.
    /// </summary>
    public partial class FormatPainterPropertiesUC : UserControl
    {
        #region Constructors

        // --------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="FormatPainterPropertiesUC"/> class.
        /// </summary>
        // --------------------------------------------------------------------------------------------------------------
        public FormatPainterPropertiesUC()
        {
            // This control has no code-behind logic; its layout and bindings come entirely from
            // the XAML.
            this.InitializeComponent();
        }

        #endregion Constructors
    }
}
