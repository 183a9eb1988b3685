using System;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.DesignerModel.Facade;

namespace LormeNix.Reporting.View.Selectors
{
    /// <summary>
    /// A template selector for Style Items.
    /// </summary>
    public class StyleGalleryTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Selects the template for Style Items.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The container.</param>
        /// <returns>The data template.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;

            DesignStyle definition = item as DesignStyle;

            object theTemplate;
            // A null, non-style or unnamed item gets the no-name template.
            if (definition == null || String.IsNullOrEmpty(definition.Name))
            {
                theTemplate = element.TryFindResource(ResourceKeys.NoNamedStyleTemplateKey);
            }
            else
            {
                theTemplate = element.TryFindResource(ResourceKeys.NamedStyleTemplateKey);
            }

            return theTemplate as DataTemplate;
        }
    }
}
