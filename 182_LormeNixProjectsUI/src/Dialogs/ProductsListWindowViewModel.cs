/*
 * Builds the product list for a dialog: each product offered by the facility is wrapped as an
 * OrderTransactionProduct and marked selected either from the transaction's matching entry or from
 * the facility default. The list is then sorted by product value and exposed through a default
 * collection view, all once in the constructor.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Dialogs
{
  public class ProductsListWindowViewModel
  {
    #region fields
    private Facility _facility;
    private OrderTransaction _transaction;
    #endregion

    #region Properties
    public ICollectionView FacilityProductsView { get; private set; }
    public Collection<OrderTransactionProduct> Products { get; private set; }
    #endregion

    #region Constructor
    public ProductsListWindowViewModel(Facility facility, OrderTransaction transaction)
    {
      this._facility = facility;
      this._transaction = transaction;
      this.InitializeProductList();
    }

    #endregion

    #region Functions

    private void InitializeProductList()
    {
      this.Products = new Collection<OrderTransactionProduct>();
      foreach (var item in _facility.FacilityProducts)
      {
        var product = new OrderTransactionProduct(item.Product);
        var selectedProduct = this.IsSelected(product);
        // A product already in the transaction keeps its selection state; otherwise the facility's
        // IsDefault flag decides.
        product.IsSelected = selectedProduct == null ? item.IsDefault : selectedProduct.IsSelected;
        this.Products.Add(product);
      }
      var sorted = from x in this.Products orderby x.Product.Value select x;
      // The list is replaced here, so the view must be created afterwards to point at the sorted
      // collection.
      this.Products = new Collection<OrderTransactionProduct>(sorted.ToList());
      this.FacilityProductsView = CollectionViewSource.GetDefaultView(this.Products);
    }

    /// <summary>
    /// Returns the first transaction product whose Product equals the given one, or null when none
    /// match.
    /// </summary>
    private OrderTransactionProduct IsSelected(OrderTransactionProduct pi)
    {
      var items = this._transaction.TransactionProducts.Where(item => item.Product.Equals(pi.Product));
      if (items.Count() <= 0)
      { return null; }
      return items.ElementAt(0);
    }

    #endregion
  }
}
