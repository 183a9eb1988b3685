/*
 * Dialog window whose view model Unity injects through ViewModel, which stores it as the
 * DataContext that the XAML bindings resolve against.
 */
using System.Windows;
using Unity;
using LormeNix.Admin.MVVM;

namespace LormeNix.Admin.UI.Dialogs
{
    public partial class RateTypeWindow : Window
    {
        public RateTypeWindow()
        {
            InitializeComponent();
        }

        //------------------------------------------------------------------------
        // Properties
        //------------------------------------------------------------------------

        [Dependency]
        public RateTypeViewModel ViewModel
        {
            get
            {
                // A null DataContext yields null; any other non-RateTypeViewModel object makes the
                // cast throw.
                return (RateTypeViewModel)DataContext;
            }
            set
            {
                // Reference comparison skips reassigning the same instance.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }  // class
}  // namespace
