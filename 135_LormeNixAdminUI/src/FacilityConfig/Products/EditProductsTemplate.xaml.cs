/*
 * Code-behind for a user control that loads its XAML and exposes its DataContext as a typed view
 * model.
 */
using DevExpress.Xpf.Core;
using LormeNix.Management.Common.UI.ViewModels;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.FacilityConfig.Products
{
    /// <summary>
    /// Interaction logic for EditProductsTemplate.xaml
    /// </summary>
    public partial class EditProductsTemplate : UserControl
    {
        public EditProductsTemplate()
        {
            InitializeComponent();
        }

        public EditProductsTemplateViewModel ViewModel
        {
            // The cast throws if DataContext holds another type, and yields null when DataContext
            // is null.
            get => (EditProductsTemplateViewModel)DataContext;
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
