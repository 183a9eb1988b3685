using LormeNix.Common.UI.UserControls.Formulas;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Common.UI.TemplateSelectors
{
    /// <summary>
    /// Contains the selection logic for the datatemplateselector.
    /// </summary>
    public class FormulasDataProviderTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Selects the <see cref="DataTemplate.DataType"/> to use for displaying a col, formula, function, ect.
        /// </summary>
        /// <param name="item">Usually a string or a structure of a col, formula, function.</param>
        /// <param name="container">main contro that houses the data templates </param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Get the framelement.
            var frameworkElement = container as FrameworkElement;

            // If the framlework element is not null, rework the data and make it readable to the logic that controls what tempate to display for a col, formula, functions, ect.
            if (frameworkElement != null && item != null)
            {
                // DataProviderContainer is tested before string. Either match looks its template
                // up by resource key from the container upward, and FindResource throws if the key
                // is not defined.
                if (item is DataProviderContainer)
                {
                    return frameworkElement.FindResource("DataProviderContainerTemplate") as DataTemplate;
                }

                if (item is string)
                {
                    return frameworkElement.FindResource("StringTemplate") as DataTemplate;
                }
            }

            // A null container, a null item or any other item type gets no template from this
            // selector.
            return null;
        }
    }
}
