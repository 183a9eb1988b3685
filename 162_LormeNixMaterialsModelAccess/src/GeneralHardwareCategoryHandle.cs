/*
 * Adapts general hardware materials to the generic material category grids: it declares the
 * category's material type, decides when the symbol and alias columns show, and lists the
 * properties shown and filtered. Each Create method casts the incoming MaterialHandle to
 * GeneralHardwareHandle, resolves the manufacturer name once through
 * DataHandle.GetManufacturerName, and wraps both in a private nested row class for one grid
 * (aggregate, application, cost, inventory, part code or project materials display). The row
 * classes cache the converted type text and manufacturer at construction but read Series, Weight
 * and Description from the handle each time. The property value getters look up a handle in
 * MaterialCollection by key and answer only for the property ids this category knows, returning
 * null otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Helpers;
using LormeNix.Materials.ModelProvider;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Security;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Model;
using UnitConversion.Units;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// Binds the generic category base to the GeneralHardware model and its GeneralHardwareHandle
  /// wrapper, so every material handle this category receives is expected to be a
  /// GeneralHardwareHandle.
  /// </summary>
  public sealed class GeneralHardwareCategoryHandle :
    TypedMaterialCategoryHandle<GeneralHardware, GeneralHardwareHandle>
  {
    public GeneralHardwareCategoryHandle(ITypedMaterialCategoryProvider<GeneralHardware> materialCategoryProvider)
      : base(materialCategoryProvider)
    {
    }

    /// <summary>
    /// Yields exactly one material type, so this category claims only general hardware materials.
    /// </summary>
    public override IEnumerable<MaterialType> MaterialTypes
    {
      get { yield return MaterialType.GeneralHardware; }
    }

    public override bool ShowSymbolColumn
    {
      // Left entirely to the base class check for the current region.
      get { return IsSymbolColumnEnabled(RegionType); }
    }

    public override bool ShowAliasColumn
    {
      // True only when aliases are licensed and the region is not Engineering, so the Engineering
      // region never shows the alias column whatever the license.
      get { return IsAliasLicensed() && RegionType != RegionType.Engineering; }
    }

    public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data,
                                                        AggregateProductHandle aggregate, bool inInventory)
    {
      // The cast throws InvalidCastException if a handle of another category is passed; the
      // manufacturer name is looked up here once and then stored in the row.
      return new AggregateItem((GeneralHardwareHandle) materialHandle,
                               data.GetManufacturerName(((GeneralHardwareHandle) materialHandle).ManufacturerId),
                               aggregate, inInventory);
    }

    public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data,
                                                        ApplicationCategoryNode appCat)
    {
      return new ApplicationItem((GeneralHardwareHandle) materialHandle,
                                 data.GetManufacturerName(((GeneralHardwareHandle) materialHandle).ManufacturerId),
                                 appCat);
    }

    public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data,
                                                ICostInfo costInfo, string tooltip)
    {
      return new CostItem((GeneralHardwareHandle) materialHandle,
                          data.GetManufacturerName(((GeneralHardwareHandle) materialHandle).ManufacturerId),
                          costInfo, tooltip);
    }

    public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data,
                                               MaterialBlockData materialBlockData)
    {
      // The three MaterialBlockData lookups use the same material id, so the inventory flag and
      // both symbols all describe this one material.
      return new InventoryItem((GeneralHardwareHandle) materialHandle,
                               data.GetManufacturerName(((GeneralHardwareHandle) materialHandle).ManufacturerId),
                               materialBlockData.InInventory((materialHandle.Id)),
                               materialBlockData.PrimarySymbol((materialHandle.Id)),
                               materialBlockData.SecondarySymbol((materialHandle.Id)));
    }

    public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data,
                                               bool inInventory, string color)
    {
      throw new NotImplementedException();
    }

    public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data,
                                                        PartCodeValueHandle partCodeValue, string tooltip)
    {
      // Same pattern as the other factories: cast, resolve the manufacturer once, and hand the
      // rest to the row class.
      return new PartCodeItem((GeneralHardwareHandle) materialHandle,
                              data.GetManufacturerName(((GeneralHardwareHandle) materialHandle).ManufacturerId),
                              partCodeValue, tooltip);
    }

    public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data,
                                                                bool useOriginalName)
    {
      return new MaterialDisplayItem((GeneralHardwareHandle) materialHandle,
                                     data.GetManufacturerName(((GeneralHardwareHandle) materialHandle).ManufacturerId),
                                     useOriginalName);
    }

    public override GeneralHardwareHandle CreateHandle(ITypedMaterialProvider<GeneralHardware> materialProvider)
    {
      // Called with the typed provider to build the per-material wrapper that the Create methods
      // later cast back to.
      return new GeneralHardwareHandle(materialProvider);
    }

    public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
    {
      // Fixed list of five properties; the PropertyTypeCollection argument is not consulted, so
      // the result is the same for every call.
      return new MaterialPropertyType[]
               {
                 PredefinedPropertyType.Description,
                 PredefinedPropertyType.GeneralHardwareType,
                 PredefinedPropertyType.Manufacturer,
                 PredefinedPropertyType.Series,
                 PredefinedPropertyType.Weight
               };
    }

    /// <summary>
    /// Builds one filter per displayed property, each holding the distinct values found in the
    /// given materials plus a predicate that tests a material against a chosen value.
    /// </summary>
    public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data,
                                                                   IEnumerable<MaterialHandle> materials)
    {
      // The hash sets remove duplicates, so each value appears once in a filter however many
      // materials share it.
      var typeVals = new HashSet<GeneralHardwareType>();
      var manufacturerIds = new HashSet<Guid>();
      var seriesNames = new HashSet<string>();
      var weights = new HashSet<float>();
      var descriptions = new HashSet<string>();

      // Every item is cast to GeneralHardwareHandle, so the sequence must contain only this
      // category's handles.
      foreach (var item in materials)
      {
        var handle = (GeneralHardwareHandle) item;

        typeVals.Add(handle.GeneralHardwareType);
        manufacturerIds.Add(handle.ManufacturerId);
        // A null Series or Description is kept as a single set entry, and OrderBy with the default
        // string comparer places it first.
        seriesNames.Add(handle.Series);
        weights.Add(handle.Weight);
        descriptions.Add(handle.Description);
      }

      // The Select and OrderBy calls are deferred, so values are converted and sorted when a
      // filter's values are enumerated, reading the sets filled above.
      return new[]
               {
                 new PropertyFilter(PredefinedPropertyType.GeneralHardwareType, typeVals.Select(v => new FilterValue(
                                                                                                      PredefinedPropertyType
                                                                                                        .GeneralHardwareType
                                                                                                        .Convert(v), v))
                                                                                         .OrderBy(v => v.DisplayValue),
                                    (m, v) => ((GeneralHardwareHandle) m).GeneralHardwareType == (GeneralHardwareType) v),
                 new PropertyFilter(PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues(manufacturerIds),
                                    (m, v) => ((GeneralHardwareHandle) m).ManufacturerId == (Guid) v),
                 new PropertyFilter(PredefinedPropertyType.Series,
                                    seriesNames.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                                    (m, v) => ((GeneralHardwareHandle) m).Series == (string) v),
                 new PropertyFilter(PredefinedPropertyType.Weight,
                                    weights.OrderBy(v => v)
                                           .Select(v =>
                                                   new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.Weight),
                                                                   v)), (m, v) => ((GeneralHardwareHandle) m).Weight == (float) v),

                 new PropertyFilter(PredefinedPropertyType.Description,
                                    descriptions.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                                    (m, v) => ((GeneralHardwareHandle) m).Description == (string) v)
               };
    }

    /// <summary>
    /// Only the general hardware type is exposed as an enum property; any other id, or a key with
    /// no matching handle, yields null.
    /// </summary>
    public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      // Linear search through MaterialCollection, repeated on every call, taking the first handle
      // whose key equals matKey.
      var handle = MaterialCollection.OfType<GeneralHardwareHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

      if (handle != null && propertyId == PredefinedPropertyType.GeneralHardwareType.PropertyTypeID)
      {
        return handle.GeneralHardwareType;
      }
      return null;
    }

    /// <summary>
    /// Weight is the only real-valued property answered here; it is returned as stored, without
    /// unit conversion.
    /// </summary>
    public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      var handle = MaterialCollection.OfType<GeneralHardwareHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

      if (handle != null && propertyId == PredefinedPropertyType.Weight.PropertyTypeID)
      {
        return handle.Weight;
      }
      return null;
    }

    /// <summary>
    /// Answers the three text properties; Manufacturer is resolved through the supplied DataHandle
    /// on each call, while Series and Description come straight from the handle.
    /// </summary>
    public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      var handle = MaterialCollection.OfType<GeneralHardwareHandle>().FirstOrDefault(m => m.Key.Equals(matKey));


      if (handle != null)
      {
        if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
        {
          return dataHandle.GetManufacturerName(handle.ManufacturerId);
        }
        if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
        {
          return handle.Series;
        }
        if (propertyId == PredefinedPropertyType.Description.PropertyTypeID)
        {
          return handle.Description;
        }
      }

      return null;
    }

    public override UnitBaseGroup GetUnitBaseGroup()
    {
      // Quantities in this category are counted in pieces.
      return UnitBaseGroup.Piece;
    }

    #region AggregateItem

    /// <summary>
    /// Aggregate grid row; the manufacturer and converted type text are fixed at construction,
    /// while Series and Weight are read from the handle on each access.
    /// </summary>
    private class AggregateItem : AggregateItemHandle
    {
      private readonly GeneralHardwareHandle _materialHandle;

      private readonly string _manufacturer;
      private readonly string _generalHardwareType;

      [DisplayName(DisplayStringIds.Manufacturer)]
      public override string Manufacturer
      {
        get { return _manufacturer; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.AggregateGrid, 2)]
      [DisplayName(DisplayStringIds.Type)]
      public override string GeneralHardwareType
      {
        get { return _generalHardwareType; }
      }


      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.AggregateGrid, 3)]
      [DisplayName(DisplayStringIds.Series)]
      public override string Series
      {
        get { return _materialHandle.Series; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.AggregateGrid, 4)]
      [DisplayName(DisplayStringIds.Weight)]
      public override RealCell Weight
      {
        // Conversion runs on each read, so the displayed cell follows the handle's current weight.
        get { return PredefinedPropertyType.Weight.Convert(_materialHandle.Weight); }
      }

      public AggregateItem(GeneralHardwareHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
        : base(materialHandle, aggregate, inInventory)
      {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;
        // The enum is converted to display text once and cached, unlike Series and Weight.
        _generalHardwareType = PredefinedPropertyType.GeneralHardwareType.Convert(_materialHandle.GeneralHardwareType);
      }
    }

    #endregion

    #region ApplicationItem

    /// <summary>
    /// Application grid row with the same columns as the aggregate row, tagged for the application
    /// grid.
    /// </summary>
    private class ApplicationItem : ApplicationHandle
    {
      private readonly GeneralHardwareHandle _materialHandle;

      private readonly string _manufacturer;
      private readonly string _generalHardwareType;

      [DisplayName(DisplayStringIds.Manufacturer)]
      public override string Manufacturer
      {
        get { return _manufacturer; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.ApplicationGrid, 2)]
      [DisplayName(DisplayStringIds.Type)]
      public override string GeneralHardwareType
      {
        get { return _generalHardwareType; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.ApplicationGrid, 3)]
      [DisplayName(DisplayStringIds.Series)]
      public override string Series
      {
        get { return _materialHandle.Series; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.ApplicationGrid, 4)]
      [DisplayName(DisplayStringIds.Weight)]
      public override RealCell Weight
      {
        get { return PredefinedPropertyType.Weight.Convert(_materialHandle.Weight); }
      }

      public ApplicationItem(GeneralHardwareHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
        : base(materialHandle, appCat)
      {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;
        // Caches the type text once, as in the other row classes.
        _generalHardwareType = PredefinedPropertyType.GeneralHardwareType.Convert(_materialHandle.GeneralHardwareType);
      }
    }

    #endregion

    #region CostItem

    /// <summary>
    /// Cost grid row; besides the shared columns it adds Description, and it can spawn aggregate
    /// rows for the same material.
    /// </summary>
    private class CostItem : MaterialCostItem
    {
      private readonly GeneralHardwareHandle _materialHandle;

      private readonly string _manufacturer;
      private readonly string _generalHardwareType;

      [DisplayName(DisplayStringIds.Manufacturer)]
      public override string Manufacturer
      {
        get { return _manufacturer; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.CommercialGrid, 2)]
      [DisplayName(DisplayStringIds.Type)]
      public override string GeneralHardwareType
      {
        get { return _generalHardwareType; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.CommercialGrid, 3)]
      [DisplayName(DisplayStringIds.Series)]
      public override string Series
      {
        get { return _materialHandle.Series; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.CommercialGrid, 4)]
      [DisplayName(DisplayStringIds.Weight)]
      public override RealCell Weight
      {
        get { return PredefinedPropertyType.Weight.Convert(_materialHandle.Weight); }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.CommercialGrid, 5)]
      [DisplayName(DisplayStringIds.Description)]
      public override string Description
      {
        get { return _materialHandle.Description; }
      }

      public CostItem(GeneralHardwareHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
        : base(materialHandle, costInfo, tooltip)
      {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;
        _generalHardwareType = PredefinedPropertyType.GeneralHardwareType.Convert(_materialHandle.GeneralHardwareType);
      }

      /// <summary>
      /// Used only by MakeAggregate: the new row takes the parent's material and cached strings, so
      /// the manufacturer is not resolved again for the aggregate.
      /// </summary>
      private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
        : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
      {
        _materialHandle = parentItem._materialHandle;

        _manufacturer = parentItem._manufacturer;
        _generalHardwareType = parentItem.GeneralHardwareType;
      }

      public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
      {
        // Guards that the aggregate belongs to the same material as this row; a different id
        // throws instead of producing a mismatched row.
        if (aggregateHandle.MaterialId != MaterialId)
        {
          throw new ArgumentOutOfRangeException("Material id mismatch");
        }
        return new CostItem(this, aggregateHandle, costInfo, tooltip);
      }
    }

    #endregion

    #region InventoryItem

    /// <summary>
    /// Inventory grid row; the inventory flag and both symbols are passed to the base, and this
    /// class adds only the general hardware columns.
    /// </summary>
    private class InventoryItem : MaterialSymbolInventoryHandle
    {
      private readonly GeneralHardwareHandle _materialHandle;

      private readonly string _manufacturer;
      private readonly string _generalHardwareType;

      [DisplayName(DisplayStringIds.Manufacturer)]
      public override string Manufacturer
      {
        get { return _manufacturer; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.InventoryGrid, 2)]
      [DisplayName(DisplayStringIds.Type)]
      public override string GeneralHardwareType
      {
        get { return _generalHardwareType; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.InventoryGrid, 3)]
      [DisplayName(DisplayStringIds.Series)]
      public override string Series
      {
        get { return _materialHandle.Series; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.InventoryGrid, 4)]
      [DisplayName(DisplayStringIds.Weight)]
      public override RealCell Weight
      {
        get { return PredefinedPropertyType.Weight.Convert(_materialHandle.Weight); }
      }

      public InventoryItem(GeneralHardwareHandle materialHandle, string manufacturer, bool inInventory,
                                  MaterialSymbolHandle primarySymbol, MaterialSymbolHandle secondarySymbol)
        : base(materialHandle, inInventory, primarySymbol, secondarySymbol)
      {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;
        // Caches the type text once; Series and Weight stay live reads.
        _generalHardwareType = PredefinedPropertyType.GeneralHardwareType.Convert(_materialHandle.GeneralHardwareType);
      }
    }

    #endregion

    #region PartCodeItem

    /// <summary>
    /// Part code grid row with the same five columns as the cost row and the same aggregate
    /// spawning.
    /// </summary>
    private class PartCodeItem : MaterialPartCodeItem
    {
      private readonly GeneralHardwareHandle _materialHandle;

      private readonly string _manufacturer;
      private readonly string _generalHardwareType;

      [DisplayName(DisplayStringIds.Manufacturer)]
      public override string Manufacturer
      {
        get { return _manufacturer; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.PartCodeGrid, 2)]
      [DisplayName(DisplayStringIds.Type)]
      public override string GeneralHardwareType
      {
        get { return _generalHardwareType; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.PartCodeGrid, 3)]
      [DisplayName(DisplayStringIds.Series)]
      public override string Series
      {
        get { return _materialHandle.Series; }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.PartCodeGrid, 4)]
      [DisplayName(DisplayStringIds.Weight)]
      public override RealCell Weight
      {
        get { return PredefinedPropertyType.Weight.Convert(_materialHandle.Weight); }
      }

      [VisibilityTest(PropertyVisibilityCategory.GeneralHardwareCategory, V_GeneralHardwareCategory.PartCodeGrid, 5)]
      [DisplayName(DisplayStringIds.Description)]
      public override string Description
      {
        get { return _materialHandle.Description; }
      }

      public PartCodeItem(GeneralHardwareHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue,
                          string tooltip)
        : base(materialHandle, partCodeValue, tooltip)
      {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;
        _generalHardwareType = PredefinedPropertyType.GeneralHardwareType.Convert(_materialHandle.GeneralHardwareType);
      }

      /// <summary>
      /// Copies the parent's handle and cached strings; the base receives the aggregate handle
      /// rather than the parent's material.
      /// </summary>
      private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue,
                          string tooltip)
        : base(aggregateHandle, partCodeValue, tooltip)
      {
        _materialHandle = parentItem._materialHandle;

        _manufacturer = parentItem._manufacturer;
        _generalHardwareType = parentItem._generalHardwareType;
      }

      public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
      {
        // Same material id guard as the cost row: an aggregate for another material throws.
        if (aggregateHandle.MaterialId != MaterialId)
        {
          throw new ArgumentOutOfRangeException("Material id mismatch");
        }
        return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
      }
    }

    #endregion

    #region MaterialDisplayItem

    /// <summary>
    /// Project materials row, shown in the all-materials view; unlike the other rows, Manufacturer
    /// also carries a visibility attribute here.
    /// </summary>
    private class MaterialDisplayItem : MaterialDisplayHandle
    {
      private readonly GeneralHardwareHandle _materialHandle;

      private readonly string _manufacturer;
      private string _generalHardwareType;

      [VisibilityTest(PropertyVisibilityCategory.ProjectMaterials,
        V_ProjectMaterials.Materials_AllMaterials,
        8)]
      [DisplayName(DisplayStringIds.Manufacturer)]
      public override string Manufacturer
      {
        get { return _manufacturer; }
      }

      [VisibilityTest(PropertyVisibilityCategory.ProjectMaterials,
        V_ProjectMaterials.Materials_AllMaterials, 2)]
      [DisplayName(DisplayStringIds.Type)]
      public override string GeneralHardwareType
      {
        get { return _generalHardwareType; }
      }

      [VisibilityTest(PropertyVisibilityCategory.ProjectMaterials, V_ProjectMaterials.Materials_AllMaterials, 3)]
      [DisplayName(DisplayStringIds.Series)]
      public override string Series
      {
        get { return _materialHandle.Series; }
      }

      [VisibilityTest(PropertyVisibilityCategory.ProjectMaterials, V_ProjectMaterials.Materials_AllMaterials, 4)]
      [DisplayName(DisplayStringIds.Weight)]
      public override RealCell Weight
      {
        get { return PredefinedPropertyType.Weight.Convert(_materialHandle.Weight); }
      }

      public MaterialDisplayItem(GeneralHardwareHandle materialHandle, string manufacturer, bool useOriginalName)
        : base(materialHandle, useOriginalName)
      {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;
        // Converted once at construction, like the other rows.
        _generalHardwareType = PredefinedPropertyType.GeneralHardwareType.Convert(_materialHandle.GeneralHardwareType);
      }
    }

    #endregion
  }
}
