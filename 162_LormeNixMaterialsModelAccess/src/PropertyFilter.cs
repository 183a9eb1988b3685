using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// Property filter class.
  /// </summary>
  public sealed class PropertyFilter : HandleBase
  {
    #region Delegates

    /// <summary>
    /// Delegate for an include test.
    /// </summary>
    /// <param name="material">The material handle.</param>
    /// <param name="filterValue">The filter value to test.</param>
    /// <returns>True if the material is to be included.</returns>
    public delegate bool IncludeTestDelegate(MaterialHandle material, object filterValue);

    #endregion

    #region Fields

    private readonly IncludeTestDelegate _includeTest = null;
    private readonly MaterialPropertyType _type;
    /// <summary>
    /// After construction the first entry is always the shared 'All' value, unless Values is
    /// replaced.
    /// </summary>
    private List<FilterValue> _values = null;
    private FilterValue _selectedValue = null;

    #endregion

    #region Public Properties

    /// <summary>
    /// The property filter type.
    /// </summary>
    public MaterialPropertyType Type
    {
      get { return _type; }
    }

    /// <summary>
    /// List of filter values.
    /// </summary>
    public List<FilterValue> Values
    {
      get { return _values; }
      set
      {
        // A reference check, so setting the same list again raises no event even if its contents
        // changed.
        if (!ReferenceEquals(value, _values))
        {
          _values = value;
          OnPropertyChanged(nameof(Values));
        }
      }
    }

    /// <summary>
    /// Property filter selected value property.
    /// </summary>
    public FilterValue SelectedValue
    {
      get { return _selectedValue; }
      set
      {
        if (!ReferenceEquals(value, _selectedValue))
        {
          _selectedValue = value;
          OnPropertyChanged(nameof(SelectedValue));
        }
      }
    }

    /// <summary>
    /// Has filter value, i.e. is it 'All'.
    /// </summary>
    public bool HasFilterValue
    {
      // Null and 'All' both count as having no filter.
      get { return (_selectedValue != null && !ReferenceEquals(_selectedValue, FilterValue.All)); }
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Selected filter value property.
    /// </summary>
    private object SelectedInternalValue
    {
      get
      {
        if (_selectedValue == null) { return null; }

        return _selectedValue.InternalValue;
      }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor for the PropertyFilter class.
    /// </summary>
    /// <param name="type">The property filter type.</param>
    /// <param name="values">Collection of filter values.</param>
    /// <param name="includeTest">Include delegate to test for include.</param>
    public PropertyFilter(MaterialPropertyType type, IEnumerable<FilterValue> values, IncludeTestDelegate includeTest)
    {
      _type = type;
      _values = new List<FilterValue>();
      _values.Add(FilterValue.All);
      // Passing null for values throws here.
      _values.AddRange(values);
      _selectedValue = FilterValue.All;
      _includeTest = includeTest;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns true if a material is to be included.
    /// </summary>
    /// <param name="material">The material handle.</param>
    /// <returns>True if to be included.</returns>
    public bool Include(MaterialHandle material)
    {
      // Include reads the selected value without a null check, so it throws if SelectedValue was
      // set to null. Under 'All', the delegate gets the string "All" as its value.
      return _includeTest(material, _selectedValue.InternalValue);
    }

    #endregion
  }
}
