/*
 * Builds the property grid's data models for the first selected object: one PropertyDataAccessor
 * per property edit handle that has a matching MaterialPropertyItem. Display units are cached by
 * property type id. The constructor fills the cache from the category's property definitions, and
 * BuildAccessors adds the scheme's default unit for types the category leaves out. Common material
 * items yield editable accessors, selector items are read-only when not modifiable, and any other
 * object yields an empty list. IndexPropertySorter orders accessors by the index assigned while
 * building.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.Windows.Controls.Grids;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using LormeNix.Foundation.Units;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.UserDefined
{
  public class PropertyDataAccessorFactory : IDataFactory
  {
    /// <summary>
    /// A null value is a cached "no display unit" and stops BuildAccessors from looking up a
    /// default.
    /// </summary>
    private readonly Dictionary<Guid, IExternalUnit> _displayUnits = new Dictionary<Guid, IExternalUnit>();

    #region Private Fields

    private UserMaterialCategoryHandle _materialCategory;
    private List<MaterialPropertyItem> _materialPropertyItems;
    private IEnumerable<Guid> _hiddenMaterialPropertyIds = Enumerable.Empty<Guid>();

    #endregion Private Fields

    #region Public Properties

    public IEnumerable<Guid> HiddenMaterialPropertyIds
    {
      get { return _hiddenMaterialPropertyIds; }
      set { _hiddenMaterialPropertyIds = value ?? Enumerable.Empty<Guid>(); }
    }
    #endregion Public Properties

    #region IDataFactory Implementation

    public PropertyDataAccessorFactory(UserMaterialCategoryHandle materialCategory, List<MaterialPropertyItem> materialPropertyItems)
    {
      _materialCategory = materialCategory;
      _materialPropertyItems = materialPropertyItems;

      UpdateDisplayUnitsCache();
    }

    private void UpdateDisplayUnitsCache()
    {
      _displayUnits.Clear();

      if (_materialCategory == null)
        return;

      foreach (PropertyDefinitionHandle property in _materialCategory.PropertyDefinitionCollection)
      {
        // A display unit type of -1 or less means no explicit unit and is cached as null; other
        // values are cast to ExternalUnits and converted.
        if (property.DisplayUnitType <= -1)
        {
          _displayUnits[property.PropertyTypeID] = null;
        }
        else
        {
          ExternalUnits unit = (ExternalUnits) property.DisplayUnitType;
          _displayUnits[property.PropertyTypeID] = unit.ToExternalUnit();
        }
      }
    }

    public IList<IDataModel> GetDataModels(IDataFactoryRequest request)
    {
      List<PropertyDataAccessor> accessors = null;

      // Only the first data object is examined. A null request switches on null, matches no case
      // and yields an empty list.
      switch (request?.DataObjects.Cast<object>().FirstOrDefault())
      {
        case CommonMaterialViewModel.MaterialItem materialItem:
          accessors = BuildAccessors(false, materialItem.Properties);
          break;

        case MaterialSelectorItem materialSelectorItem:
          accessors = BuildAccessors(!materialSelectorItem.IsModifiable, materialSelectorItem.Properties);
          break;
      }

      return accessors?.ToList<IDataModel>() ?? new List<IDataModel>();
    }
    #endregion IDataFactory Implementation

    private List<PropertyDataAccessor> BuildAccessors(bool isReadOnly, IEnumerable<PropertyEditHandle> properties)
    {
      var accessors = new List<PropertyDataAccessor>();
      short index = 0;
      foreach (PropertyEditHandle property in properties)
      {
        MaterialPropertyItem materialProperty = FindMaterialPropertyItem(property.PropertyTypeID);
        if (materialProperty != null)
        {
          IExternalUnit displayUnit;
          // For a type not in the cache, the current unit scheme's default is looked up and
          // cached, or null is cached when the item has no unit type. A negative unit type item is
          // neither looked up nor cached, which leaves displayUnit null.
          if (!_displayUnits.TryGetValue(property.PropertyTypeID, out displayUnit))
          {
            if (materialProperty.UnitType == null || materialProperty.UnitType.Item >= 0)
            {
              displayUnit = materialProperty.UnitType == null ? null : UnitsAPI.Instance.CurrentUnitScheme.GetDefaultExternalUnit(materialProperty.UnitType.Item);
              _displayUnits.Add(property.PropertyTypeID, displayUnit);
            }
          }

          // index advances only for matched properties, so accessors get 0, 1, 2 and so on in
          // handle order, even when some handles are skipped.
          var accessor = new PropertyDataAccessor(index++, property, materialProperty, displayUnit, isReadOnly);
          accessors.Add(accessor);  
        }
      }
      return accessors;
    }

    /// <summary>
    /// A class to sort the material properties by the index as set by the database.
    /// </summary>
    internal class IndexPropertySorter : IComparer<PropertyDataAccessor>, System.Collections.IComparer
    {
      // Index comparison, so just subtract.
      public int Compare(PropertyDataAccessor x, PropertyDataAccessor y)
      {
        // Both indexes are promoted to int before subtracting; a negative result puts x first.
        return x.Index - y.Index;
      }
      /// <summary>
      /// Compares the two values.
      /// </summary>
      /// <param name="x">The x parameter</param>
      /// <param name="y">The y parameter</param>
      /// <returns>x - y</returns>
      int System.Collections.IComparer.Compare(object x, object y)
      {
        return Compare(x as PropertyDataAccessor, y as PropertyDataAccessor);
      }
    }
    /// <summary>
    /// Linear search that returns the first item whose type id matches, or null when none does.
    /// </summary>
    private MaterialPropertyItem FindMaterialPropertyItem(Guid idPropertyType)
    {
      foreach (var materialProperty in _materialPropertyItems)
      {
        if (materialProperty.Type.Id == idPropertyType)
          return materialProperty;
      }
      return null;
    }
  }
}
