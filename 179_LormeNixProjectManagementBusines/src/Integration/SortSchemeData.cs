using System.Collections.Generic;
using LormeNix.SortEngine.Config.Entities;

namespace LormeNix.ProjectManagement.BusinessEntities.Integration
{
  /// <summary>
  /// Holds the scheme chosen for sorting together with the list of schemes offered. Nothing checks
  /// that the chosen scheme is one of that list, and both can be replaced after construction.
  /// </summary>
  public class SortSchemeData
  {
    #region Construction
    /// <summary>
    /// Initializes a new instance of the <see cref="SortSchemeData"/> class.
    /// </summary>
    /// <param name="sortScheme">The sort scheme to apply.</param>
    /// <param name="sortSchemes">The available sort schemes.</param>
    public SortSchemeData(SortScheme sortScheme, IEnumerable<SortScheme> sortSchemes)
    #endregion
    {
      _sortScheme = sortScheme;
      _sortSchemes = sortSchemes;
    }

    /// <summary>
    /// Gets or sets the SortScheme to apply. 
    /// </summary>
    public SortScheme SortScheme
    {
      get { return _sortScheme; }
      set { _sortScheme = value; }
    }

    /// <summary>
    /// Gets or sets the sort schemes.
    /// </summary>
    public IEnumerable<SortScheme> SortSchemes
    {
      get { return _sortSchemes; }
      set { _sortSchemes = value; }
    }

    #region Instance Variables
    private SortScheme _sortScheme;

    private IEnumerable<SortScheme> _sortSchemes;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="SortSchemeData"/> class with the scheme to
    /// apply as the only scheme offered (the auto grouping of part 156 gives no others).
    /// </summary>
    /// <param name="sortScheme">The sort scheme to apply.</param>
    public SortSchemeData(SortScheme sortScheme)
      : this(sortScheme, new[] { sortScheme })
    {
    }
  }
}
