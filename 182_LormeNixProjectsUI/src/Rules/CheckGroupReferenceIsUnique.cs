/*
 * Checks that a group reference is filled in and not already taken, either in the add-group dialog
 * or on an existing group's view. The first phase collects the group, its numbering system and its
 * owning project, order transaction and structure. In the dialog these come from the dialog model;
 * on an existing group they are loaded through manager lookups chosen by group type. The second
 * phase asks NumberingSystemManagerBC whether the reference is unique in that numbering system,
 * and supplier groups are checked against their order transaction instead. Contexts that yield no
 * group pass.
 */
namespace LormeNix.Projects.UI.Rules
{
  using System.Globalization;
  using System.Windows.Controls;
  using LormeNix.Administration.BusinessEntities.SystemConfiguration;
  using LormeNix.Administration.BusinessManagers.SystemConfiguration;
  using LormeNix.Foundation.UI.Validation.Rules;
  using LormeNix.Infrastructure.Entity;
  using LormeNix.Infrastructure.ManagerBC;
  using LormeNix.Infrastructure.Resources;
  using LormeNix.ProjectManagement.BusinessEntities.Groups;
  using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
  using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
  using LormeNix.ProjectManagement.BusinessManagers.Groups;
  using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
  using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
  using LormeNix.Projects.UI.Dialogs;
  using LormeNix.Projects.UI.Groups;

  /// <summary>
  /// Validation rule binding module used to validate that the group reference is unique
  /// </summary>
  public class CheckGroupReferenceIsUnique : RequiredRule
  {
    /// <summary>
    /// Validates the specified value.
    /// <para />
    /// Returns <see cref="ValidationResult.ValidResult" /> if value is valid; otherwise returns <see cref="ValidationResult" /> with error message.
    /// </summary>
    /// <param name="value">The value to validate.</param>
    /// <param name="cultureInfo">The culture info.</param>
    /// <returns>A <see cref="ValidationResult" /> indicating whether the supplied value is valid or not</returns>
    public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
    {
      // These stay null unless a branch fills them, and the checks at the end run only on what was
      // found, so a missing group or numbering system lets the value pass.
      Group group = null;
      NumberingSystem numberingSystem = null;
      Project project = null;
      OrderTransaction orderTransaction = null;
      Structure structure = null;
      var groupEditorModel = this.Context.DataSource as AddGroupViewModel;
      if (groupEditorModel != null)
      {
        // The numbering method decides whether the user types the reference. A dialog with no
        // numbering system but a supplier group is treated as Manual. With neither, the method
        // stays null and nothing is checked.
        NumberingMethod? numberingMethod = null;
        numberingSystem = groupEditorModel.NumberingSystem;

        if (numberingSystem != null)
        {
          numberingMethod = numberingSystem.NumberingMethod;
        }
        else if (groupEditorModel.Group != null && groupEditorModel.Group.GroupType == GroupType.SupplierGroup)
        {
          numberingMethod = NumberingMethod.Manual;
        }

        // System-numbered references are neither required nor checked. For example, a Job group
        // whose numbering system uses System passes with any value, because group is never
        // assigned.
        if (numberingMethod != null && numberingMethod != NumberingMethod.System)
        {
          // The RequiredRule check runs before uniqueness, and its message is replaced by the
          // generic field-is-required text.
          if (!base.DoValidate(value, cultureInfo).IsValid)
          {
            return new ValidationResult(false, Resource.Validation_FieldIsRequired);
          }

          group = groupEditorModel.Group;
          structure = groupEditorModel.Structure;
          orderTransaction = groupEditorModel.OrderTransaction;
          project = groupEditorModel.Project;
        }
      }
      else
      {
        var groupViewModel = this.Context.DataSource as GroupViewModel;
        if (groupViewModel != null)
        {
          // On an existing group the reference is always required, whatever numbering method
          // applies.
          if (!base.DoValidate(value, cultureInfo).IsValid)
          {
            return new ValidationResult(false, Resource.Validation_FieldIsRequired);
          }

          var numberingSystemManagerBC = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>();
          group = groupViewModel.Group;
          if (group != null)
          {
            var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            var projectManagerBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
            // Each group type finds its project in its own way and maps to its own numbering
            // category. Job and CustomerJob groups sit directly under a project, quotes under a
            // structure, and purchase orders under an order transaction.
            if (group.GroupType == GroupType.Job || group.GroupType == GroupType.CustomerJob)
            {
              project = projectManagerBC.Get(group.GroupContainerId);
              if (project != null)
              {
                if (group.GroupType == GroupType.Job)
                {
                  numberingSystem = numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.JobNumber);
                }
                else
                {
                  numberingSystem = numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.CustomerJobNumber);
                }
              }
            }
            else if (group.GroupType == GroupType.Quote || group.GroupType == GroupType.CustomerQuote)
            {
              // For quotes the container is a structure, from which the order transaction and then
              // the project are derived.
              structure = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().Get(group.GroupContainerId);
              orderTransaction = StructureManagerBC.GetOrderTransaction(structure);
              project = projectManagerBC.GetProjectByOrderTransaction(orderTransaction);
              if (project != null)
              {
                if (group.GroupType == GroupType.Quote)
                {
                  numberingSystem = numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.QuoteNumber);
                }
                else if (group.GroupType == GroupType.CustomerQuote)
                {
                  numberingSystem = numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.CustomerQuoteNumber);
                }
              }
            }
            else if (group.GroupType == GroupType.CutSheetRelease)
            {
              var cache = EntityCacheFactory.Instance.GetCache<Structure>();
              structure = cache.GetValue(group.GroupContainerId);
              // When the container id matches no cached structure, the structure is taken from the
              // container of the parent StructureDeliveryGroup instead.
              if (structure == null)
              {
                var group1 = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetParent(group) as StructureDeliveryGroup;
                structure = cache.GetValue(group1.GroupContainerId);
              }

              orderTransaction = StructureManagerBC.GetOrderTransaction(structure);
              project = projectManagerBC.GetProjectByOrderTransaction(orderTransaction);
              // As in the other branches, the numbering system is resolved only when a project is found.
              if (project != null)
              {
                numberingSystem = numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.CutSheetReleaseNumber);
              }
            }
            else if (group.GroupType == GroupType.PurchaseOrder)
            {
              orderTransaction = orderTransactionManagerBC.Get(group.GroupContainerId);
              project = projectManagerBC.GetProjectByOrderTransaction(orderTransaction);
              if (project != null)
              {
                numberingSystem = numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.PoNumber);
              }
            }
            else if (group.GroupType == GroupType.SupplierGroup)
            {
              // Supplier groups get no numbering system here, so they skip the numbering check and
              // reach the supplier-group check below.
              orderTransaction = orderTransactionManagerBC.Get(group.GroupContainerId);
            }
          }
        }
      }

      if (group != null && numberingSystem != null)
      {
        // && binds tighter than ||, so the check runs when the reference changed, or always in the
        // dialog under Manual numbering. For example, an existing Quote group with Reference
        // "Q-10" and the value "Q-10" skips this block and then passes.
        if (group.Reference != value.ToString() || groupEditorModel != null && numberingSystem.NumberingMethod == NumberingMethod.Manual)
        {
          // The group's DatabaseId is passed with the project, order transaction and structure
          // ids, using null ids where no order transaction or structure was resolved.
          if (!NumberingSystemManagerBC.IsReferenceUnique(numberingSystem, value.ToString(), group.DatabaseId, project.Id, orderTransaction?.Id, structure?.Id))
          {
            return new ValidationResult(false, Resource.Validation_FieldIsUnique);
          }

          // Once the numbering check has run, the supplier-group check below is skipped.
          return ValidationResult.ValidResult;
        }
      }

      if (group != null && group.GroupType == GroupType.SupplierGroup)
      {
        // In the dialog a supplier reference is always checked; on an existing group it is checked
        // only when it differs from the stored reference.
        if (group.Reference != value.ToString() || groupEditorModel != null)
        {
          if (!OrderTransactionManagerBC.IsSupplierGroupReferenceUnique(orderTransaction, group, value.ToString()))
          {
            return new ValidationResult(false, Resource.Validation_FieldIsUnique);
          }
        }
      }

      return ValidationResult.ValidResult;
    }
  }
}
