/*
 * Declares a service that checks whether an order transaction can be archived or restored and then
 * performs either action, reporting failure reasons and whether an audit step was canceled through
 * out parameters.
 */
namespace LormeNix.Projects.UI.Services
{
  using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
  using System;
  using System.Collections.Generic;

  public interface IArchiveRestoreService
  {
    Boolean CanArchiveOrderTransaction(OrderTransaction transaction, out IEnumerable<String>   reasonsForFailure);
    Boolean CanRestoreOrderTransaction(OrderTransaction transaction, out IEnumerable<String> reasonsForFailure);

    /// <summary>
    /// Only archiving takes an unattended flag; restoring has no such option.
    /// </summary>
    Boolean ArchiveOrderTransaction(OrderTransaction transaction, Boolean isInitialCall, Boolean unattendedArchive, out Boolean auditProcessCanceled, out IEnumerable<String> reasonsForFailure);
    Boolean RestoreOrderTransaction(OrderTransaction transaction, Boolean isInitialCall, out Boolean auditProcessCanceled, out IEnumerable<String> reasonsForFailure);
  }
}
