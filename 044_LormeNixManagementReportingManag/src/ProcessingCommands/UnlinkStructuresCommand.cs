/*
 * Unlinks each selected structure from its order transaction and saves the change. Structure rows
 * come from the data provider for the corrected selection. For each row, the order manager
 * supplies a cloned order transaction, and the structure is found in it by database id. The
 * structure manager then unlinks it, and the transaction is saved only when no broken rules come
 * back. The method returns true even when some unlinks were refused.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;

  using LormeNix.Foundation.Validation;
  using LormeNix.Infrastructure.Entity;
  using LormeNix.Infrastructure.ManagerBC;

  using LormeNix.Management.Reporting.DataAccess.DataContext;
  using LormeNix.Management.Reporting.Entities;
  using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
  using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
  using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
  using LormeNix.Reporting.ReportEngine.DataCollation;
  using LormeNix.Reporting.ReportEngine.DataContext;

  using structManagerBC = LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureManagerBC;
  using orderManagerBC=LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.OrderTransactionManagerBC;
  using projManagerBC = LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.ProjectManagerBC;

  using ResourceHelper = LormeNix.Management.Reporting.Entities.ResourceHelper;

  /// <summary>
  /// This command returns true/false based on whether a structure has been unlinked from a placemet in the current order transaction.
  /// </summary>
  public class UnlinkStructuresCommand : ProcessingCommand
  {
    #region public methods

    /// <summary>
    /// Passes true as the last base argument, where the other processing commands here pass false.
    /// </summary>
    public UnlinkStructuresCommand()
      : base(new Guid("BE3E7DDE-D40C-4B07-95FF-5DF520DC0620"),
             ResourceHelper.GetResourceString("Command_DisplayName_UnlinkStructures"), DataContextType.Structure,
             ProcessingCommandRunningMode.StaticPerRun, true)
    {
    }

    /// <summary>
    /// Executes the command with specified data.
    /// </summary>
    /// <param name="configurationData">The Serialized string representing a command.</param>
    /// <param name="runtimeInputValue">The Runtime input value this value is not used by this command.</param>
    /// <param name="currentDataSelection">The current data selection.</param>
    /// <returns>True is the execution performed successfully; false otherwise.</returns>
    public override bool Execute(string configurationData, string runtimeInputValue, 
                                 ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
      // No query parameters are added; the structure rows are requested for the corrected
      // selection only.
      var structData =DataProviderManagerBC.Instance.GetStructureDataSet(currentDataSelection, new System.Collections.Generic.List<System.Tuple <LormeNix.Management.Reporting.Entities.QueryParameterObjectEnum,object>> ());

      // The managers are fetched once and reused for every structure row.
      var structureManager = ManagerBCMapper.Instance.GetManagerBC<structManagerBC, Structure>();
      var orderManager = ManagerBCMapper.Instance.GetManagerBC<orderManagerBC, OrderTransaction>();
      var projectManager = ManagerBCMapper.Instance.GetManagerBC<projManagerBC, Project>();
      var cloneFlag = false;

      foreach (var structureData in structData)
      {
        var project = projectManager.Get(Guid.Empty, structureData.ProjectsId, false);
        // Each row loads its order transaction again, so two structures from the same transaction
        // are unlinked and saved in separate passes.
        var orderTransaction=orderManager.GetClonedOrderTransaction(structureData.OrderTransactionId,
                                                                    out cloneFlag, Guid.Empty, true, true, true);

        // First throws InvalidOperationException if the clone holds no structure with this
        // database id; that exception ends the command and skips the remaining rows.
        var structure=orderTransaction.Structures.First(x=>x.DatabaseId==structureData.Id);
       
        // Acts on the structure taken from the clone; the clone is written back only by the Update
        // below.
        IList<BrokenRule> orderTransactionErrors = structureManager.UnlinkStructure(structure); 
        // A null or empty error list counts as success; any broken rule drops the change for this
        // structure without stopping the loop.
        if (orderTransactionErrors == null || !orderTransactionErrors.Any())
        {
          orderManager.Update(orderTransaction);
        }
      }
      // Returns true however many unlinks were refused.
      return true;
    }

    #endregion public methods
  }
}
