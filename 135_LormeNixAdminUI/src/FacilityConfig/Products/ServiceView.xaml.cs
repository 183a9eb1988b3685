/*
 * A WPF tab whose view model is injected by Unity and kept as its DataContext, so the XAML
 * bindings resolve against it.
 */
using Unity;
using LormeNix.Foundation.UI.Attributes;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.FacilityConfig.Products
{
    /// <summary>
    /// Interaction logic for ServiceView.xaml
    /// </summary>
    [FusionInjection("FacilityServices", 0)]
    public partial class ServiceView : TabItem
    {
        public ServiceView()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Unity sets this after the constructor has run, so bindings stay empty until injection
        /// completes.
        /// </summary>
        [Dependency]
        public ServiceViewModel ViewModel
        {
            // Returns null before injection, and throws if the DataContext was set to some other
            // type.
            get { return (ServiceViewModel)this.DataContext; }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value ;
                }
                
            }
        }

    }
}
