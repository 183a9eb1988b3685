using LormeNix.Common.UI.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
    /// <summary>
    /// Interaction logic for an AddFieldWindow.xaml
    /// </summary>
    public partial class AddFieldWindow : Window
    {
        public AddFieldWindow()
        {
            InitializeComponent();

            //Setting the FilterString to null to resolve an intermittent overflow error when trying to filter immediately after initializing.
            _availablePropertiesDxGrid.ItemsSourceChanged += (obj, e) =>
              {
                  _availablePropertiesDxGrid.FilterString = null;
              };
        }

        [global::Unity.Dependency]
        public AddFieldWindowViewModel ViewModel
        {
            get
            {
                return (AddFieldWindowViewModel)this.DataContext;
            }
            set
            {
                // Skips reassignment when the view model is unchanged, avoiding a needless
                // DataContext change and rebind.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
