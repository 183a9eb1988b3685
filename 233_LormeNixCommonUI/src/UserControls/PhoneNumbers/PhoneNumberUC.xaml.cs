/*
 * Code-behind for a phone number control whose ViewModel property is a typed view of DataContext;
 * assigning the instance already set skips the DataContext write.
 */
using System.Windows.Controls;

namespace LormeNix.Common.UI.UserControls.PhoneNumbers
{
    /// <summary>
    /// Interaction logic for PhoneNumberUC.xaml
    /// </summary>
    public partial class PhoneNumberUC : System.Windows.Controls.UserControl
    {
        public PhoneNumberUC()
        {
            this.InitializeComponent();
        }

        public PhoneNumberUCViewModel ViewModel
        {
            get
            {
                // The direct cast throws InvalidCastException if DataContext holds a non-null
                // object of another type.
                return (PhoneNumberUCViewModel)this.DataContext;
            }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
