/*
 * Adapts hanger assemblies to the generic material category grids. The category shows no extra
 * property columns or filters and answers only Manufacturer as a text property, so its enum and
 * real lookups always return null. The symbol and alias columns switch on region: in
 * BuildingDesigner and QuickDesigner the symbol column shows and the alias column is hidden, and
 * elsewhere the alias column depends on licensing. Each Create method casts the handle to
 * HangerAssemblyHandle and wraps it in a nested row class; only the inventory row adds data of its
 * own, a tooltip list built from the assembly's connector pieces and their fixings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Security;
using UnitConversion.Units;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// Also implements ILormeNixCompositeAssemblyCategory, which marks this category as one whose
  /// materials are assemblies.
  /// </summary>
  public sealed class HangerAssemblyCategoryHandle :
    TypedMaterialCategoryHandle<HangerAssembly, HangerAssemblyHandle>, 
    ILormeNixCompositeAssemblyCategory
  {
    public override IEnumerable<MaterialType> MaterialTypes
    {
      get { yield return MaterialType.HangerAssembly; }
    }

    public override bool ShowSymbolColumn
    {
      // True only in the two designer regions.
      get { return RegionType == RegionType.BuildingDesigner || RegionType == RegionType.QuickDesigner; } 
    }

    public override bool ShowAliasColumn
    {
      get
      {
        // The designer regions never show aliases, whatever the license; all other regions defer
        // to IsAliasLicensed.
        if (RegionType == RegionType.BuildingDesigner  ||
            RegionType == RegionType.QuickDesigner)
        {
          return false;
        }

        return IsAliasLicensed();
      }
    }

    public HangerAssemblyCategoryHandle(ITypedMaterialCategoryProvider<HangerAssembly> materialCategoryProvider)
      : base(materialCategoryProvider)
    {
    }

    public override HangerAssemblyHandle CreateHandle(ITypedMaterialProvider<HangerAssembly> materialProvider)
    {
      return new HangerAssemblyHandle(materialProvider);
    }

    public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
    {
      // Empty arrays here and in GetPropertyFilters mean callers get no category-specific columns
      // or filters.
      return new MaterialPropertyType[0];
    }

    public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
    {
      return new PropertyFilter[0];
    }

    public override UnitBaseGroup GetUnitBaseGroup()
    {
      return UnitBaseGroup.Piece;
    }

    public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      return null;
    }

    public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      return null;
    }

    public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      // Linear search by key on each call; with no match, or for any property other than
      // Manufacturer, the result is null.
      var handle = MaterialCollection.OfType<HangerAssemblyHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

      if (handle != null && propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
      {
        return dataHandle.GetManufacturerName(handle.ManufacturerId);
      }

      return null;
    }

    #region MaterialDisplayItem

    /// <summary>
    /// Keeps the typed handle; it adds no columns beyond the base display row.
    /// </summary>
    public class MaterialDisplayItem : MaterialDisplayHandle
    {
      private readonly HangerAssemblyHandle _materialHandle;

      public MaterialDisplayItem(HangerAssemblyHandle materialHandle, bool useOriginalName)
        : base(materialHandle, useOriginalName)
      {
        _materialHandle = materialHandle;
      }
    }

    #endregion

    public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
    {
      return new MaterialDisplayItem((HangerAssemblyHandle)materialHandle, useOriginalName);
    }

    public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
    {
      throw new NotImplementedException("TODO: Remove this method");
    }

    public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, MaterialBlockData materialBlockData)
    {
      // Casts to HangerAssemblyHandle, so a handle of another category throws
      // InvalidCastException; the inventory flag and both symbols are looked up by the same
      // material id.
      return new InventoryItem((HangerAssemblyHandle) materialHandle, materialBlockData.InInventory(materialHandle.Id), materialBlockData.PrimarySymbol((materialHandle.Id)), materialBlockData.SecondarySymbol((materialHandle.Id)));    
    }

    private class InventoryItem : MaterialSymbolInventoryHandle
    {
      private readonly HangerAssemblyHandle _materialHandle;
      /// <summary>
      /// Null until AssemblyToolTipItems is first read, then holds the built list.
      /// </summary>
      private IEnumerable<AssemblyToolTipMemberItem> _assemblyToolTipItems;
      
      public override IEnumerable<AssemblyToolTipMemberItem> AssemblyToolTipItems
      {
        get
        {
          // Built once and cached, so later changes to the handle's connector pieces are not
          // reflected in the tooltip.
          if (_assemblyToolTipItems == null)
          {
            var list = new List<AssemblyToolTipMemberItem>();
            foreach (var item in _materialHandle.ConnectorPieces)
            {
              // One entry per connector piece with its raw quantity, tagged with the first
              // fixing's ConnectionPartsId, or an empty string when the piece has no fixings.
              list.Add(new AssemblyToolTipMemberItem(item.MemberMaterialId, item.Quantity, item.Fixings.Any() ? item.Fixings.First().ConnectionPartsId : String.Empty));
              
              // The int cast drops any fraction and Math.Max raises anything below 1 to 1, so
              // fixings are counted at least once per piece even when the piece quantity is 0.
              var qty = Math.Max((int)item.Quantity, 1);
              foreach (var info in item.Fixings)
              {
                // Fixing counts are per piece: a piece of quantity 2 with fixings of count 4 and 1
                // adds fastener entries of 8 and 2.
                var fixingQty = info.Count * qty;

                list.Add(new AssemblyToolTipMemberItem(info.FastenerId, fixingQty, info.ConnectionPartsId));
              }
            }         
            _assemblyToolTipItems = list;          
          }

          return _assemblyToolTipItems;
        }
      }      
      
      public InventoryItem(HangerAssemblyHandle materialHandle, bool inInventory, MaterialSymbolHandle primarySymbol,
                           MaterialSymbolHandle secondarySymbol)
        : base(materialHandle, inInventory, primarySymbol, secondarySymbol)
      {
        _materialHandle = materialHandle;
      }
    }

    public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
    {
      return new CostItem((HangerAssemblyHandle)materialHandle, costInfo, tooltip);
    }

    #region CostItem

    /// <summary>
    /// Cost row that keeps the typed handle and can spawn aggregate rows for the same material.
    /// </summary>
    private class CostItem : MaterialCostItem
    {
      private readonly HangerAssemblyHandle _materialHandle;

      public CostItem(HangerAssemblyHandle materialHandle, ICostInfo costInfo, string tooltip)
        : base(materialHandle, costInfo, tooltip)
      {
        _materialHandle = materialHandle;
      }

      private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
        : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
      {
        _materialHandle = parentItem._materialHandle;
      }

      public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
      {
        // An aggregate for a different material id throws instead of producing a mismatched row.
        if (aggregateHandle.MaterialId != MaterialId)
        {
          throw new ArgumentOutOfRangeException("Material id mismatch");
        }
        return new CostItem(this, aggregateHandle, costInfo, tooltip);
      }
    }
    #endregion

    public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
    {
      return new PartCodeItem((HangerAssemblyHandle)materialHandle, partCodeValue, tooltip);
    }

    #region PartCodeItem

    /// <summary>
    /// Part code row with the same aggregate spawning as the cost row; the aggregate copy passes
    /// the aggregate handle to the base rather than the parent's material.
    /// </summary>
    private class PartCodeItem : MaterialPartCodeItem
    {
      private readonly HangerAssemblyHandle _materialHandle;

      public PartCodeItem(HangerAssemblyHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
        : base(materialHandle, partCodeValue, tooltip)
      {
        _materialHandle = materialHandle;
      }

      private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
        : base(aggregateHandle, partCodeValue, tooltip)
      {
        _materialHandle = parentItem._materialHandle;
      }

      public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
      {
        // Same material id guard as the cost row.
        if (aggregateHandle.MaterialId != MaterialId)
        {
          throw new ArgumentOutOfRangeException("Material id mismatch");
        }
        return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
      }
    }
    #endregion

    public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
    {
      return new ApplicationItem((HangerAssemblyHandle)materialHandle, appCat);
    }

    /// <summary>
    /// Application row that passes the handle and category node to the base and adds no columns.
    /// </summary>
    public class ApplicationItem : ApplicationHandle
    {
      private readonly HangerAssemblyHandle _materialHandle;

      public ApplicationItem(HangerAssemblyHandle materialHandle, ApplicationCategoryNode appCat)
        : base(materialHandle, appCat)
      {
        _materialHandle = materialHandle;
      }
    }

    public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
    {
      return new AggregateItem((HangerAssemblyHandle)materialHandle, aggregate, inInventory);
    }

    #region AggregateItem

    /// <summary>
    /// Aggregate row that passes the handle, aggregate and inventory flag to the base and adds no
    /// columns.
    /// </summary>
    private class AggregateItem : AggregateItemHandle
    {
      private readonly HangerAssemblyHandle _materialHandle;

      public AggregateItem(HangerAssemblyHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
        : base(materialHandle, aggregate, inInventory)
      {
        _materialHandle = materialHandle;
      }
    }
    #endregion
  }
}
