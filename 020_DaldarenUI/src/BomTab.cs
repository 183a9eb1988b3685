/*
 * Pairs a tab group with the split container that hosts its shopping-cart and details grids. The
 * two grid properties read through the container, so they always return the controls the container
 * was built with and hold no references of their own.
 */
using Daldaren.ServiceInterfaces.BillOfMaterials;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.UI
{
  public class BomTab
  {
    private BOMTabGroups _tabGroup;
    private BomTabSplitContainer _bomTabSplitContainer;

    public BOMTabGroups TabGroup
    {
      get { return _tabGroup; }
    }

    public BomTabSplitContainer BomTabSplitContainer
    {
      get { return _bomTabSplitContainer; }
    }

    public BomShoppingCartGridControl BomShoppingCartGridControl
    {
      get { return _bomTabSplitContainer.ShoppingCartGridControl; }
    }

    public BomDetailsGridControl BomDetailsGridControl
    {
      get { return _bomTabSplitContainer.DetailsGridControl; }
    }

    public BomTab(BOMTabGroups tabGroup, BomTabSplitContainer bomTabSplitContainer)
    {
      _tabGroup = tabGroup;
      _bomTabSplitContainer = bomTabSplitContainer;
    }
  }
}
