/*
 * Checks that an output task's name is valid within the gallery selected in the edit view model by
 * asking the gallery manager. The check passes without calling the manager when the task is null,
 * no gallery is selected, or the name is null or empty.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;

namespace LormeNix.Reporting.UI.OutputTasks
{
    public class CheckOutputTaskNameUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // Context.DataSource is expected to be an EditOutputTaskViewModel; with any other
            // source the "as" cast yields null and the next line throws.
            var editOutputTaskViewModel = Context.DataSource as EditOutputTaskViewModel;
            OutputTask outputTask = editOutputTaskViewModel.OutputTask;
            ReportingOutputTaskGallery outputTaskGallery = editOutputTaskViewModel.SelectedGallery;

            if (outputTask != null && (outputTaskGallery != null && !String.IsNullOrEmpty(outputTask.Name)))
            {
                if (!ReportingOutputTaskGalleryManagerBC.IsTaskNameValid(outputTaskGallery, outputTask))
                {
                    //report the error
                    return new ValidationResult(false, Message);
                }
            }
            return ValidationResult.ValidResult;
        }
    }
}
