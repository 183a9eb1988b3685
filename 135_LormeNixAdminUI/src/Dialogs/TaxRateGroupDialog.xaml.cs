/*
 * Two WPF template selectors let one list column show either a tax rate type or a tax rate group
 * assignment. Each picks a resource key from the row item's runtime type and looks up that
 * template from the container element's resources. An item of any other type, or a key that is not
 * found, yields null.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Admin.UI.Dialogs
{
    class TaxRateGroupNameTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // An empty key marks an item of neither type, and the lookup is then skipped.
            string templateKey = string.Empty;

            if (item is TaxRateGroupType)
            {
                templateKey = "TaxRateTypeNameDataTemplate";
            }
            else if (item is TaxRateGroupAssignment)
            {
                templateKey = "TaxRateGroupNameDataTemplate";
            }

            FrameworkElement element = container as FrameworkElement;
            DataTemplate template = null;
            if (!string.IsNullOrEmpty(templateKey))
            {
                // TryFindResource checks that the key exists first, so a missing key gives null
                // instead of the exception FindResource throws.
                if (element.TryFindResource(templateKey) != null)
                {
                    template = (DataTemplate)element.FindResource(templateKey);
                }
            }
            return template;
        }
    }

    /// <summary>
    /// Same lookup as the name selector, using the keys for the IsActive column's templates.
    /// </summary>
    class TaxRateGroupIsActiveTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            string templateKey = string.Empty;
            if (item is TaxRateGroupType)
            {
                templateKey = "TaxRateTypeIsActiveDataTemplate";
            }
            else if (item is TaxRateGroupAssignment)
            {
                templateKey = "TaxRateGroupIsActiveDataTemplate";
            }

            FrameworkElement element = container as FrameworkElement;
            DataTemplate template = null;
            if (!string.IsNullOrEmpty(templateKey))
            {
                if (element.TryFindResource(templateKey) != null)
                {
                    template = (DataTemplate)element.FindResource(templateKey);
                }
            }

            return template;
        }
    }
}
