namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Sorts
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;

  using LormeNix.Management.Reporting.DataAccess.DataContext;
  using LormeNix.Management.Reporting.Entities;
  using LormeNix.Reporting.ReportEngine.DataCollation;
  using LormeNix.Reporting.ReportEngine.DataContext;
  using LormeNix.Foundation.Utilities.Comparers;

  using ResourceHelper = LormeNix.Management.Reporting.Entities.ResourceHelper;

  /// <summary>
  /// Sort that orders components by their project tree sort order, cached per selection in Prepare
  /// and read by Compare.
  /// </summary>
  public class StructureSortOrderSort : DataSort
  {
    private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
    private IList<Tuple<long,int,string>> _list;
    private SortSettings sortSettings = new SortSettings();

    #region public methods

    /// <summary>
    /// Initializes a new instance of the <see cref="StructureSortOrderSort"/> class.
    /// </summary>
    public StructureSortOrderSort()
      : base(new Guid("8E59FF88-854D-4E23-A9A4-9A4EC43B725D"),
             ResourceHelper.GetResourceString("SortName_StructureSortOrder"), DataContextType.Component, false)
    {
    }
    
    /// <summary>
    /// This method gets a list with items related with the current data selection for performance purposes and
    /// stores it for future use.
    /// </summary>
    /// <param name="itemsToBeSorted">Contains a list with items that should be extracted</param>
    /// <remarks>
    /// This method will be called once per selection and not for each item in the selection so a big gain 
    /// in performance is achieved especially when reading from a data source.
    /// </remarks>
    public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
    {
      // An empty list keeps Compare from working on a null list when Prepare receives an empty
      // selection.
      _list = new List<Tuple<long, int, string>>();
      // The project tree lookup only runs for a non-empty selection; one call covers the whole
      // selection rather than one per item.
      if (itemsToBeSorted.Any())
      {
        _list = DataProviderManagerBC.Instance.GetProjectTreeSortOrder(itemsToBeSorted);
      }
    }

    /// <summary>
    /// compares the values of the selected attribute for two data context parts which were extracted in advance using Prepare() method
    /// </summary>
    /// <param name="part1">first data context part to be compared</param>
    /// <param name="part2">second data context part to be compared</param>
    /// <returns>
    /// Value Description less than 0 - 'part1' is less than 'part2'
    /// 0 - 'part1' is equals to 'part2'
    /// greater than 0 - 'part1' is greater than 'part2' 
    /// </returns>
    public override int Compare(DataContextPart part1, DataContextPart part2)
    {
      // get sort orders from sorted list
      return sortSettings.CompareValues(_list, part1, part2);
    }

    #endregion public methods
  }
}
