/*
 * Code-behind for a WPF view. It builds the XAML content and exposes the data context as a typed
 * view model, which Unity fills through property injection.
 */
#region using

using System.Windows;
using System.Windows.Controls;

using LormeNix.Foundation.UI.Attributes;

#endregion

namespace LormeNix.Admin.UI.Configuration
{
    /// <summary>
    /// Interaction logic for NumberingSystemListView.xaml
    /// </summary>
    [FusionInjection("NumberingSchemes", 0)]
    public partial class NumberingSystemListView
    {
        #region Constructors

        public NumberingSystemListView()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        [Unity.Dependency]
        public NumberingSystemListViewModel ViewModel
        {
            // The cast throws InvalidCastException if DataContext holds another type; a null
            // context yields null.
            get { return (NumberingSystemListViewModel)this.DataContext; }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        #endregion
    }
}
