/*
 * Adapts column cap and base materials to the generic material-category framework. It reports the
 * category's single material type, which columns and properties are shown, and how materials can
 * be filtered, and it answers property lookups for a given material key. The Create methods wrap a
 * ColumnCapAndBaseHandle in nested row types. Each row type resolves the manufacturer name through
 * DataHandle and converts the connector group to display text once, in its constructor, while
 * Series is read live from the handle. Callers must pass MaterialHandle instances that really are
 * ColumnCapAndBaseHandle, because the filters and factories cast without checking and throw
 * InvalidCastException otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.UI;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess {

  /// <summary>
  /// Binds the typed category base to ColumnCapAndBase data and ColumnCapAndBaseHandle wrappers;
  /// CreateHandle is how the base obtains one wrapper per material provider.
  /// </summary>
  public sealed class ColumnCapAndBaseCategoryHandle : TypedMaterialCategoryHandle<ColumnCapAndBase, ColumnCapAndBaseHandle> {

    /// <summary>
    /// Yields exactly one type, so this category never claims materials of any other type.
    /// </summary>
    public override IEnumerable<MaterialType> MaterialTypes {
      get {
        yield return MaterialType.ColumnCapAndBase;
      }
    }

    /// <summary>
    /// Delegates to the base class's region check, so symbol column visibility follows the current
    /// RegionType.
    /// </summary>
    public override bool ShowSymbolColumn {
      get { return IsSymbolColumnEnabled(RegionType); }
    }

    /// <summary>
    /// Both conditions must hold: without the alias license, or when RegionType is zero, the alias
    /// column is hidden.
    /// </summary>
    public override bool ShowAliasColumn {
      get { return IsAliasLicensed() && RegionType != 0; }
    }

    public ColumnCapAndBaseCategoryHandle(ITypedMaterialCategoryProvider<ColumnCapAndBase> materialCategoryProvider)
      : base(materialCategoryProvider) {
    }

    public override ColumnCapAndBaseHandle CreateHandle(ITypedMaterialProvider<ColumnCapAndBase> materialProvider) {
      return new ColumnCapAndBaseHandle(materialProvider);
    }

    /// <summary>
    /// The propertyTypes argument is not consulted; the same three columns are returned in this
    /// fixed order every time.
    /// </summary>
    public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes) {
      yield return PredefinedPropertyType.ColumnCapAndBaseGroup;
      yield return PredefinedPropertyType.Manufacturer;
      yield return PredefinedPropertyType.Series;
    }

    /// <summary>
    /// Collects the distinct connector group, manufacturer id and series found in the given
    /// materials, then builds one filter per property, pairing the offered values with a predicate
    /// that tests a material against a chosen value. For example, three materials with series "A",
    /// "B", "A" offer only "A" and "B". With no materials, all three filters are still returned,
    /// each with no values.
    /// </summary>
    public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials) {
      var connectorGroups = new HashSet<ColumnCapAndBaseGroupType>();
      var manufacturers = new HashSet<Guid>();
      var series = new HashSet<string>();
      foreach (var m in materials) {
        // Any material of another handle type makes this cast throw, which aborts the whole filter
        // build.
        var sd = (ColumnCapAndBaseHandle)m;
        connectorGroups.Add(sd.ConnectorGroup);
        manufacturers.Add(sd.ManufacturerId);
        series.Add(sd.Series);
      }

      // Connector groups are sorted by their converted display text rather than by enum order, and
      // series strings are sorted by the default string comparer. Each predicate casts the chosen
      // value back to the type stored when its values were built, so the value lists and
      // predicates must stay in step.
      return new[]{new PropertyFilter(PredefinedPropertyType.ColumnCapAndBaseGroup,
                                      connectorGroups.Select(v => new FilterValue(PredefinedPropertyType.ColumnCapAndBaseGroup.Convert(v), v)).OrderBy(v => v.DisplayValue),
                                      (m, v) => ((ColumnCapAndBaseHandle)m).ConnectorGroup == (ColumnCapAndBaseGroupType)v),
                   new PropertyFilter(PredefinedPropertyType.Manufacturer,
                                      data.GetManufacturerFilterValues(manufacturers),
                                      (m, v) => ((ColumnCapAndBaseHandle)m).ManufacturerId == (Guid)v),
                   new PropertyFilter(PredefinedPropertyType.Series,
                                      series.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                                      (m, v) => ((ColumnCapAndBaseHandle)m).Series == (string)v),
      };
    }

    /// <summary>
    /// These materials are counted per piece rather than measured in a length or area unit.
    /// </summary>
    public override UnitBaseGroup GetUnitBaseGroup() {
      return UnitBaseGroup.Piece;
    }

    /// <summary>
    /// Finds the material by a linear scan of MaterialCollection, taking the first handle whose key
    /// matches. An unknown key, or any property other than the connector group, yields null.
    /// </summary>
    public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle) {
      var m = MaterialCollection.OfType<ColumnCapAndBaseHandle>().Where(h => h.Key.Equals(matKey)).FirstOrDefault();
      if (m != null) {
        if (propertyId == PredefinedPropertyType.ColumnCapAndBaseGroup.PropertyTypeID) return m.ConnectorGroup;
      }
      return null;
    }

    /// <summary>
    /// Maps four property ids to the handle's dimensions: width answers the ActualWidthTiny id and
    /// length answers the LengthTiny id. Any other id, or an unknown key, returns null, which lets
    /// callers treat the value as absent.
    /// </summary>
    public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle) {
      var m = MaterialCollection.OfType<ColumnCapAndBaseHandle>().Where(h => h.Key.Equals(matKey)).FirstOrDefault();
      if (m != null) {
        if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID) return m.Width;
        if (propertyId == PredefinedPropertyType.Height.PropertyTypeID) return m.Height;
        if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID) return m.Length;
        if (propertyId == PredefinedPropertyType.Weight.PropertyTypeID) return m.Weight;
      }
      return null;
    }

    /// <summary>
    /// The manufacturer is stored as an id, so its name is resolved through dataHandle on every
    /// call rather than read from the handle.
    /// </summary>
    public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle) {
      var m = MaterialCollection.OfType<ColumnCapAndBaseHandle>().Where(h => h.Key.Equals(matKey)).FirstOrDefault();
      if (m != null) {
        if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID) return dataHandle.GetManufacturerName(m.ManufacturerId);
        if (propertyId == PredefinedPropertyType.Series.PropertyTypeID) return m.Series;
      }
      return null;
    }

    /// <summary>
    /// Resolves the manufacturer name once here and hands it to the display row, which keeps it for
    /// its lifetime.
    /// </summary>
    public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName) {
      return new MaterialDisplayItem((ColumnCapAndBaseHandle)materialHandle, data.GetManufacturerName(((ColumnCapAndBaseHandle)materialHandle).ManufacturerId), useOriginalName);
    }

    public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color) {
      throw new NotImplementedException("TODO: Remove this method");
    }

    /// <summary>
    /// The inventory flag and the primary and secondary symbols are all looked up in the block data
    /// by the material's id.
    /// </summary>
    public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, MaterialBlockData materialBlockData) {
      return new InventoryItem((ColumnCapAndBaseHandle)materialHandle, data.GetManufacturerName(((ColumnCapAndBaseHandle)materialHandle).ManufacturerId), materialBlockData.InInventory(materialHandle.Id), materialBlockData.PrimarySymbol(materialHandle.Id), materialBlockData.SecondarySymbol(materialHandle.Id));
    }

    public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip) {
      return new CostItem((ColumnCapAndBaseHandle)materialHandle, data.GetManufacturerName(((ColumnCapAndBaseHandle)materialHandle).ManufacturerId), costInfo, tooltip);
    }

    public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip) {
      return new PartCodeItem((ColumnCapAndBaseHandle)materialHandle, data.GetManufacturerName(((ColumnCapAndBaseHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
    }

    public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat) {
      return new ApplicationItem((ColumnCapAndBaseHandle)materialHandle, data.GetManufacturerName(((ColumnCapAndBaseHandle)materialHandle).ManufacturerId), appCat);
    }

    public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory) {
      return new AggregateItem((ColumnCapAndBaseHandle)materialHandle, data.GetManufacturerName(((ColumnCapAndBaseHandle)materialHandle).ManufacturerId), aggregate, inInventory);
    }

    /// <summary>
    /// Display row that holds the connector group text and manufacturer name computed at
    /// construction, so later changes to the handle's connector group do not show until a new row
    /// is made. Series, by contrast, always reads the current handle value.
    /// </summary>
    public class MaterialDisplayItem : MaterialDisplayHandle {
      readonly ColumnCapAndBaseHandle _materialHandle;
      string _connectorGroup;
      readonly string _manufacturer;

      public override string ConnectorGroup { get { return _connectorGroup; } }
      public override string Manufacturer { get { return _manufacturer; } }
      public override string Series { get { return _materialHandle.Series; } }

      public MaterialDisplayItem(ColumnCapAndBaseHandle materialHandle, string manufacturer, bool useOriginalName)
        : base(materialHandle, useOriginalName) {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;

        _connectorGroup = PredefinedPropertyType.ColumnCapAndBaseGroup.Convert(_materialHandle.ConnectorGroup);
      }
    }

    /// <summary>
    /// Inventory row with the same cached connector group and manufacturer. Symbols and the
    /// inventory flag are passed to the base unchanged.
    /// </summary>
    private class InventoryItem : MaterialSymbolInventoryHandle {

      readonly ColumnCapAndBaseHandle _materialHandle;
      string _connectorGroup;
      readonly string _manufacturer;

      public override string ConnectorGroup { get { return _connectorGroup; } }
      public override string Manufacturer { get { return _manufacturer; } }
      public override string Series { get { return _materialHandle.Series; } }

      public InventoryItem(ColumnCapAndBaseHandle materialHandle, string manufacturer, bool inInventory, MaterialSymbolHandle primarySymbol, MaterialSymbolHandle secondarySymbol)
        : base(materialHandle, inInventory, primarySymbol, secondarySymbol) {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;

        _connectorGroup = PredefinedPropertyType.ColumnCapAndBaseGroup.Convert(_materialHandle.ConnectorGroup);
      }
    }

    /// <summary>
    /// Cost row; it can also be cloned into an aggregate row through MakeAggregate.
    /// </summary>
    private class CostItem : MaterialCostItem {
      readonly ColumnCapAndBaseHandle _materialHandle;
      readonly string _manufacturer;
      string _connectorGroup;

      public override string Manufacturer { get { return _manufacturer; } }
      public override string ConnectorGroup { get { return _connectorGroup; } }
      public override string Series { get { return _materialHandle.Series; } }

      public CostItem(ColumnCapAndBaseHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
        : base(materialHandle, costInfo, tooltip) {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;

        _connectorGroup = PredefinedPropertyType.ColumnCapAndBaseGroup.Convert(_materialHandle.ConnectorGroup);
      }

      /// <summary>
      /// Copies the parent's cached strings so the aggregate row shows the same manufacturer and
      /// group text without resolving them again. The base receives the aggregate together with the
      /// parent's material.
      /// </summary>
      CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
        : base(aggregateHandle, parentItem.Material, costInfo, tooltip) {
        _materialHandle = parentItem._materialHandle;
        _manufacturer = parentItem._manufacturer;
        _connectorGroup = parentItem._connectorGroup;
      }

      /// <summary>
      /// Refuses an aggregate that belongs to a different material, throwing
      /// ArgumentOutOfRangeException, so a cost row is never attached to the wrong product.
      /// </summary>
      public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip) {
        if (aggregateHandle.MaterialId != MaterialId) throw new ArgumentOutOfRangeException("Material id mismatch");
        return new CostItem(this, aggregateHandle, costInfo, tooltip);
      }
    }

    /// <summary>
    /// Part code row, built like the cost row, with the same aggregate cloning support.
    /// </summary>
    private class PartCodeItem : MaterialPartCodeItem {
      readonly ColumnCapAndBaseHandle _materialHandle;
      string _connectorGroup;
      readonly string _manufacturer;

      public override string ConnectorGroup { get { return _connectorGroup; } }
      public override string Manufacturer { get { return _manufacturer; } }
      public override string Series { get { return _materialHandle.Series; } }

      public PartCodeItem(ColumnCapAndBaseHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
        : base(materialHandle, partCodeValue, tooltip) {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;

        _connectorGroup = PredefinedPropertyType.ColumnCapAndBaseGroup.Convert(_materialHandle.ConnectorGroup);
      }

      /// <summary>
      /// Reuses the parent's cached values. Here the base receives only the aggregate, the part
      /// code and the tooltip.
      /// </summary>
      PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
        : base(aggregateHandle, partCodeValue, tooltip) {
        _materialHandle = parentItem._materialHandle;
        _manufacturer = parentItem._manufacturer;
        _connectorGroup = parentItem._connectorGroup;
      }

      /// <summary>
      /// Throws when the aggregate's material id differs from this row's, before any new row is
      /// built.
      /// </summary>
      public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip) {
        if (aggregateHandle.MaterialId != MaterialId) throw new ArgumentOutOfRangeException("Material id mismatch");
        return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
      }
    }

    /// <summary>
    /// Application row, tied to an application category node and using the same cached display
    /// strings.
    /// </summary>
    public class ApplicationItem : ApplicationHandle {
      readonly ColumnCapAndBaseHandle _materialHandle;
      string _connectorGroup;
      readonly string _manufacturer;

      public override string ConnectorGroup { get { return _connectorGroup; } }
      public override string Manufacturer { get { return _manufacturer; } }
      public override string Series { get { return _materialHandle.Series; } }

      public ApplicationItem(ColumnCapAndBaseHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
        : base(materialHandle, appCat) {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;

        _connectorGroup = PredefinedPropertyType.ColumnCapAndBaseGroup.Convert(_materialHandle.ConnectorGroup);
      }
    }

    /// <summary>
    /// Row describing this material inside an aggregate product. Whether it counts as in inventory
    /// is supplied by the caller, not read from block data.
    /// </summary>
    private class AggregateItem : AggregateItemHandle {
      readonly ColumnCapAndBaseHandle _materialHandle;
      string _connectorGroup;
      readonly string _manufacturer;

      public override string ConnectorGroup { get { return _connectorGroup; } }
      public override string Manufacturer { get { return _manufacturer; } }
      public override string Series { get { return _materialHandle.Series; } }

      public AggregateItem(ColumnCapAndBaseHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
        : base(materialHandle, aggregate, inInventory) {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;
        _connectorGroup = PredefinedPropertyType.ColumnCapAndBaseGroup.Convert(_materialHandle.ConnectorGroup);
      }
    }

  }

}
