/*
 * Validates a structure reference entered in one of three screens, chosen by the type of the
 * validation context's data source: the new-structure tab, the reference prompt or the structures
 * overview. Each branch first applies the base required check. It then collects the structure
 * being edited, its order transaction, project and numbering system. The new-structure tab also
 * rejects a reference repeated within its own batch. The reference is checked for uniqueness
 * through NumberingSystemManagerBC only when all four values are found. Any other data source
 * gives a valid result.
 */
using System.Linq;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Dialogs.JobCreator;
using LormeNix.Projects.UI.Structures;

namespace LormeNix.Projects.UI.Rules
{
    public class CheckStructureReferenceUniqueRule : RequiredRule
    {
        public override ValidationResult DoValidate(
            object value,
            System.Globalization.CultureInfo cultureInfo
        )
        {
            NumberingSystem numberingSystem = null;
            Project project = null;
            OrderTransaction orderTransaction = null;
            Structure currentStructure = null;

            var newStructureTabViewModel = this.Context.DataSource as NewStructureTabViewModel;
            var referencePromptViewModel = this.Context.DataSource as ReferencePromptViewModel;
            var structuresOverviewViewModel =
                this.Context.DataSource as StructuresOverviewViewModel;
            // When the numbering system is missing or automatic, none of the checks below run and
            // the value passes.
            if (newStructureTabViewModel != null)
            {
                // Performance optimization to avoid doing validation when automatic numbering is used.
                numberingSystem = newStructureTabViewModel.NumberingSystem;
                if (
                    numberingSystem != null
                    && numberingSystem.NumberingMethod != NumberingMethod.Automatic
                )
                {
                    if (!base.DoValidate(value, cultureInfo).IsValid)
                    {
                        return new ValidationResult(false, Resource.Validation_FieldIsRequired);
                    }

                    if ((value != null) && ((value.ToString().Trim()).Length > 0))
                    {
                        string reference = value.ToString().Trim();
                        int referenceCount = 0;

                        // Compares the trimmed value with each batch structure's reference. One
                        // match is allowed and two or more fail. For example, references A, A, B
                        // with the input "A " give a count of 2 and the unique-field error.
                        foreach (Structure structure in from x in newStructureTabViewModel.StructureModels
                                                        select x.Structure)
                        {
                            if (structure.Reference == reference)
                            {
                                referenceCount++;
                            }
                        }

                        if (referenceCount > 1)
                        {
                            return new ValidationResult(false, Resource.Validation_FieldIsUnique);
                        }
                    }

                    // DataItem must be a NewStructureModel here; its structure is the one whose
                    // reference is being validated.
                    currentStructure = (this.DataItem as NewStructureModel).Structure;
                    orderTransaction = newStructureTabViewModel.OrderTransaction;
                    project = newStructureTabViewModel.Project;
                }
            }
            else if (referencePromptViewModel != null)
            {
                numberingSystem = referencePromptViewModel.NumberingSystem;
                // Without a numbering system, the prompt skips even the required check.
                if (numberingSystem != null)
                {
                    if (!base.DoValidate(value, cultureInfo).IsValid)
                    {
                        return new ValidationResult(false, Resource.Validation_FieldIsRequired);
                    }

                    currentStructure = referencePromptViewModel.Structure;
                    orderTransaction = referencePromptViewModel.OrderTransaction;
                    project = ManagerBCMapper
                        .Instance.GetManagerBC<ProjectManagerBC, Project>()
                        .GetProjectByOrderTransaction(orderTransaction);
                }
            }
            else if (structuresOverviewViewModel != null)
            {
                // The overview always applies the required check. It looks up the numbering system
                // from the project's facility for the Structure category. If no project is found,
                // the numbering system stays null and the uniqueness query is skipped.
                if (!base.DoValidate(value, cultureInfo).IsValid)
                {
                    return new ValidationResult(false, Resource.Validation_FieldIsRequired);
                }

                currentStructure = structuresOverviewViewModel.Structure;
                orderTransaction = structuresOverviewViewModel.OrderTransaction;
                project = ManagerBCMapper
                    .Instance.GetManagerBC<ProjectManagerBC, Project>()
                    .GetProjectByOrderTransaction(orderTransaction);

                if (project != null)
                {
                    numberingSystem = ManagerBCMapper
                        .Instance.GetManagerBC<
                            NumberingSystemManagerBC,
                            NumberingSystem
                        >()
                        .GetNumberingSystemUsedForGeneratingReference(
                            project.Facility,
                            CategoryType.Structure
                        );
                }
            }

            if (
                (currentStructure != null)
                && (orderTransaction != null)
                && (numberingSystem != null)
                && (project != null)
            )
            {
                // The query runs when the value differs from the stored reference. Outside the
                // overview, it also runs when numbering is manual, even if the value is unchanged.
                // For example, in the overview a stored S-1 entered again as S-1 is not queried,
                // while the prompt with manual numbering queries it anyway.
                if (
                    currentStructure.Reference != value.ToString()
                    || (
                        (structuresOverviewViewModel == null)
                        && (numberingSystem.NumberingMethod == NumberingMethod.Manual)
                    )
                )
                {
                    // A false answer from the manager becomes the unique-field error; a true
                    // answer leaves the value valid.
                    if (
                        !NumberingSystemManagerBC.IsReferenceUnique(
                            numberingSystem,
                            value.ToString(),
                            currentStructure.DatabaseId,
                            project.Id,
                            orderTransaction.Id,
                            currentStructure.Id
                        )
                    )
                    {
                        return new ValidationResult(false, Resource.Validation_FieldIsUnique);
                    }
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
