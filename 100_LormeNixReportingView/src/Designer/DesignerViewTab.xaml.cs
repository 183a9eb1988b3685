/*
 * Tab page whose constructor only loads its XAML content.
 */
namespace LormeNix.Reporting.View.Designer
{
    public partial class DesignerViewTab
    {
        public DesignerViewTab()
        {
            this.InitializeComponent();
        }
    }
}
