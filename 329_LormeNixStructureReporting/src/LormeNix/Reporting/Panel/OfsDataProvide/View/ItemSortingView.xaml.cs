using LormeNix.Reporting.View;

namespace LormeNix.Reporting.Panel.OfsDataProvide.View
{
    /// <summary>
    /// Interaction logic for ItemSortingView.xaml
    /// </summary>
    public partial class ItemSortingView : BaseWindow
    {
        public ItemSortingView()
        {
            this.InitializeComponent();
        }
    }
}
