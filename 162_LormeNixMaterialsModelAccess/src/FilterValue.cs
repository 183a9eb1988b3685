using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// Filter value class.
  /// </summary>
  public sealed class FilterValue : HandleBase
  {
    #region Fields

    /// <summary>
    /// One shared instance, so filters detect 'All' by reference rather than by value.
    /// </summary>
    private static readonly FilterValue _all =
      new FilterValue(Resource.FilterValue_All, "All");

    private string _displayValue = null;
    /// <summary>
    /// The internal value is fixed at construction; only the display text can change and raise an
    /// event.
    /// </summary>
    private readonly object _internalValue = null;

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor for the FilterValue class.
    /// </summary>
    /// <param name="displayValue">The display value.</param>
    /// <param name="internalValue">The internal value.</param>
    public FilterValue(string displayValue, object internalValue)
    {
      _displayValue = displayValue;
      _internalValue = internalValue;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// The filter value display value.
    /// </summary>
    public string DisplayValue
    {
      get { return _displayValue; }
      set
      {
        if (value != _displayValue)
        {
          _displayValue = value;
          OnPropertyChanged(nameof(DisplayValue));
        }
      }
    }

    /// <summary>
    /// The filter value internal value.
    /// </summary>
    public object InternalValue
    {
      get { return _internalValue; }
    }

    #endregion

    #region Internal Properties

    /// <summary>
    /// Static property 'all' filter value.
    /// </summary>
    internal static FilterValue All
    {
      get { return _all; }
    }

    #endregion
  }
}
