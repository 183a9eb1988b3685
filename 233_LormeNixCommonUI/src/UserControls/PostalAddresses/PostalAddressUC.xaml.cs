/*
 * Code-behind for the postal address control; ViewModel reads and writes DataContext as a
 * PostalAddressUCViewModel and skips the write when the same instance is assigned again.
 */
using System.Windows.Controls;

namespace LormeNix.Common.UI.UserControls.PostalAddresses
{
    public partial class PostalAddressUC : UserControl
    {
        public PostalAddressUC()
        {
            this.InitializeComponent();
        }

        public PostalAddressUCViewModel ViewModel
        {
            get
            {
                return (PostalAddressUCViewModel)this.DataContext;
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
