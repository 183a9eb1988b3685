/*
 * Checks that a task gallery's display name key is unique by asking the gallery manager. The check
 * passes without calling the manager when the gallery is null or its key is null or empty.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;

namespace LormeNix.Reporting.UI.OutputTasks
{
    public class CheckTaskGalleryNameUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate (object value, CultureInfo cultureInfo)
        {
            // The data source must be an EditOutputTaskGalleryViewModel; otherwise the "as" cast
            // yields null and reading TaskGallery throws.
            ReportingOutputTaskGallery reportingOutputTaskGallery = (Context.DataSource as EditOutputTaskGalleryViewModel).TaskGallery;

            if ( reportingOutputTaskGallery != null && !String.IsNullOrEmpty(reportingOutputTaskGallery.DisplayNameKey))
            {
                if ( !ReportingOutputTaskGalleryManagerBC.IsGalleryDisplayNameKeyUnique(reportingOutputTaskGallery))
                {
                    //report the error
                    return new ValidationResult(false, Message);
                }
            }
            return ValidationResult.ValidResult;
        }
    }
}
