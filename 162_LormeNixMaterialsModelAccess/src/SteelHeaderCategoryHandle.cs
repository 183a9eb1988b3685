/*
 * Adapts steel header materials to the generic material category interface. The typed provider
 * passed to the constructor goes to the base class, and CreateHandle wraps each material provider
 * in a SteelHeaderHandle. The display factory methods cast the incoming MaterialHandle back to
 * SteelHeaderHandle, so they only accept handles produced that way. They build private row objects
 * for display, inventory, aggregate, application, cost and part-code views, each holding the
 * manufacturer name resolved through DataHandle at creation. GetPropertyFilters builds filters
 * from the distinct values of a material set, and the Get*PropertyValue methods look properties up
 * by key in MaterialCollection.
 */
namespace LormeNix.Materials.ModelAccess
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using LormeNix.Materials.Common;
  using LormeNix.Materials.Model;
  using LormeNix.Foundation.Units;

  /// <summary>
  /// Sealed specialization of the typed category handle: SteelHeader is the model type and
  /// SteelHeaderHandle is the per-material handle type that every factory and lookup below relies
  /// on.
  /// </summary>
  public sealed class SteelHeaderCategoryHandle : TypedMaterialCategoryHandle<SteelHeader, SteelHeaderHandle>
  {
    public SteelHeaderCategoryHandle(ITypedMaterialCategoryProvider<SteelHeader> materialCategoryProvider)
        : base(materialCategoryProvider)
    {
    }

    /// <summary>
    /// An iterator, so the single SteelHeader type is produced lazily each time the sequence is
    /// enumerated rather than stored.
    /// </summary>
    public override IEnumerable<MaterialType> MaterialTypes
    {
      get { yield return MaterialType.SteelHeader; }
    }

    /// <summary>
    /// Always false, so views built from this category never offer an alias column for steel
    /// headers.
    /// </summary>
    public override bool ShowAliasColumn
    {
      get
      {
        return false;
      }
    }

    #region Query methods

    public override SteelHeaderHandle CreateHandle(ITypedMaterialProvider<SteelHeader> materialProvider)
    {
      return new SteelHeaderHandle(materialProvider);
    }

    #endregion

    #region Display methods

    /// <summary>
    /// The cast throws InvalidCastException for any handle not created by CreateHandle; the
    /// manufacturer name is looked up once here and stored in the row, so later name changes in
    /// DataHandle do not reach an existing row.
    /// </summary>
    public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
    {
      var headerHandle = (SteelHeaderHandle)materialHandle;
      return new MaterialDisplayItem(headerHandle, data.GetManufacturerName(headerHandle.ManufacturerId), useOriginalName);
    }

    /// <summary>
    /// Same pattern as CreateMaterialDisplay: cast, resolve the manufacturer name once, and pass
    /// the inventory flag through to the row's base class.
    /// </summary>
    public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
    {
      var headerHandle = (SteelHeaderHandle)materialHandle;
      return new InventoryItem(headerHandle, data.GetManufacturerName(headerHandle.ManufacturerId), inInventory);
    }

    /// <summary>
    /// Describes the material as a length dimension built from the handle's Length and Weight; no
    /// manufacturer lookup is needed for this result.
    /// </summary>
    public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
    {
      var headerHandle = (SteelHeaderHandle)materialHandle;
      return MaterialDimension.CreateLength(materialHandle, headerHandle.Length, headerHandle.Weight);
    }

    /// <summary>
    /// The aggregate product is handed to the row's base class together with the steel header
    /// handle and the inventory flag.
    /// </summary>
    public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
    {
      var headerHandle = (SteelHeaderHandle)materialHandle;
      return new AggregateItem(headerHandle, data.GetManufacturerName(headerHandle.ManufacturerId), aggregate, inInventory);
    }

    public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
    {
      var headerHandle = (SteelHeaderHandle)materialHandle;
      return new ApplicationItem(headerHandle, data.GetManufacturerName(headerHandle.ManufacturerId), appCat);
    }

    /// <summary>
    /// The cost info and tooltip go to the cost row's base class; rows for aggregates are later
    /// derived from this one through CostItem.MakeAggregate.
    /// </summary>
    public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
    {
      var headerHandle = (SteelHeaderHandle)materialHandle;
      return new CostItem(headerHandle, data.GetManufacturerName(headerHandle.ManufacturerId), costInfo, tooltip);
    }

    /// <summary>
    /// Builds the part-code row for a single material; part-code rows for aggregates come from
    /// PartCodeItem.MakeAggregate, not from this method.
    /// </summary>
    public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
    {
      var headerHandle = (SteelHeaderHandle)materialHandle;
      return new PartCodeItem(headerHandle, data.GetManufacturerName(headerHandle.ManufacturerId), partCodeValue, tooltip);
    }

    /// <summary>
    /// Steel headers are grouped under the length-piece unit base, matching the length dimension
    /// produced by CreateDimension.
    /// </summary>
    public override UnitBaseGroup GetUnitBaseGroup()
    {
      return UnitBaseGroup.LengthPiece;
    }

    #endregion

    #region New property filter methods
    /// <summary>
    /// Yields the eight property types that rows of this category show, in this fixed order:
    /// manufacturer, series, width, depth, weight, length, size, grade.
    /// </summary>
    public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
    {
      yield return PredefinedPropertyType.Manufacturer;
      yield return PredefinedPropertyType.Series;
      yield return PredefinedPropertyType.ActualWidthTiny;
      yield return PredefinedPropertyType.ActualDepthTiny;
      yield return PredefinedPropertyType.Weight;
      yield return PredefinedPropertyType.LengthSmall;
      yield return PredefinedPropertyType.Size;
      yield return PredefinedPropertyType.Grade;
    }

    /// <summary>
    /// Collects the distinct values of each property across the given materials and turns each set
    /// into a sorted filter. For example, three headers with widths 3.5, 5.5 and 3.5 give the width
    /// set {3.5, 5.5}, so the width filter offers two values in ascending order, each labelled
    /// through RealConverter but matched on the raw float.
    /// </summary>
    public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
    {
      // Each property gets its own HashSet so duplicates across materials collapse to one filter
      // value.
      var manufacturerIds = new HashSet<Guid>();
      var sizes = new HashSet<string>();
      var series = new HashSet<string>();
      var grades = new HashSet<string>();
      var widths = new HashSet<float>();
      var depths = new HashSet<float>();
      var weights = new HashSet<float>();
      var lengths = new HashSet<float>();

      // The explicit element type makes foreach cast every item, so a non-SteelHeaderHandle in the
      // sequence throws InvalidCastException partway through; an empty sequence leaves all sets
      // empty and the size, series, grade, width, depth, weight and length filters with no values.
      foreach (SteelHeaderHandle materialHandle in materials)
      {
        manufacturerIds.Add(materialHandle.ManufacturerId);
        sizes.Add(materialHandle.Size);
        series.Add(materialHandle.Series);
        grades.Add(materialHandle.Grade);
        widths.Add(materialHandle.Width);
        depths.Add(materialHandle.Depth);
        weights.Add(materialHandle.Weight);
        lengths.Add(materialHandle.Length);
      }

      // The array fixes the filter order as manufacturer, size, series, grade, width, depth,
      // weight, length, which differs from the display order in GetDisplayPropertyTypes. The
      // OrderBy/Select value lists are deferred queries over the sets, which are not touched after
      // the loop. Each predicate casts the candidate material and compares with exact equality;
      // for the float properties this matches because both sides come from the same handle fields.
      var filters = new[]
                      {
                        new PropertyFilter(PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues(manufacturerIds), (m, v) => ((SteelHeaderHandle)m).ManufacturerId == (Guid)v),
                        new PropertyFilter(PredefinedPropertyType.Size, sizes.OrderBy(v => v).Select(v => new FilterValue(v, v)), (m, v) => ((SteelHeaderHandle)m).Size == (string)v),
                        new PropertyFilter(PredefinedPropertyType.Series, series.OrderBy(v => v).Select(v => new FilterValue(v, v)), (m, v) => ((SteelHeaderHandle)m).Series == (string)v),
                        new PropertyFilter(PredefinedPropertyType.Grade, grades.OrderBy(v => v).Select(v => new FilterValue(v, v)), (m, v) => ((SteelHeaderHandle)m).Grade == (string)v),
                        new PropertyFilter(PredefinedPropertyType.ActualWidthTiny, widths.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualWidthTiny), v)), (m, v) => ((SteelHeaderHandle)m).Width == (float)v),
                        new PropertyFilter(PredefinedPropertyType.ActualDepthTiny, depths.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualDepthTiny), v)), (m, v) => ((SteelHeaderHandle)m).Depth == (float)v),
                        new PropertyFilter(PredefinedPropertyType.Weight, weights.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.Weight), v)), (m, v) => ((SteelHeaderHandle)m).Weight == (float)v),
                        new PropertyFilter(PredefinedPropertyType.LengthSmall, lengths.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.LengthSmall), v)), (m, v) => ((SteelHeaderHandle)m).Length == (float)v),
                      };

      // The array is returned as the IEnumerable, so callers receive all eight filters at once.
      return filters;
    }

    /// <summary>
    /// Steel headers have no enum-valued properties, so this returns null for every property id and
    /// key.
    /// </summary>
    public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle) 
    {
      return null;
    }

    /// <summary>
    /// Scans MaterialCollection for the first SteelHeaderHandle whose Key equals matKey, so each
    /// call is linear in the collection size. Only depth, width, weight and length are answered;
    /// any other id, such as Size, or a key with no match, returns null.
    /// </summary>
    public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      var headerHandle = this.MaterialCollection.OfType<SteelHeaderHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
      if (headerHandle != null)
      {
        // The raw handle values are returned, not the unit-converted cells that the display rows
        // build.
        if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
        {
          return headerHandle.Depth;
        }
        else if(propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
        {
          return headerHandle.Width;
        }
        else if (propertyId == PredefinedPropertyType.Weight.PropertyTypeID)
        {
          return headerHandle.Weight;
        }
        else if (propertyId == PredefinedPropertyType.LengthSmall.PropertyTypeID)
        {
          return headerHandle.Length;
        }
      }
      return null;
    }

    /// <summary>
    /// Uses the same linear key lookup as GetRealPropertyValue and answers size, grade,
    /// manufacturer and series. Any other id, or an unknown key, gives null.
    /// </summary>
    public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      var headerHandle = this.MaterialCollection.OfType<SteelHeaderHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
      if (headerHandle != null)
      {
        if (propertyId == PredefinedPropertyType.Size.PropertyTypeID)
        {
          return headerHandle.Size;
        }
        if (propertyId == PredefinedPropertyType.Grade.PropertyTypeID)
        {
          return headerHandle.Grade;
        }
        if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
        {
          // Unlike the display rows, which store the name at construction, the manufacturer name
          // is resolved through the given DataHandle on every call.
          return dataHandle.GetManufacturerName(headerHandle.ManufacturerId);
        }
        if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
        {
          return headerHandle.Series;
        }
      }
      return null;
    }
    #endregion

    #region Display items
    /// <summary>
    /// Row for the general material display. Converted cells are computed once in the constructor
    /// and returned by the properties unchanged, while Series is read from the handle each time.
    /// </summary>
    private class MaterialDisplayItem : MaterialDisplayHandle
    {
      private readonly SteelHeaderHandle _materialHandle;
      private readonly string _manufacturer;
      private readonly RealCell _width;
      private readonly RealCell _depth;
      private readonly RealCell _weight;
      private readonly RealCell _length;
      private readonly SizeCell _size;
      private readonly GradeCell _grade;

      public override string Manufacturer { get { return _manufacturer; } }
      public override string Series { get { return _materialHandle.Series; } }
      public override RealCell Width { get { return _width; } }
      public override RealCell Depth { get { return _depth; } }
      public override RealCell Weight { get { return _weight; } }
      public override RealCell Length { get { return _length; } }
      public override SizeCell Size { get { return _size; } }
      public override GradeCell Grade { get { return _grade; } }

      public MaterialDisplayItem(SteelHeaderHandle materialHandle, string manufacturer, bool useOriginalName)
          : base(materialHandle, useOriginalName)
      {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;
        // Each real value is turned into a RealCell through the Convert of its matching predefined
        // property type, the same types GetDisplayPropertyTypes yields.
        _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
        _depth = PredefinedPropertyType.ActualDepthTiny.Convert(_materialHandle.Depth);
        _weight = PredefinedPropertyType.Weight.Convert(_materialHandle.Weight);
        _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
        // SizeCell receives the raw width and depth from the handle plus the size text, not the
        // converted width and depth cells above.
        _size = new SizeCell(_materialHandle.Width, _materialHandle.Depth, _materialHandle.Size);
        _grade = new GradeCell(_materialHandle.Grade);
      }
    }

    /// <summary>
    /// Inventory row: same cached cells as the display row, with the inventory flag passed to the
    /// base class instead of the original-name flag.
    /// </summary>
    private class InventoryItem : InventoryHandle
    {
      private readonly SteelHeaderHandle _materialHandle;
      private readonly string _manufacturer;
      private readonly RealCell _width;
      private readonly RealCell _depth;
      private readonly RealCell _weight;
      private readonly RealCell _length;
      private readonly SizeCell _size;
      private readonly GradeCell _grade;

      public override string Manufacturer { get { return _manufacturer; } }
      public override string Series { get { return _materialHandle.Series; } }
      public override RealCell Width { get { return _width; } }
      public override RealCell Depth { get { return _depth; } }
      public override RealCell Weight { get { return _weight; } }
      public override RealCell Length { get { return _length; } }
      public override SizeCell Size { get { return _size; } }
      public override GradeCell Grade { get { return _grade; } }

      public InventoryItem(SteelHeaderHandle materialHandle, string manufacturer, bool inInventory)
          : base(materialHandle, inInventory)
      {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;
        _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
        _depth = PredefinedPropertyType.ActualDepthTiny.Convert(_materialHandle.Depth);
        _weight = PredefinedPropertyType.Weight.Convert(_materialHandle.Weight);
        _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
        _size = new SizeCell(_materialHandle.Width, _materialHandle.Depth, _materialHandle.Size);
        _grade = new GradeCell(_materialHandle.Grade);
      }
    }

    /// <summary>
    /// Part-code row. The public constructor serves a single material, and the private one derives
    /// a row for an aggregate from an existing row.
    /// </summary>
    private class PartCodeItem : MaterialPartCodeItem
    {
      private readonly SteelHeaderHandle _materialHandle;
      private readonly string _manufacturer;
      private readonly RealCell _width;
      private readonly RealCell _depth;
      private readonly RealCell _weight;
      private readonly RealCell _length;
      private readonly SizeCell _size;
      private readonly GradeCell _grade;

      public override string Manufacturer { get { return _manufacturer; } }
      public override string Series { get { return _materialHandle.Series; } }
      public override RealCell Width { get { return _width; } }
      public override RealCell Depth { get { return _depth; } }
      public override RealCell Weight { get { return _weight; } }
      public override RealCell Length { get { return _length; } }
      public override SizeCell Size { get { return _size; } }
      public override GradeCell Grade { get { return _grade; } }

      public PartCodeItem(SteelHeaderHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
          : base(materialHandle, partCodeValue, tooltip)
      {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;
        _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
        _depth = PredefinedPropertyType.ActualDepthTiny.Convert(_materialHandle.Depth);
        _weight = PredefinedPropertyType.Weight.Convert(_materialHandle.Weight);
        _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
        _size = new SizeCell(_materialHandle.Width, _materialHandle.Depth, _materialHandle.Size);
        _grade = new GradeCell(_materialHandle.Grade);
      }

      /// <summary>
      /// Takes the steel header handle and the stored manufacturer name from the parent row and
      /// recomputes the cells from that handle. The base class receives the aggregate handle, so
      /// the new row stands for the aggregate while showing the parent material's properties.
      /// </summary>
      private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip) 
          : base(aggregateHandle, partCodeValue, tooltip)
      {
        _materialHandle = parentItem._materialHandle;
        _manufacturer = parentItem.Manufacturer;
        _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
        _depth = PredefinedPropertyType.ActualDepthTiny.Convert(_materialHandle.Depth);
        _weight = PredefinedPropertyType.Weight.Convert(_materialHandle.Weight);
        _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
        _size = new SizeCell(_materialHandle.Width, _materialHandle.Depth, _materialHandle.Size);
        _grade = new GradeCell(_materialHandle.Grade);
      }

      /// <summary>
      /// Refuses, with ArgumentOutOfRangeException, an aggregate whose MaterialId differs from this
      /// row's, so a derived row can only show properties of the material it came from.
      /// </summary>
      public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
      {
        if (aggregateHandle.MaterialId != this.MaterialId)
        {
          throw new ArgumentOutOfRangeException("Material id mismatch");
        }

        return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
      }
    }

    /// <summary>
    /// Cost row. It follows the same caching pattern as the others and can derive aggregate rows
    /// from itself through MakeAggregate.
    /// </summary>
    private class CostItem : MaterialCostItem
    {
      private readonly SteelHeaderHandle _materialHandle;
      private readonly string _manufacturer;
      private readonly RealCell _width;
      private readonly RealCell _depth;
      private readonly RealCell _weight;
      private readonly RealCell _length;
      private readonly SizeCell _size;
      private readonly GradeCell _grade;

      public override string Manufacturer { get { return _manufacturer; } }
      public override string Series { get { return _materialHandle.Series; } }
      public override RealCell Width { get { return _width; } }
      public override RealCell Depth { get { return _depth; } }
      public override RealCell Weight { get { return _weight; } }
      public override RealCell Length { get { return _length; } }
      public override SizeCell Size { get { return _size; } }
      public override GradeCell Grade { get { return _grade; } }

      public CostItem(SteelHeaderHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
          : base(materialHandle, costInfo, tooltip)
      {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;
        _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
        _depth = PredefinedPropertyType.ActualDepthTiny.Convert(_materialHandle.Depth);
        _weight = PredefinedPropertyType.Weight.Convert(_materialHandle.Weight);
        _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
        _size = new SizeCell(_materialHandle.Width, _materialHandle.Depth, _materialHandle.Size);
        _grade = new GradeCell(_materialHandle.Grade);
      }

      /// <summary>
      /// Unlike the part-code variant, the base class gets both the aggregate handle and the parent
      /// row's Material, together with the new cost info and tooltip.
      /// </summary>
      private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
          : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
      {
        _materialHandle = parentItem._materialHandle;
        _manufacturer = parentItem.Manufacturer;
        _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
        _depth = PredefinedPropertyType.ActualDepthTiny.Convert(_materialHandle.Depth);
        _weight = PredefinedPropertyType.Weight.Convert(_materialHandle.Weight);
        _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
        _size = new SizeCell(_materialHandle.Width, _materialHandle.Depth, _materialHandle.Size);
        _grade = new GradeCell(_materialHandle.Grade);
      }

      /// <summary>
      /// Same MaterialId guard as PartCodeItem.MakeAggregate; on a match the new row copies this
      /// row's handle and manufacturer name.
      /// </summary>
      public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
      {
        if (aggregateHandle.MaterialId != this.MaterialId)
        {
          throw new ArgumentOutOfRangeException("Material id mismatch");
        }

        return new CostItem(this, aggregateHandle, costInfo, tooltip);
      }
    }

    /// <summary>
    /// Aggregate row built directly from a material handle and an aggregate product; the cells come
    /// from the steel header handle, not from the aggregate.
    /// </summary>
    private class AggregateItem : AggregateItemHandle
    {
      private readonly SteelHeaderHandle _materialHandle;
      private readonly string _manufacturer;
      private readonly RealCell _width;
      private readonly RealCell _depth;
      private readonly RealCell _weight;
      private readonly RealCell _length;
      private readonly SizeCell _size;
      private readonly GradeCell _grade;

      public override string Manufacturer { get { return _manufacturer; } }
      public override string Series { get { return _materialHandle.Series; } }
      public override RealCell Width { get { return _width; } }
      public override RealCell Depth { get { return _depth; } }
      public override RealCell Weight { get { return _weight; } }
      public override RealCell Length { get { return _length; } }
      public override SizeCell Size { get { return _size; } }
      public override GradeCell Grade { get { return _grade; } }

      public AggregateItem(SteelHeaderHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
          : base(materialHandle, aggregate, inInventory)
      {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;
        _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
        _depth = PredefinedPropertyType.ActualDepthTiny.Convert(_materialHandle.Depth);
        _weight = PredefinedPropertyType.Weight.Convert(_materialHandle.Weight);
        _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
        _size = new SizeCell(_materialHandle.Width, _materialHandle.Depth, _materialHandle.Size);
        _grade = new GradeCell(_materialHandle.Grade);
      }
    }

    /// <summary>
    /// Application row tying the steel header to an application category node; the cells and the
    /// stored manufacturer name are built the same way as in the other rows.
    /// </summary>
    private class ApplicationItem : ApplicationHandle
    {
      private readonly SteelHeaderHandle _materialHandle;
      private readonly string _manufacturer;
      private readonly RealCell _width;
      private readonly RealCell _depth;
      private readonly RealCell _weight;
      private readonly RealCell _length;
      private readonly SizeCell _size;
      private readonly GradeCell _grade;

      public override string Manufacturer { get { return _manufacturer; } }
      public override string Series { get { return _materialHandle.Series; } }
      public override RealCell Width { get { return _width; } }
      public override RealCell Depth { get { return _depth; } }
      public override RealCell Weight { get { return _weight; } }
      public override RealCell Length { get { return _length; } }
      public override SizeCell Size { get { return _size; } }
      public override GradeCell Grade { get { return _grade; } }

      public ApplicationItem(SteelHeaderHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
          : base(materialHandle, appCat)
      {
        _materialHandle = materialHandle;
        _manufacturer = manufacturer;
        _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
        _depth = PredefinedPropertyType.ActualDepthTiny.Convert(_materialHandle.Depth);
        _weight = PredefinedPropertyType.Weight.Convert(_materialHandle.Weight);
        _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
        _size = new SizeCell(_materialHandle.Width, _materialHandle.Depth, _materialHandle.Size);
        _grade = new GradeCell(_materialHandle.Grade);
      }
    }
    #endregion
  }
}
