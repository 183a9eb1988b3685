/*
 * Dialog window for rate types; the injected view model is stored as the data context, which the
 * XAML bindings resolve against.
 */
using System.Windows;

using LormeNix.Administration.BusinessEntities.DTO;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for AvailableRateTypesWindow.xaml
    /// </summary>
    public partial class AvailableRateTypesWindow : Window
    {
        ///<summary>Constructor.</summary>
        public AvailableRateTypesWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity assigns this during build-up, after InitializeComponent has already run in the
        /// constructor.
        /// </summary>
        [Unity.Dependency]
        public AvailableRateTypesViewModel ViewModel
        {
            get
            {
                return (AvailableRateTypesViewModel)DataContext;
            }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
