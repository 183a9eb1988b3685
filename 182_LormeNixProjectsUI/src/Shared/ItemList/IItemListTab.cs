/*
 * Declares an item-list tab view that exposes its view model and switches pricing, costing and
 * shipping-volume columns.
 */
namespace LormeNix.Projects.UI.Shared.ItemList
{
  using System;

  public interface IItemListTab
  {
    ItemListTabViewModel ViewModel { get; set; }

    void SetVisibilityOfPricingAndCostingColumns(Boolean isPricingChoosable, Boolean isCostingChoosable, Boolean isShippingVolumeChoosable);
  }
}
