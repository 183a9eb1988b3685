using LormeNix.Reporting.View;

namespace LormeNix.Reporting.Panel.OfsDataProvide.View
{
    /// <summary>
    /// Interaction logic for TextInputView.xaml
    /// </summary>
    public partial class TextInputView : BaseWindow
    {
        public TextInputView()
        {
            this.InitializeComponent();
        }
    }
}
