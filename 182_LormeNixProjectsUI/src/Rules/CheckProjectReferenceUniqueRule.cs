/*
 * Checks that a project reference is filled in and unique within the numbering system its facility
 * uses for project numbers. It works on the new-project tab and on the projects overview. The
 * numbering system is looked up by facility and CategoryType.ProjectNumber, and
 * NumberingSystemManagerBC.IsReferenceUnique makes the final decision using the project's
 * DatabaseId.
 */
namespace LormeNix.Projects.UI.Rules
{
  using System.Globalization;
  using System.Windows.Controls;
  using Administration.BusinessEntities.SystemConfiguration;
  using Administration.BusinessManagers.SystemConfiguration;
  using Foundation.UI.Validation.Rules;
  using Infrastructure.ManagerBC;
  using Infrastructure.Resources;
  using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
  using LormeNix.Projects.UI.Dialogs.JobCreator;
  using LormeNix.Projects.UI.Projects;

  /// <summary>
  /// Validation rule binding module used to check if reference is unique.
  /// </summary>
  public class CheckProjectReferenceUniqueRule : RequiredRule
  {
    /// <summary>
    /// Validates the specified value.
    /// </summary>
    /// <param name="value">The value to validate.</param>
    /// <param name="cultureInfo">The culture information.</param>
    /// <returns>A <see cref="ValidationResult"/> indicating whether the supplied value is valid or not.</returns>
    public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
    {
      NumberingSystem numberingSystem = null;
      Project project = null;

      var projectCreatorVM = this.Context.DataSource as NewProjectTabViewModel;
      // The manager is fetched once and used by both branches.
      var numberingSystemManagerBC = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>();
      if (projectCreatorVM != null)
      {
        // On the new-project tab the numbering system decides everything: with none, or with
        // System numbering, project stays null and any value passes.
        numberingSystem = numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(projectCreatorVM.Project.Facility, CategoryType.ProjectNumber);

        if (numberingSystem != null)
        {
          if (numberingSystem.NumberingMethod != NumberingMethod.System)
          {
            if (!base.DoValidate(value, cultureInfo).IsValid)
            {
              return new ValidationResult(false, Resource.Validation_FieldIsRequired);
            }

            project = projectCreatorVM.Project;
          }
        }
      }
      else
      {
        var scopeAndRevisionViewModel = this.Context.DataSource as ProjectsOverviewViewModel;
        if (scopeAndRevisionViewModel != null)
        {
          // On the overview the reference is required before the project's numbering system is
          // even looked up.
          if (!base.DoValidate(value, cultureInfo).IsValid)
          {
            return new ValidationResult(false, Resource.Validation_FieldIsRequired);
          }

          project = scopeAndRevisionViewModel.Project;
          if (project != null)
          {
            numberingSystem = numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.ProjectNumber);
          }
        }
      }

      if (project != null && numberingSystem != null)
      {
        // && binds tighter than ||, so an unchanged reference is checked only on the new-project
        // tab under Manual numbering. For example, in the overview a project with Reference "P-7"
        // and the value "P-7" passes without a lookup.
        if (project.Reference != value.ToString() || projectCreatorVM != null && numberingSystem.NumberingMethod == NumberingMethod.Manual)
        {
          if (!NumberingSystemManagerBC.IsReferenceUnique(numberingSystem, value.ToString(), project.DatabaseId))
          {
            return new ValidationResult(false, Resource.Validation_FieldIsUnique);
          }
        }
      }

      return ValidationResult.ValidResult;
    }
  }
}
