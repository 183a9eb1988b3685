/*
 * Tree node that shows a BOM shopping cart by its name. InitializeEvents registers a
 * property-change listener on the cart through EventManager, and only Name changes are passed on
 * to bindings. Dispose removes that listener.
 */
using System.ComponentModel;
using LormeNix.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class BOMShoppingCartViewModel : ReportGroupContainerViewModel
    {
        private const string NameProperty = "Name";
        private readonly BOMShoppingCart _bomShoppingCart;

        public BOMShoppingCartViewModel(BOMShoppingCart bomShoppingCart, TreeViewModel parent) : base(bomShoppingCart, parent)
        {
            _bomShoppingCart = bomShoppingCart;
        }

        public string Name
        {
            get { return _bomShoppingCart.Name; }
        }

        protected override void InitializeEvents()
        {
            EventManager.AddPropertyChangedListener(_bomShoppingCart, OnBOMShoppingCartPropertyChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the listener added in InitializeEvents, ahead of base disposal.
                EventManager.RemoveListeners(_bomShoppingCart);
            }
            base.Dispose(disposing);
        }

        private void OnBOMShoppingCartPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other cart property are ignored here.
            if (e.PropertyName == NameProperty)
            {
                OnPropertyChanged(NameProperty);
            }
        }
    }
}
