/*
 * Adapts timber materials to the shared material-category framework. Each factory method casts the
 * incoming MaterialHandle to TimberHandle and wraps it in a nested item type: odd-size source,
 * display, inventory, cost, part code, application or aggregate. Each item keeps a
 * PropertiesHolder that converts the timber's width, depth, size, grade and design usage into
 * display cells once, at construction. Item comparisons ask SpecialNameComparer first and fall
 * back to the base comparison when it gives no answer. The category also supplies column flags,
 * property lists, accessors, value filters and lookups of single property values by property id
 * and material key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
  public sealed class TimberCategoryHandle : TypedMaterialCategoryHandle<Timber, TimberHandle>, IOddSizeSourceCategory
  {
    #region Private class

    /// <summary>
    /// Shared by every nested item type so the cell conversion is written once. The RealCell,
    /// SizeCell, GradeCell and design usage text are computed in the constructor and kept, while
    /// ActualWidth, Species, Condition and the other plain members read the handle on each access.
    /// </summary>
    sealed class PropertiesHolder
    {
      readonly TimberHandle _materialHandle;
      readonly RealCell _width, _depth, _maxLength;
      readonly SizeCell _size;
      readonly GradeCell _grade;
      /// <summary>
      /// The design usage display name is resolved once, in the constructor, rather than each time
      /// DesignUsage is read.
      /// </summary>
      readonly string _designUsageString;

      /// <summary>
      /// Forwarded so each wrapper can implement ISpecialNameItem without holding its own copy of
      /// the sort data.
      /// </summary>
      internal SpecialNameComparer.SortData SortData => _materialHandle.NameSortData;

      internal float ActualWidth => _materialHandle.ActualWidth;
      internal float ActualDepth => _materialHandle.ActualDepth;
      internal float NominalWidth => _materialHandle.NominalWidth;
      internal float NominalDepth => _materialHandle.NominalDepth;

      internal RealCell Width => _width;
      internal RealCell Depth => _depth;
      internal string Species => _materialHandle.SpeciesAbbr;
      internal SizeCell Size => _size;
      internal GradeCell Grade => _grade;
      internal string Condition => _materialHandle.Condition;
      internal string Treatment => _materialHandle.Treatment;
      internal DesignUsageTypes DesignUsageEnum => _materialHandle.DesignUsage;
      internal string DesignUsage => _designUsageString;

      internal RealCell MaxLength => _maxLength;

      internal PropertiesHolder(TimberHandle materialHandle)
      {
        // This assignment must come first, because every later line reads through _materialHandle,
        // including the DesignUsageEnum property used for the display name.
        _materialHandle = materialHandle;
        // The size cell gets the size sort data and both actual dimensions as well as the size
        // text, not just the text.
        _size = new SizeCell(_materialHandle.SizeSortData, _materialHandle.ActualWidth, _materialHandle.ActualDepth, _materialHandle.Size);
        _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.ActualWidth);
        _depth = PredefinedPropertyType.ActualDepthSmall.Convert(_materialHandle.ActualDepth);
        _grade = new GradeCell(_materialHandle.Grade);
        _designUsageString = DesignUsageBase.GetDisplayName(DesignUsageEnum);

        _maxLength = PredefinedPropertyType.MaxLength.Convert(_materialHandle.MaxLength);
      }

      /// <summary>
      /// Returns null to mean "no decision", so each caller can write "?? base.CompareTo(other)". A
      /// value comes back only when DataHandle.AllowSpecialSorting is set and other also implements
      /// ISpecialNameItem. If other is a plain base-class item, or sorting is off, the result is
      /// null and the base ordering applies.
      /// </summary>
      internal int? CompareTo(ISpecialNameItem first, object other)
      {
        if (DataHandle.AllowSpecialSorting)
        {
          if (other is ISpecialNameItem secondItem)
          {
            return SpecialNameComparer.Compare(first, secondItem);
          }
        }

        return null;
      }
    }

    /// <summary>
    /// Carries more than the other wrappers: nominal sizes, the design usage enum and max length
    /// are all exposed, so odd-size calculations can read raw numbers as well as display cells.
    /// </summary>
    sealed class OddSizeSourceItem : OddSizeSourceHandle, ISpecialNameItem
    {
      readonly PropertiesHolder _props;
      public SpecialNameComparer.SortData SortData => _props.SortData;

      public override float ActualWidth => _props.ActualWidth;
      public override float ActualDepth => _props.ActualDepth;
      public override float NominalWidth => _props.NominalWidth;
      public override float NominalDepth => _props.NominalDepth;
      public override RealCell Width => _props.Width;
      public override RealCell Depth => _props.Depth;
      public override string Species => _props.Species;
      public override SizeCell Size => _props.Size;
      public override GradeCell Grade => _props.Grade;
      public override string Condition => _props.Condition;
      public override string Treatment => _props.Treatment;
      public override DesignUsageTypes DesignUsageEnum => _props.DesignUsageEnum;
      public override string DesignUsage => _props.DesignUsage;

      public override RealCell MaxLength => _props.MaxLength;

      public OddSizeSourceItem(TimberHandle materialHandle)
        : base(materialHandle)
      {
        _props = new PropertiesHolder(materialHandle);
      }

      public override int CompareTo(OddSizeSourceHandle other)
      {
        // The first item is passed as "this" so SpecialNameComparer sees both sides as
        // ISpecialNameItem.
        return _props.CompareTo(this, other) ?? base.CompareTo(other);
      }
    }

    /// <summary>
    /// The display item gets useOriginalName, which is passed straight to the base, while the
    /// timber columns come from the holder.
    /// </summary>
    sealed class MaterialDisplayItem : MaterialDisplayHandle, ISpecialNameItem
    {
      readonly PropertiesHolder _props;
      public SpecialNameComparer.SortData SortData => _props.SortData;
      public override RealCell Width => _props.Width;
      public override RealCell Depth => _props.Depth;
      public override string Species => _props.Species;
      public override SizeCell Size => _props.Size;
      public override GradeCell Grade => _props.Grade;
      public override string Condition => _props.Condition;
      public override string Treatment => _props.Treatment;
      public override string DesignUsage => _props.DesignUsage;

      public MaterialDisplayItem(TimberHandle materialHandle, bool useOriginalName)
        : base(materialHandle, useOriginalName)
      {
        _props = new PropertiesHolder(materialHandle);
      }

      public override int CompareTo(MaterialDisplayHandle other)
      {
        return _props.CompareTo(this, other) ?? base.CompareTo(other);
      }
    }

    /// <summary>
    /// Adds a group-name cell and a region cell to the shared columns. Both are built once in the
    /// constructor from the same timber handle.
    /// </summary>
    sealed class InventoryItem : ColorInventoryHandle, ISpecialNameItem
    {
      readonly PropertiesHolder _props;
      readonly TimberGroupCell _groupName;
      readonly RegionCell _regionUsage;
      public SpecialNameComparer.SortData SortData => _props.SortData;
      public override RegionCell RegionUsage => _regionUsage;
      public override RealCell Width => _props.Width;
      public override RealCell Depth => _props.Depth;
      public override string Species => _props.Species;
      public override SizeCell Size => _props.Size;
      public override GradeCell Grade => _props.Grade;
      public override string Condition => _props.Condition;
      public override string Treatment => _props.Treatment;
      public override string DesignUsage => _props.DesignUsage;
      public override TimberGroupCell GroupName => _groupName;

      public InventoryItem(TimberCategoryHandle matCat, TimberHandle materialHandle, bool inInventory, string color)
        : base(materialHandle, inInventory, color)
      {
        // Must run before the group cell is built: SortData, Species, Size, Grade, Condition and
        // Treatment all read through _props, and a null holder would throw NullReferenceException.
        _props = new PropertiesHolder(materialHandle);
        // The group cell combines the inventory flag, the original name, the sort data and the
        // five descriptive columns, so items that match on these can be grouped together.
        _groupName = new TimberGroupCell(inInventory, materialHandle.OriginalName, SortData, Species, Size, Grade, Condition, Treatment);
        // The owning category supplies the region cell, which is why the constructor takes the
        // TimberCategoryHandle and not just the timber handle.
        _regionUsage = matCat.GetDesignValueRegion(materialHandle);
      }

      public override int CompareTo(InventoryHandle other)
      {
        return _props.CompareTo(this, other) ?? base.CompareTo(other);
      }
    }

    /// <summary>
    /// The public constructor wraps a plain material. The private constructor, reached only through
    /// MakeAggregate, builds an entry for one aggregate product of that material.
    /// </summary>
    sealed class CostItem : MaterialCostItem, ISpecialNameItem
    {
      readonly PropertiesHolder _props;
      public SpecialNameComparer.SortData SortData => _props.SortData;
      public override RealCell Width => _props.Width;
      public override RealCell Depth => _props.Depth;
      public override string Species => _props.Species;
      public override SizeCell Size => _props.Size;
      public override GradeCell Grade => _props.Grade;
      public override string Condition => _props.Condition;
      public override string Treatment => _props.Treatment;
      public override string DesignUsage => _props.DesignUsage;

      // Constructor for non-aggregate material
      public CostItem(TimberHandle materialHandle, ICostInfo costInfo, string tooltip)
        : base(materialHandle, costInfo, tooltip)
      {
        _props = new PropertiesHolder(materialHandle);
      }

      // Constructor for aggregate material
      CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
        : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
      {
        // The aggregate reuses its parent's holder instance instead of converting the cells again,
        // so the parent and aggregate rows show the same width, size, grade and other cells.
        _props = parentItem._props;
      }

      public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
      {
        // Guard against attaching an aggregate that belongs to another material. For example, a
        // cost item for material id 7 given an aggregate whose MaterialId is 9 throws
        // ArgumentOutOfRangeException, and no item is created.
        if (aggregateHandle.MaterialId != MaterialId)
        {
          throw new ArgumentOutOfRangeException(nameof(aggregateHandle), "Material id mismatch");
        }
        return new CostItem(this, aggregateHandle, costInfo, tooltip);
      }

      public override int CompareTo(MaterialCostItem other)
      {
        return _props.CompareTo(this, other) ?? base.CompareTo(other);
      }
    }

    /// <summary>
    /// Same pattern as CostItem, with a part code value in place of cost info. The aggregate
    /// constructor again shares the parent's holder.
    /// </summary>
    sealed class PartCodeItem : MaterialPartCodeItem, ISpecialNameItem
    {
      readonly PropertiesHolder _props;
      public SpecialNameComparer.SortData SortData => _props.SortData;
      public override RealCell Width => _props.Width;
      public override RealCell Depth => _props.Depth;
      public override string Species => _props.Species;
      public override SizeCell Size => _props.Size;
      public override GradeCell Grade => _props.Grade;
      public override string Condition => _props.Condition;
      public override string Treatment => _props.Treatment;
      public override string DesignUsage => _props.DesignUsage;

      // Constructor for non-aggregate material
      public PartCodeItem(TimberHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
        : base(materialHandle, partCodeValue, tooltip)
      {
        _props = new PropertiesHolder(materialHandle);
      }

      // Constructor for aggregate material
      PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
        : base(aggregateHandle, partCodeValue, tooltip)
      {
        // The holder is taken from the parent, not built from the aggregate handle, so the timber
        // columns follow the parent material.
        _props = parentItem._props;
      }

      public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
      {
        // The same material-id check as in CostItem.MakeAggregate, with the same exception on
        // mismatch.
        if (aggregateHandle.MaterialId != MaterialId)
        {
          throw new ArgumentOutOfRangeException(nameof(aggregateHandle), "Material id mismatch");
        }
        return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
      }

      public override int CompareTo(MaterialPartCodeItem other)
      {
        return _props.CompareTo(this, other) ?? base.CompareTo(other);
      }
    }

    sealed class ApplicationItem : ApplicationHandle, ISpecialNameItem
    {
      readonly PropertiesHolder _props;
      public SpecialNameComparer.SortData SortData => _props.SortData;
      public override RealCell Width => _props.Width;
      public override RealCell Depth => _props.Depth;
      public override string Species => _props.Species;
      public override SizeCell Size => _props.Size;
      public override GradeCell Grade => _props.Grade;
      public override string Condition => _props.Condition;
      public override string Treatment => _props.Treatment;
      public override string DesignUsage => _props.DesignUsage;

      /// <summary>
      /// The application category node goes only to the base; the timber columns come from the
      /// holder as in the other wrappers.
      /// </summary>
      public ApplicationItem(TimberHandle materialHandle, ApplicationCategoryNode appCat)
        : base(materialHandle, appCat)
      {
        _props = new PropertiesHolder(materialHandle);
      }

      public override int CompareTo(ApplicationHandle other)
      {
        return _props.CompareTo(this, other) ?? base.CompareTo(other);
      }
    }

    sealed class AggregateItem : AggregateItemHandle, ISpecialNameItem
    {
      readonly PropertiesHolder _props;
      public SpecialNameComparer.SortData SortData => _props.SortData;
      public override RealCell Width => _props.Width;
      public override RealCell Depth => _props.Depth;
      public override string Species => _props.Species;
      public override SizeCell Size => _props.Size;
      public override GradeCell Grade => _props.Grade;
      public override string Condition => _props.Condition;
      public override string Treatment => _props.Treatment;
      public override string DesignUsage => _props.DesignUsage;

      /// <summary>
      /// The aggregate product and the inventory flag go to the base, and the holder is built from
      /// the timber handle.
      /// </summary>
      public AggregateItem(TimberHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
        : base(materialHandle, aggregate, inInventory)
      {
        _props = new PropertiesHolder(materialHandle);
      }

      public override int CompareTo(AggregateItemHandle other)
      {
        return _props.CompareTo(this, other) ?? base.CompareTo(other);
      }
    }

    #endregion // Private class

    /// <summary>
    /// All provider handling is in the base class; this constructor adds no state of its own.
    /// </summary>
    public TimberCategoryHandle(ITypedMaterialCategoryProvider<Timber> materialCategoryProvider)
      : base(materialCategoryProvider)
    {
    }

    /// <summary>
    /// Called by the base to wrap each provider in the timber-specific handle that the factory
    /// methods below cast back to.
    /// </summary>
    public override TimberHandle CreateHandle(ITypedMaterialProvider<Timber> materialProvider)
    {
      return new TimberHandle(materialProvider);
    }

    /// <summary>
    /// Yields exactly one material type, so this category covers only dimensional lumber.
    /// </summary>
    public override IEnumerable<MaterialType> MaterialTypes
    {
      get
      {
        yield return MaterialType.DimensionalLumber;
      }
    }

    /// <summary>
    /// The region column is shown only when the data's region type is exactly RegionType.Region.
    /// Any other region type hides it.
    /// </summary>
    public override bool ShowRegionColumn
    {
      get
      {
        return DataHandle.RegionType == RegionType.Region;
      }
    }

    /// <summary>
    /// The colour column is always shown for timber.
    /// </summary>
    public override bool ShowColorColumn => true;

    public override bool ShowAliasColumn
    {
      // Hide alias column for single-region Timbers
      get
      {
        // Both conditions must hold: the alias feature must be licensed, and the category region
        // type must not be RegionElement.
        return MaterialCategoryHandle.IsAliasLicensed() &&
          MaterialCategoryHandle.RegionType != RegionType.RegionElement;
      }
    }

    public override ShapeItem ShapeItem => ShapeItem.Rectangular;

    /// <summary>
    /// Eight columns in a fixed order: width and depth, then species, size, grade, condition,
    /// treatment and design usage. The order here is the order they are listed to callers.
    /// </summary>
    public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
    {
      return new MaterialPropertyType[]
      {
        PredefinedPropertyType.ActualWidthSmall,
        PredefinedPropertyType.ActualDepthSmall,
        PredefinedPropertyType.Species,
        PredefinedPropertyType.Size,
        PredefinedPropertyType.Grade,
        PredefinedPropertyType.Condition,
        PredefinedPropertyType.Treatment,
        PredefinedPropertyType.DesignUsage,
      };
    }

    /// <summary>
    /// Five accessors: actual width and depth, species, grade and treatment. Size, condition and
    /// design usage are not in this list. Each lambda casts to TimberHandle, so a handle of any
    /// other type throws when an accessor is used.
    /// </summary>
    public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
    {
      return new PropertyAccessor[]
      {
        new RealAccessor(PredefinedPropertyType.ActualWidthSmall, m => ((TimberHandle)m).ActualWidth),
        new RealAccessor(PredefinedPropertyType.ActualDepthSmall, m => ((TimberHandle)m).ActualDepth),
        new StringAccessor(PredefinedPropertyType.Species, m => ((TimberHandle)m).SpeciesAbbr),
        new StringAccessor(PredefinedPropertyType.Grade, m => ((TimberHandle)m).Grade),
        new StringAccessor(PredefinedPropertyType.Treatment, m => ((TimberHandle)m).Treatment),
      };
    }

    /// <summary>
    /// Unlike the item CompareTo methods, this does not check DataHandle.AllowSpecialSorting. Two
    /// timber handles always go to SpecialNameComparer, and only mixed or non-timber pairs fall
    /// back to the base.
    /// </summary>
    public override int Compare(MaterialHandle a, MaterialHandle b)
    {
      if (a is TimberHandle firstItem && b is TimberHandle secondItem)
      {
        return SpecialNameComparer.Compare(firstItem, secondItem);
      }
      else
      {
        return base.Compare(a, b);
      }
    }

    /// <summary>
    /// Builds one filter per column from the distinct values found in the given materials. Each
    /// HashSet removes duplicates, and each value list is then sorted ascending. For example,
    /// widths 3.5, 1.5 and 3.5 give the set {3.5, 1.5}, which becomes two filter entries in the
    /// order 1.5, 3.5. An empty sequence gives seven filters with no values.
    /// </summary>
    public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
    {
      var widthValues = new HashSet<float>();
      var depthValues = new HashSet<float>();
      var speciesValues = new HashSet<string>();
      var sizeValues = new HashSet<string>();
      var gradeValues = new HashSet<string>();
      var conditionValues = new HashSet<string>();
      var treatmentValues = new HashSet<string>();

      // The foreach casts every element, so a non-timber handle in the sequence throws
      // InvalidCastException before any filter is returned.
      foreach (TimberHandle m in materials)
      {
        widthValues.Add(m.ActualWidth);
        depthValues.Add(m.ActualDepth);
        speciesValues.Add(m.SpeciesAbbr);
        sizeValues.Add(m.Size);
        gradeValues.Add(m.Grade);
        conditionValues.Add(m.Condition);
        treatmentValues.Add(m.Treatment);
      }

      return new[]
      {
        new PropertyFilter(
          PredefinedPropertyType.ActualWidthSmall,
          widthValues.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualWidthSmall),  v)),
          (m, v) => ((TimberHandle)m).ActualWidth == (float)v),
        new PropertyFilter(
          PredefinedPropertyType.ActualDepthSmall,
          depthValues.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualDepthSmall),  v)),
          (m, v) => ((TimberHandle)m).ActualDepth == (float)v),
        new PropertyFilter(
          PredefinedPropertyType.Species,
          speciesValues.OrderBy(v => v).Select(v => new FilterValue(v,  v)),
          (m, v) => ((TimberHandle)m).SpeciesAbbr == (string)v),
        new PropertyFilter(
          PredefinedPropertyType.Size,
          sizeValues.OrderBy(v => v).Select(v => new FilterValue(v,  v)),
          (m, v) => ((TimberHandle)m).Size == (string)v),
        new PropertyFilter(
          PredefinedPropertyType.Grade,
          gradeValues.OrderBy(v => v).Select(v => new FilterValue(v,  v)),
          (m, v) => ((TimberHandle)m).Grade == (string)v),
        new PropertyFilter(
          PredefinedPropertyType.Condition,
          conditionValues.OrderBy(v => v).Select(v => new FilterValue(v,  v)),
          (m, v) => ((TimberHandle)m).Condition == (string)v),
        new PropertyFilter(
          PredefinedPropertyType.Treatment,
          treatmentValues.OrderBy(v => v).Select(v => new FilterValue(v,  v)),
          (m, v) => ((TimberHandle)m).Treatment == (string)v),
      };
    }

    public override UnitBaseGroup GetUnitBaseGroup()
    {
      return UnitBaseGroup.VolumeLengthPiece;
    }

    /// <summary>
    /// Finds the material by a linear search of MaterialCollection for a matching key. Only the
    /// DesignUsage property id returns a value; an unknown key or any other id returns null.
    /// </summary>
    public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      Enum value = null;

      var timberHandle = MaterialCollection.OfType<TimberHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
      if (timberHandle != null && propertyId == PredefinedPropertyType.DesignUsage.PropertyTypeID)
      {
        value = timberHandle.DesignUsage;
      }
      return value;
    }

    /// <summary>
    /// Maps seven property ids to timber fields: actual, design and nominal width and depth, plus
    /// density. Lookup goes by the "Tiny" property types, while the display columns use the "Small"
    /// ones. An unknown key or unmatched id gives null.
    /// </summary>
    public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      float? value = null;

      var timberHandle = MaterialCollection.OfType<TimberHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
      if (timberHandle != null)
      {
        if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
        {
          value = timberHandle.ActualDepth;
        }

        else if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
        {
          value = timberHandle.ActualWidth;
        }

        else if (propertyId == PredefinedPropertyType.Density.PropertyTypeID)
        {
          value = timberHandle.Density;
        }

        else if (propertyId == PredefinedPropertyType.DesignDepthTiny.PropertyTypeID)
        {
          value = timberHandle.DesignDepth;
        }

        else if (propertyId == PredefinedPropertyType.DesignWidthTiny.PropertyTypeID)
        {
          value = timberHandle.DesignWidth;
        }

        else if (propertyId == PredefinedPropertyType.NominalDepthTiny.PropertyTypeID)
        {
          value = timberHandle.NominalDepth;
        }

        else if (propertyId == PredefinedPropertyType.NominalWidthTiny.PropertyTypeID)
        {
          value = timberHandle.NominalWidth;
        }
      }
      return value;
    }

    /// <summary>
    /// Answers condition, grade, manufacturer, size, species and treatment. Manufacturer is the
    /// only one not read directly from the handle: its name is resolved through dataHandle from the
    /// handle's manufacturer id. Anything else returns null.
    /// </summary>
    public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      string value = null;

      var timberHandle = MaterialCollection.OfType<TimberHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
      if (timberHandle != null)
      {
        if (propertyId == PredefinedPropertyType.Condition.PropertyTypeID)
        {
          value = timberHandle.Condition;
        }

        else if (propertyId == PredefinedPropertyType.Grade.PropertyTypeID)
        {
          value = timberHandle.Grade;
        }

        else if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
        {
          value = dataHandle.GetManufacturerName(timberHandle.ManufacturerId);
        }

        else if (propertyId == PredefinedPropertyType.Size.PropertyTypeID)
        {
          value = timberHandle.Size;
        }

        else if (propertyId == PredefinedPropertyType.Species.PropertyTypeID)
        {
          value = timberHandle.SpeciesAbbr;
        }

        else if (propertyId == PredefinedPropertyType.Treatment.PropertyTypeID)
        {
          value = timberHandle.Treatment;
        }
      }
      return value;
    }

    /// <summary>
    /// Implements IOddSizeSourceCategory rather than overriding a base member. The data argument is
    /// not needed because all values come from the timber handle.
    /// </summary>
    public OddSizeSourceHandle CreateOddSizeSource(MaterialHandle materialHandle, DataHandle data)
    {
      return new OddSizeSourceItem((TimberHandle)materialHandle);
    }

    public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
    {
      var th = (TimberHandle)materialHandle;
      // The arguments are passed depth before width, for both actual and nominal sizes, in that
      // order.
      return MaterialDimension.CreateNominal(materialHandle, th.ActualDepth, th.ActualWidth, th.NominalDepth, th.NominalWidth);
    }

    public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
    {
      return new MaterialDisplayItem((TimberHandle)materialHandle, useOriginalName);
    }

    public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
    {
      // Passes this category so the inventory item can ask GetDesignValueRegion for its region
      // cell.
      return new InventoryItem(this, (TimberHandle)materialHandle, inInventory, color);
    }

    public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
    {
      // Creates the non-aggregate form. Aggregate entries come later through MakeAggregate on the
      // returned item.
      return new CostItem((TimberHandle)materialHandle, costInfo, tooltip);
    }

    public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
    {
      // Creates the non-aggregate form, as for cost items. Aggregate entries come later through
      // MakeAggregate on the returned item.
      return new PartCodeItem((TimberHandle)materialHandle, partCodeValue, tooltip);
    }

    public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
    {
      return new ApplicationItem((TimberHandle)materialHandle, appCat);
    }

    public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
    {
      // As in every factory here, the cast to TimberHandle throws InvalidCastException for any
      // other handle type.
      return new AggregateItem((TimberHandle)materialHandle, aggregate, inInventory);
    }
  }
}
