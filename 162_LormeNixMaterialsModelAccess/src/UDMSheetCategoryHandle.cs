/*
 * Plugs user-defined sheet materials into the generic UserDefinedMaterialCategoryHandle base.
 * BuildRealPropertyTypes fills four cached real property types from a definition lookup, and
 * ClearRealPropertyCache empties them again. The display and edit column lists, the accessors, and
 * every item's DisplayProperties read those cached types, so they expect the cache to be built
 * first. Property getters find the UDMSheetHandle in MaterialCollection by key and answer
 * sheet-specific ids themselves, passing other ids to the base. The factory methods wrap a sheet
 * handle in one of seven nested item classes, each of which converts the sheet's values once
 * through a DisplayProperties instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.Security;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// For a UserDefinedMaterial category of SheetProducts
  /// </summary>
  public sealed class UDMSheetCategoryHandle : UserDefinedMaterialCategoryHandle
  {
    // Property types used by this category
    private ActualWidthPropertyType TypeActualWidth { get; set; }
    /// <summary>
    /// These cached types are null until BuildRealPropertyTypes runs and after
    /// ClearRealPropertyCache; the column lists, accessors and DisplayProperties use whatever value
    /// they hold at the time of the call.
    /// </summary>
    private ThicknessPropertyType TypeThickness { get; set; }
    private LengthPropertyType TypeLength { get; set; }
    private MassPerAreaPropertyType TypeMassPerArea { get; set; }

    public override bool IsPredefined
    {
      get
      {
        // True only for the instance whose Id equals the fixed sheet category key; any other
        // category built from this class with a different Guid reports false.
        return Id == MaterialCategoryKey.UDMSheetTypeId;
      }
    }

    public override IEnumerable<MaterialType> MaterialTypes
    {
      get
      {
        // The iterator yields a single value, so this category offers only the SheetUDM material
        // type.
        yield return MaterialType.SheetUDM;
      }
    }

    public override bool ShowColorColumn
    {
      get
      {
        // Matches InventoryItem below, which derives from the color inventory item and passes a
        // color to its base.
        return true;
      }
    }

    public override ShapeItem ShapeItem
    {
      get
      {
        // Sheets report the flat shape.
        return ShapeItem.Flat;
      }
    }

    public IEnumerable<UDMSheetHandle> Materials
    {
      get
      {
        // Cast is lazy and throws InvalidCastException during enumeration if the collection holds
        // anything other than a UDMSheetHandle, unlike the OfType lookups in the getters, which
        // skip such entries.
        return MaterialCollection.Cast<UDMSheetHandle>();
      }
    }

    /// <summary>
    /// Builds the category from a sheet category provider; the base constructor does all the setup.
    /// </summary>
    public UDMSheetCategoryHandle(IUDMSheetCategoryProvider materialCategoryProvider) 
      : base(materialCategoryProvider)
    {
    }

    /// <summary>
    /// Builds the category from its own id and the ids of the application material categories it is
    /// linked to.
    /// </summary>
    public UDMSheetCategoryHandle(Guid id, IEnumerable<Guid> idApplicationMaterialCategoryList)
      : base(id, idApplicationMaterialCategoryList)
    {
    }

    /// <summary>
    /// Builds the category from an existing MaterialCategory model object.
    /// </summary>
    public UDMSheetCategoryHandle(MaterialCategory matCat)
      : base(matCat)
    {
    }

    #region override public virtual methods

    public override UserDefinedMaterialHandle CreateHandle(IUserDefinedMaterialProvider materialProvider)
    {
      // The cast throws InvalidCastException if the provider passed in is not an
      // IUDMSheetProvider.
      return new UDMSheetHandle((IUDMSheetProvider)materialProvider);
    }

    public override UserDefinedMaterialHandle CreateMaterial(MaterialType materialType)
    {
      // The new key pairs this category's Id with a fresh Guid, so every call yields a material
      // with a distinct key inside this category.
      return new UDMSheetHandle(new MaterialKey(this.Id, Guid.NewGuid()));
    }

    protected override void ClearRealPropertyCache()
    {
      // Dropping all four types forces the next BuildRealPropertyTypes call to create them again,
      // for example after the property definitions change.
      TypeActualWidth = null;
      TypeThickness = null;
      TypeLength = null;
      TypeMassPerArea = null;
    }

    protected override void BuildRealPropertyTypes(Dictionary<Guid, PropertyDefinitionHandle> lookup)
    {
      // Each type is built by the base CreateRealProperty from the lookup, the property type's Id
      // and a predefined small-unit type; the four results are what the display, edit and accessor
      // lists below refer to.
      TypeActualWidth = CreateRealProperty<ActualWidthPropertyType>(lookup, ActualWidthPropertyType.Id, PredefinedPropertyType.ActualWidthSmall);
      TypeThickness = CreateRealProperty<ThicknessPropertyType>(lookup, ThicknessPropertyType.Id, PredefinedPropertyType.ThicknessSmall);
      TypeLength = CreateRealProperty<LengthPropertyType>(lookup, LengthPropertyType.Id, PredefinedPropertyType.LengthSmall);
      TypeMassPerArea = CreateRealProperty<MassPerAreaPropertyType>(lookup, MassPerAreaPropertyType.Id, PredefinedPropertyType.MassPerArea);
    }

    protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForDisplay()
    {
      // Column order for display: width, length, area, thickness, grade, mass per area, product
      // type. Area, grade and product type come straight from PredefinedPropertyType and are not
      // cached per category.
      return new MaterialPropertyType[]
      {
        TypeActualWidth,
        TypeLength,
        PredefinedPropertyType.AreaMedium,
        TypeThickness,
        PredefinedPropertyType.Grade,
        TypeMassPerArea,
        PredefinedPropertyType.SheetProductType
      };
    }

    protected override IEnumerable<PropertyAccessor> GetPropertyAccessors()
    {
      // One accessor per value column except grade. Each lambda casts the material to
      // UDMSheetHandle. The product type accessor formats the enum into a resource key; for a
      // value named Plain the key is "SheetProductTypeEnum_Plain", and ResourceManager.GetString
      // returns null when that key is missing.
      return new PropertyAccessor[]
      {
        new RealAccessor(TypeActualWidth, (m) => ((UDMSheetHandle)m).Width),
        new RealAccessor(TypeLength, (m) => ((UDMSheetHandle)m).Length),
        new RealAccessor(PredefinedPropertyType.AreaMedium, (m) => ((UDMSheetHandle)m).Area),
        new RealAccessor(TypeThickness, (m) => ((UDMSheetHandle)m).Thickness),
        new RealAccessor(TypeMassPerArea, (m) => ((UDMSheetHandle)m).MassPerArea),
        new EnumAccessor(PredefinedPropertyType.SheetProductType, (m) => Resource.ResourceManager.GetString(string.Format("SheetProductTypeEnum_{0}", ((UDMSheetHandle)m).ProductType)))
      };
    }

    protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForEdit()
    {
      // Same columns as the display list minus area, so area is shown but not offered for editing.
      return new MaterialPropertyType[]
      {
        TypeActualWidth,
        TypeLength,
        TypeThickness,
        PredefinedPropertyType.Grade,
        TypeMassPerArea,
        PredefinedPropertyType.SheetProductType
      };
    }

    public override UnitBaseGroup GetUnitBaseGroup()
    {
      // Sheets use the sheet unit group.
      return UnitBaseGroup.Sheet;
    }
    #endregion

    #region override public virtual methods to get properties

    public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      // The result stays null when no sheet in this category has the key; the base is not asked in
      // that case.
      Enum value = null;
      // Linear scan of the collection; OfType skips entries that are not sheet handles, and the
      // first key match wins if keys repeat.
      UDMSheetHandle mat = MaterialCollection.OfType<UDMSheetHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
      if (mat != null)
      {
        // Only the sheet product type is answered here; any other enum property id goes to the
        // base implementation.
        if (propertyId == SheetProductTypePropertyType.Id)
        {
          value = mat.ProductType;
        }
        else
        {
          value = base.GetEnumPropertyValue(propertyId, matKey, dataHandle);
        }
      }
      return value;
    }

    public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      // As with enums, a key that matches no sheet gives null without consulting the base.
      float? value = null;
      UDMSheetHandle mat = MaterialCollection.OfType<UDMSheetHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
      if (mat != null)
      {
        if (propertyId == ActualWidthPropertyType.Id)
        {
          value = mat.Width;
        }
        else if (propertyId == LengthPropertyType.Id)
        {
          value = mat.Length;
        }
        else if (propertyId == AreaPropertyType.Id)
        {
          value = mat.Area;
        }
        else if (propertyId == MassPerAreaPropertyType.Id)
        {
          value = mat.MassPerArea;
        }
        else if (propertyId == ThicknessPropertyType.Id)
        {
          value = mat.Thickness;
        }
        else
        {
          // Ids not handled above, including ones this category never lists, fall through to the
          // base class.
          value = base.GetRealPropertyValue(propertyId, matKey, dataHandle);
        }
      }
      return value;
    }

    public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
    {
      // Null when the key is unknown; otherwise grade is the only text property handled here.
      string value = null;
      UDMSheetHandle mat = MaterialCollection.OfType<UDMSheetHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
      if (mat != null)
      {
        // Grade is the one text property a sheet answers directly; all other text ids go to the
        // base.
        if (propertyId == GradePropertyType.Id)
        {
          value = mat.Grade;
        }
        else
        {
          value = base.GetTextPropertyValue(propertyId, matKey, dataHandle);
        }
      }

      return value;
    }
    #endregion

    #region override virtual methods

    public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
    {
      // Casts the handle four times and passes thickness, width, length and mass per area in that
      // order; a handle that is not a UDMSheetHandle raises InvalidCastException.
      return MaterialDimension.CreateSheet(materialHandle, ((UDMSheetHandle)materialHandle).Thickness, ((UDMSheetHandle)materialHandle).Width, ((UDMSheetHandle)materialHandle).Length, ((UDMSheetHandle)materialHandle).MassPerArea);
    }

    public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
    {
      // This and the factory methods below cast to UDMSheetHandle and pass this category in, so
      // the item can read the cached property types when it builds its DisplayProperties.
      return new MaterialDisplayItem(this, (UDMSheetHandle)materialHandle, useOriginalName);
    }

    public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
    {
      // The color given here reaches the color inventory base, which fits ShowColorColumn always
      // being true.
      return new InventoryItem(this, (UDMSheetHandle)materialHandle, inInventory, color);
    }

    public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
    {
      // Builds a cost item for the sheet with its cost info and tooltip.
      return new CostItem(this, (UDMSheetHandle)materialHandle, costInfo, tooltip);
    }

    public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
    {
      // Builds a part code item for the sheet with its part code value and tooltip.
      return new PartCodeItem(this, (UDMSheetHandle)materialHandle, partCodeValue, tooltip);
    }

    public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
    {
      // Builds an application item tying the sheet to an application category node.
      return new ApplicationItem(this, (UDMSheetHandle)materialHandle, appCat);
    }

    public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
    {
      // Builds an aggregate item for the sheet, flagged with whether it is in inventory.
      return new AggregateItem(this, (UDMSheetHandle)materialHandle, aggregate, inInventory);
    }

    public override UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data)
    {
      // Builds the item for a user material handle; the cast expects it to be a UDMSheetHandle.
      return new MaterialUserItem(this, (UDMSheetHandle)userMaterialHandle);
    }

    #endregion

    /// <summary>
    /// Construct display properties
    /// </summary>
    /// <remarks>
    /// Since all the items have the same material 
    /// it is very inefficient to construct these
    /// properties every time an item is constructed</remarks>
    private class DisplayProperties
    {
      /// <summary>
      /// All seven values are fixed at construction and never change, so a snapshot goes stale if
      /// the sheet is edited afterward.
      /// </summary>
      private readonly RealCell _thickness;
      private readonly RealCell _width;
      private readonly RealCell _length;
      private readonly RealCell _area;
      private readonly GradeCell _grade;
      private readonly RealCell _massPerArea;
      private readonly string _productType;

      public RealCell Thickness
      {
        get
        {
          return _thickness;
        }
      }

      public RealCell Width
      {
        get
        {
          return _width;
        }
      }

      public RealCell Length
      {
        get
        {
          return _length;
        }
      }

      public RealCell Area
      {
        get
        {
          return _area;
        }
      }

      public GradeCell Grade
      {
        get
        {
          return _grade;
        }
      }

      public RealCell MassPerArea
      {
        get
        {
          return _massPerArea;
        }
      }

      public string ProductType
      {
        get
        {
          return _productType;
        }
      }

      public DisplayProperties(UDMSheetCategoryHandle matCat, UDMSheetHandle materialHandle)
      {
        // Needs the category's cached types to be built, since it calls Convert on TypeThickness,
        // TypeActualWidth, TypeLength and TypeMassPerArea.
        _thickness = matCat.TypeThickness.Convert(materialHandle.Thickness);
        _width = matCat.TypeActualWidth.Convert(materialHandle.Width);
        _length = matCat.TypeLength.Convert(materialHandle.Length);
        // Area is converted with the predefined AreaMedium type rather than a cached one, matching
        // the display list.
        _area = PredefinedPropertyType.AreaMedium.Convert(materialHandle.Area);
        // Grade is wrapped as it stands, with no unit conversion.
        _grade = new GradeCell(materialHandle.Grade);
        _massPerArea = matCat.TypeMassPerArea.Convert(materialHandle.MassPerArea);
        // Product type ends up as a string, which every item exposes as its ProductType.
        _productType = PredefinedPropertyType.SheetProductType.Convert(materialHandle.ProductType);
      }
    }

    /// <summary>
    /// Display item for user defined sheet materials
    /// </summary>
    private class MaterialDisplayItem : UserDefinedDisplayItem
    {
      /// <summary>
      /// Filled once in the constructor; all seven overrides below only forward to it.
      /// </summary>
      private readonly DisplayProperties _displayProps;

      public override RealCell Thickness
      {
        get
        {
          return _displayProps.Thickness;
        }
      }

      public override RealCell Width
      {
        get
        {
          return _displayProps.Width;
        }
      }

      public override RealCell Length
      {
        get
        {
          return _displayProps.Length;
        }
      }

      public override RealCell Area
      {
        get
        {
          return _displayProps.Area;
        }
      }

      public override GradeCell Grade
      {
        get
        {
          return _displayProps.Grade;
        }
      }

      public override RealCell MassPerArea
      {
        get
        {
          return _displayProps.MassPerArea;
        }
      }

      public override string ProductType
      {
        get
        {
          return _displayProps.ProductType;
        }
      }

      public MaterialDisplayItem(UDMSheetCategoryHandle matCat, UDMSheetHandle materialHandle, bool useOriginalName) 
        : base(materialHandle, useOriginalName)
      {
        // The base receives the handle and name flag; the sheet values are converted here, once
        // per display item.
        _displayProps = new DisplayProperties(matCat, materialHandle);
      }
    }

    private class InventoryItem : UserDefinedColorInventoryItem
    {
      /// <summary>
      /// Holds this item's converted sheet values; every override below reads from it.
      /// </summary>
      private readonly DisplayProperties _displayProps;

      public override RealCell Thickness
      {
        get
        {
          return _displayProps.Thickness;
        }
      }

      public override RealCell Width
      {
        get
        {
          return _displayProps.Width;
        }
      }

      public override RealCell Length
      {
        get
        {
          return _displayProps.Length;
        }
      }

      public override RealCell Area
      {
        get
        {
          return _displayProps.Area;
        }
      }

      public override GradeCell Grade
      {
        get
        {
          return _displayProps.Grade;
        }
      }

      public override RealCell MassPerArea
      {
        get
        {
          return _displayProps.MassPerArea;
        }
      }

      public override string ProductType
      {
        get
        {
          return _displayProps.ProductType;
        }
      }

      public InventoryItem(UDMSheetCategoryHandle matCat, UDMSheetHandle materialHandle, bool inInventory, string color)
        : base(materialHandle, inInventory, color)
      {
        // Inventory flag and color go to the base, and the sheet values are converted once for
        // this item.
        _displayProps = new DisplayProperties(matCat, materialHandle);
      }
    }

    private class CostItem : UserDefinedCostItem
    {
      /// <summary>
      /// Holds this cost item's converted values; aggregates made from it reuse the same instance.
      /// </summary>
      private readonly DisplayProperties _displayProps;

      public override RealCell Thickness
      {
        get
        {
          return _displayProps.Thickness;
        }
      }

      public override RealCell Width
      {
        get
        {
          return _displayProps.Width;
        }
      }

      public override RealCell Length
      {
        get
        {
          return _displayProps.Length;
        }
      }

      public override RealCell Area
      {
        get
        {
          return _displayProps.Area;
        }
      }

      public override GradeCell Grade
      {
        get
        {
          return _displayProps.Grade;
        }
      }

      public override RealCell MassPerArea
      {
        get
        {
          return _displayProps.MassPerArea;
        }
      }

      public override string ProductType
      {
        get
        {
          return _displayProps.ProductType;
        }
      }

      public CostItem(UDMSheetCategoryHandle matCat, UDMSheetHandle materialHandle, ICostInfo costInfo, String tooltip)
        : base(materialHandle, costInfo, tooltip)
      {
        // The top-level cost item converts the sheet values itself.
        _displayProps = new DisplayProperties(matCat, materialHandle);
      }

      /// <summary>
      /// Used only by MakeAggregate: the aggregate keeps the parent's sheet and reuses its already
      /// converted values instead of building new ones.
      /// </summary>
      private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, String tooltip)
        : base(aggregateHandle, parentItem.UserDefinedMaterial, costInfo, tooltip)
      {
        _displayProps = parentItem._displayProps;
      }

      public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
      {
        // The shared display values are only valid for the same material, so an aggregate of a
        // different material id is rejected with ArgumentOutOfRangeException.
        if (aggregateHandle.MaterialId != this.MaterialId)
          throw new ArgumentOutOfRangeException("aggregateHandle", "Material id mismatch");

        return new CostItem(this, aggregateHandle, costInfo, tooltip);
      }
    }

    private class PartCodeItem : UserDefinedPartCodeItem
    {
      /// <summary>
      /// Same sharing scheme as CostItem: built once, reused by aggregates.
      /// </summary>
      private readonly DisplayProperties _displayProps;

      public override RealCell Thickness
      {
        get
        {
          return _displayProps.Thickness;
        }
      }

      public override RealCell Width
      {
        get
        {
          return _displayProps.Width;
        }
      }

      public override RealCell Length
      {
        get
        {
          return _displayProps.Length;
        }
      }

      public override RealCell Area
      {
        get
        {
          return _displayProps.Area;
        }
      }

      public override GradeCell Grade
      {
        get
        {
          return _displayProps.Grade;
        }
      }

      public override RealCell MassPerArea
      {
        get
        {
          return _displayProps.MassPerArea;
        }
      }

      public override string ProductType
      {
        get
        {
          return _displayProps.ProductType;
        }
      }

      public PartCodeItem(UDMSheetCategoryHandle matCat, UDMSheetHandle materialHandle, PartCodeValueHandle partCodeValue, String tooltip)
        : base(materialHandle, partCodeValue, tooltip)
      {
        // The top-level part code item converts the sheet values itself.
        _displayProps = new DisplayProperties(matCat, materialHandle);
      }

      /// <summary>
      /// Reached only through MakeAggregate, after the material id check has passed.
      /// </summary>
      private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, String tooltip)
        : base(aggregateHandle, parentItem.Material, partCodeValue, tooltip)
      {
        _displayProps = parentItem._displayProps;
      }

      public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, String tooltip)
      {
        // Rejects an aggregate whose material id differs from this item's, since the reused
        // display values belong to this sheet.
        if (aggregateHandle.MaterialId != this.MaterialId)
          throw new ArgumentOutOfRangeException("aggregateHandle", "Material id mismatch");

        return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
      }
    }

    private class ApplicationItem : UserDefinedApplicationItem
    {
      /// <summary>
      /// Holds this application item's converted sheet values.
      /// </summary>
      private readonly DisplayProperties _displayProps;

      public override RealCell Thickness
      {
        get
        {
          return _displayProps.Thickness;
        }
      }

      public override RealCell Width
      {
        get
        {
          return _displayProps.Width;
        }
      }

      public override RealCell Length
      {
        get
        {
          return _displayProps.Length;
        }
      }

      public override RealCell Area
      {
        get
        {
          return _displayProps.Area;
        }
      }

      public override GradeCell Grade
      {
        get
        {
          return _displayProps.Grade;
        }
      }

      public override RealCell MassPerArea
      {
        get
        {
          return _displayProps.MassPerArea;
        }
      }

      public override string ProductType
      {
        get
        {
          return _displayProps.ProductType;
        }
      }

      public ApplicationItem(UDMSheetCategoryHandle matCat, UDMSheetHandle materialHandle, ApplicationCategoryNode appCat)
        : base(materialHandle, appCat)
      {
        // The application category goes to the base; the sheet values are converted here.
        _displayProps = new DisplayProperties(matCat, materialHandle);
      }
    }

    private class AggregateItem : UserDefinedAggregateItem
    {
      /// <summary>
      /// Holds this aggregate item's converted sheet values.
      /// </summary>
      private readonly DisplayProperties _displayProps;

      public override RealCell Thickness
      {
        get
        {
          return _displayProps.Thickness;
        }
      }

      public override RealCell Width
      {
        get
        {
          return _displayProps.Width;
        }
      }

      public override RealCell Length
      {
        get
        {
          return _displayProps.Length;
        }
      }

      public override RealCell Area
      {
        get
        {
          return _displayProps.Area;
        }
      }

      public override GradeCell Grade
      {
        get
        {
          return _displayProps.Grade;
        }
      }

      public override RealCell MassPerArea
      {
        get
        {
          return _displayProps.MassPerArea;
        }
      }

      public override string ProductType
      {
        get
        {
          return _displayProps.ProductType;
        }
      }

      public AggregateItem(UDMSheetCategoryHandle matCat, UDMSheetHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
        : base(materialHandle, aggregate, inInventory)
      {
        // Unlike the MakeAggregate paths above, this item converts its own values rather than
        // sharing a parent's.
        _displayProps = new DisplayProperties(matCat, materialHandle);
      }
    }

    private class MaterialUserItem : UserDefinedMaterialItem
    {
      /// <summary>
      /// Holds this user material item's converted sheet values.
      /// </summary>
      private readonly DisplayProperties _displayProps;

      public override RealCell Thickness
      {
        get
        {
          return _displayProps.Thickness;
        }
      }

      public override RealCell Width
      {
        get
        {
          return _displayProps.Width;
        }
      }

      public override RealCell Length
      {
        get
        {
          return _displayProps.Length;
        }
      }

      public override RealCell Area
      {
        get
        {
          return _displayProps.Area;
        }
      }

      public override GradeCell Grade
      {
        get
        {
          return _displayProps.Grade;
        }
      }

      public override RealCell MassPerArea
      {
        get
        {
          return _displayProps.MassPerArea;
        }
      }

      public override string ProductType
      {
        get
        {
          return _displayProps.ProductType;
        }
      }
      
      public MaterialUserItem(UDMSheetCategoryHandle matCat, UDMSheetHandle materialHandle)
        : base(materialHandle)
      {
        // Converts the sheet values once for this user material item, using the category's cached
        // types.
        _displayProps = new DisplayProperties(matCat, materialHandle);
      }
    }
  }
}
