using LormeNix.Reporting.View;

namespace LormeNix.Reporting.Panel.OfsDataProvide.View
{
    /// <summary>
    /// Interaction logic for ItemSelectingView.xaml
    /// </summary>
    public partial class ItemSelectingView : BaseWindow
    {
        public ItemSelectingView()
        {
            this.InitializeComponent();
        }
    }
}
