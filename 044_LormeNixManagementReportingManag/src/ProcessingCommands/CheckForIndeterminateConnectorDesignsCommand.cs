/*
 * Stops processing when the data provider's failing-connector-design query returns entities for
 * any structure in the selection. The selection is corrected first, and each data context part is
 * expanded into structure tuples. Each distinct structure id is then queried once. For the first
 * structure with results, a modal error box naming that structure is shown, and a
 * ProcessingAbortException ends the run. If no structure has results, an empty input value is
 * returned.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Drawing;
  using System.Linq;

  using LormeNix.Foundation.UI.Controls;
  using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
  using LormeNix.Infrastructure.ManagerBC;
  using LormeNix.Management.Reporting.DataAccess;
  using LormeNix.Management.Reporting.Entities;
  using LormeNix.Reporting.ReportEngine.DataCollation;
  using LormeNix.Reporting.ReportEngine.DataContext;
  using LormeNix.Reporting.ReportEngine.Exceptions;

  using ResourceHelper = LormeNix.Management.Reporting.Entities.ResourceHelper;
  /// <summary>
  /// This command displays a message when there are indeterminate connector designs and stops design generation.
  /// </summary>
  public class CheckForIndeterminateConnectorDesignsCommand : ProcessingCommand, IInteractiveCommand
  {
    #region public methods

    /// <summary>
    /// Initializes a new instance of the <see cref="CheckForIndeterminateConnectorDesignsCommand"/> class.
    /// </summary>
    public CheckForIndeterminateConnectorDesignsCommand() 
      : base(new Guid("D904F55E-344E-4941-A567-51A2459C8C79"),
             ResourceHelper.GetResourceString("Command_DisplayName_CheckForIndeterminateConnectorDesigns"), DataContextType.Structure,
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
      // Replaces the caller's selection with the corrected one before it is expanded, as the other
      // commands do.
      currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
     
      // Several data context parts can map to the same structure; this list makes each structure
      // id be queried at most once.
      var alreadyProcessedStructureIds = new List<long>();

      foreach (var dataContextPart in currentDataSelection)
      {
        // Each part can yield several (id, Item2, Item3) tuples; Item2 and Item3 are used only as
        // message arguments.
        foreach(var structureInfo in TransactionManager.DefaultInstance
          .ExecuteMethodInNonEntityBC<IEnumerable<Tuple<long, string, string>>, DataProviderBC>(
            DataProviderBC.CustomFunction.GetStructureInfoFromDataContextPart, new object[] { dataContextPart }))
        {
          var structureId = structureInfo.Item1;
          // List.Contains is a linear scan, so the cost of this check grows with the number of
          // distinct structures.
          if (!alreadyProcessedStructureIds.Contains(structureId))
          {
            var failedDesigns = TransactionManager.DefaultInstance
              .ExecuteMethodInNonEntityBC<IEnumerable<Tuple<Guid, long, string>>, DataProviderBC>(
                DataProviderBC.CustomFunction.GetChildEntitiesForAllAttachedConnectorDesignsFailing, new object[] { structureId });

            // Any returned entity is enough to stop; the entities themselves are not listed in the
            // message.
            if (failedDesigns.Any())
            {
               // OK-only box with the error icon and the structure's Item2 and Item3 formatted
               // into the message; null is passed for the remaining optional arguments.
               var messageBox = new MessageBoxEx(string.Format(
                              ResourceHelper.GetResourceString("CheckForIndeterminateConnectorDesignsCommand_IndeterminateDesignsMessage"),
                              structureInfo.Item2, structureInfo.Item3),
                              ResourceHelper.GetResourceString("CheckForIndeterminateConnectorDesignsCommand_IndeterminateDesignsTitle"),
                              null,
                              null,
                              MessageBoxExButton.OK,
                              SystemIcons.Error,
                              null,
                              null,
                              null,
                              null);

              // Blocks until the user dismisses the box; its result is ignored because OK is the
              // only choice.
              messageBox.ShowDialog();

              // Thrown right after the message, so structures later in the selection are not
              // checked and only the first failing one is reported.
              throw new ProcessingAbortException(ResourceHelper.GetResourceString("CheckForIndeterminateConnectorDesigns_ProcessingAborted"));
            }

            // Reached only for structures whose query returned nothing.
            alreadyProcessedStructureIds.Add(structureId);
          }
        }
      }

      // An empty string means the command passes no runtime input on.
      return string.Empty;
    }

    #endregion public methods
  }
}
