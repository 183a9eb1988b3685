using LormeNix.Reporting.View;

namespace LormeNix.Reporting.Panel.OfsDataProvide.View
{
    /// <summary>
    /// Interaction logic for ComboSelectorView.xaml
    /// </summary>
    public partial class ComboSelectorView : BaseWindow
    {
        public ComboSelectorView()
        {
            this.InitializeComponent();
        }
    }
}
