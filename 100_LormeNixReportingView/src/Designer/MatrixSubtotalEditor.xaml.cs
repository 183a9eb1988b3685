/*
 * A VisualItemControl that adds no members; its constructor only loads the XAML-declared layout.
 */
using LormeNix.Reporting.ComposerModel;
namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for MatrixSubtotalEditor.xaml
    /// </summary>
    public partial class MatrixSubtotalEditor : VisualItemControl
    {
        public MatrixSubtotalEditor()
        {
            InitializeComponent();
        }
    }
}
