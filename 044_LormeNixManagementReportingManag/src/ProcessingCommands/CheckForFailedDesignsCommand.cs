namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;

  using LormeNix.Infrastructure.ManagerBC;
  using LormeNix.Management.Reporting.DataAccess;
  using LormeNix.Management.Reporting.Entities;
  using LormeNix.Reporting.ReportEngine.DataCollation;
  using LormeNix.Reporting.ReportEngine.DataContext;
  using LormeNix.Reporting.ReportEngine.Exceptions;

  using ResourceHelper = LormeNix.Management.Reporting.Entities.ResourceHelper;

  /// <summary>
  /// This command displays a GUI to present the failed designs and selecting/de-selecting.
  /// </summary>
  public class CheckForFailedDesignsCommand : ProcessingCommand, IInteractiveCommand
  {
    #region public methods

    /// <summary>
    /// Initializes a new instance of the <see cref="CheckForFailedDesignsCommand"/> class.
    /// </summary>
    public CheckForFailedDesignsCommand() 
      : base(new Guid("216E360B-E486-4B62-B012-12DA4FD99D6D"),
             ResourceHelper.GetResourceString("Command_DisplayName_CheckForFailedDesigns"), DataContextType.Structure,
             ProcessingCommandRunningMode.StaticPerRun, false)
    {
    }

    /// <summary>
    /// Selects the input value.
    /// </summary>
    /// <param name="configurationData">The configuration data.</param>
    /// <param name="initialInputValue">The initial value to be used for the user input.</param>
    /// <param name="currentDataSelection">The current data selection.</param>
    /// <returns>
    /// The selected value.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">The item cannot be null.</exception>
    public string SelectInputValue(string configurationData, string initialInputValue, 
                                   ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      // Once per run, asks the user which failing designs to leave out and encodes the choice as
      // the runtime input value.
      currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
      var itemsToExclude = new List<Tuple<Guid, long>>();
      // A structure reached through several selected parts is checked and shown only once.
      var alreadyProcessedStructureIds = new List<long>();

      foreach (var dataContextPart in currentDataSelection)
      {
        foreach(var structureInfo in TransactionManager.DefaultInstance
          .ExecuteMethodInNonEntityBC<IEnumerable<Tuple<long, string, string>>, DataProviderBC>(
            DataProviderBC.CustomFunction.GetStructureInfoFromDataContextPart, new object[] { dataContextPart }))
        {
          var structureId = structureInfo.Item1;
          if (!alreadyProcessedStructureIds.Contains(structureId))
          {
            var entityIds = TransactionManager.DefaultInstance
              .ExecuteMethodInNonEntityBC<IEnumerable<Tuple<Guid, long, string>>, DataProviderBC>(
                DataProviderBC.CustomFunction.GetChildTrussIdAndReferenceForFailingTrussDesigns, new object[] { structureId });

            // No dialog is shown for a structure without failing designs; it is still marked
            // processed.
            if (entityIds.Any())
            {
              var view = new CheckForFailedDesignsWindow();
              var viewModel = new CheckForFailedDesignsViewModel(entityIds, structureInfo);
              view.DataContext = viewModel;
              // ShowDialog returns null or false on Cancel or close; both abort the whole run, not
              // just this structure.
              var dialogResult = view.ShowDialog();
              if (dialogResult.GetValueOrDefault(false))
              {
                // Only the unchecked items are added; checked items stay in the output.
                itemsToExclude.AddRange(viewModel.ExcludedItemIds);
              }
              else
              {
                throw new ProcessingAbortException(ResourceHelper.GetResourceString("Command_ProcessingCanceled"));
              }
            }

            alreadyProcessedStructureIds.Add(structureId);
          }
        }
      }

      // Tuple.ToString yields "(guid, id)", so two exclusions look like "(g1, 5)#(g2, 7)"; Execute
      // parses this format.
      return string.Join("#", itemsToExclude);
    }

    /// <summary>
    /// Executes the command with specified data.
    /// </summary>
    /// <param name="configurationData">The Serialized string representing a command.</param>
    /// <param name="runtimeInputValue">The Comma delimited string of selected items.</param>
    /// <param name="currentDataSelection">The current data selection.</param>
    /// <returns>
    /// Returns true.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">The item cannot be null.</exception>
    public override bool Execute(string configurationData, string runtimeInputValue, 
                                 ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      // Rebuilds the exclusion list from the string made by SelectInputValue and hands it to the
      // data provider.
      currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
      var excludedItems = new List<Tuple<Guid, long>>();

      if (!string.IsNullOrWhiteSpace(runtimeInputValue))
      {
        // "#" separates the tuples; blank or whitespace input leaves the exclusion list empty.
        var items = runtimeInputValue.Split('#');
        if (items != null)
        {
          foreach (var item in items)
          {
            // Splitting on brackets and commas turns "(g1, 5)" into "g1" and " 5"; long.TryParse
            // accepts the leading space.
            var subItems = item.Split(new[] { '(', ',', ')' }, StringSplitOptions.RemoveEmptyEntries);
            Guid id;
            long dbId;
            // An entry that fails either parse is dropped without error.
            if (Guid.TryParse(subItems[0], out id) && long.TryParse(subItems[1], out dbId))
            {
              excludedItems.Add(new Tuple<Guid, long>(id, dbId));
            }
          }
        }
      }

      // Called even with an empty list, so the exclusion list is always reset by this run's
      // choice.
      DataProviderManagerBC.Instance.PopulateItemsToExcludeList(excludedItems);

      return true;
    }

    #endregion public methods
  }
}
