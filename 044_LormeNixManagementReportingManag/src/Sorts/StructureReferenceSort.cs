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
  /// Sort that orders components by the common entity reference looked up once per selection in
  /// Prepare; Compare only reads that cached list.
  /// </summary>
  public class StructureReferenceSort : DataSort
  {
    private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
    private IList<Tuple<long,string>> _list;
    private SortSettings sortSettings = new SortSettings();

    #region public methods

    /// <summary>
    /// Initializes a new instance of the <see cref="StructureReferenceSort"/> class.
    /// </summary>
    public StructureReferenceSort()
      : base(new Guid("707B9177-DC6A-4E8D-91EC-AAE9538A4D55"),
             ResourceHelper.GetResourceString("SortName_StructureReference"), DataContextType.Component, false)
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
      // Start from an empty list so Compare has a non-null list even when the selection is empty
      // and no lookup is made.
      _list = new List<Tuple<long, string>>();
      // Skip the data-provider call for an empty selection; the lookup is only worth running when
      // there is something to sort.
      if (itemsToBeSorted.Any())
      {
        _list = DataProviderManagerBC.Instance.GetCommonEntityReference(itemsToBeSorted);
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
      return sortSettings.Compare(_list, part1,part2);
    }

    #endregion public methods

  }
}
