using System.Windows.Controls;

namespace LormeNix.Projects.UI.Structures
{
    /// <summary>
    /// Interaction logic for SingleSiteInfoUC.xaml
    /// </summary>
    public partial class SingleSiteInfoUC : UserControl
    {
        /// <summary>
        /// Layout only. All fields are declared in the XAML.
        /// </summary>
        public SingleSiteInfoUC()
        {
            InitializeComponent();
        }
    }
}
