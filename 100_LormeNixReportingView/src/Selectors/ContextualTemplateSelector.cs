using System;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using System.Windows.Markup;

namespace LormeNix.Reporting.View.Selectors
{
    /// <summary>
    /// A Blend friendly template selector.
    /// </summary>
    public class ContextualTemplateSelector : MarkupExtension
    {
        private DataTemplateMap _templateMap;

        /// <summary>
        /// Parameterless constructor for XAML; TemplateMap must then be set, or ProvideValue yields
        /// null.
        /// </summary>
        public ContextualTemplateSelector()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextualTemplateSelector"/> class.
        /// </summary>
        /// <param name="templateMap">A collection of template ContextStrings paired with template resource keys.</param>
        public ContextualTemplateSelector(DataTemplateMap templateMap)
        {
            _templateMap = templateMap;
        }

        /// <summary>
        /// Gets or sets the template map.
        /// </summary>
        /// <value>The template map.</value>
        public DataTemplateMap TemplateMap
        {
            get { return _templateMap;}
            set { _templateMap = value; }
        }

        /// <summary>
        /// Provides the data template selector for the template map.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <returns>A data template selector, or null when no template map is set.</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The selector holds the same map instance, so later changes to the map affect a
            // selector already handed out.
            if (_templateMap != null)
            {
                return new ContextMapTemplateSelector(_templateMap);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A template selector that applies element context to select a template.
        /// </summary>
        private class ContextMapTemplateSelector : DataTemplateSelector
        {
            private DataTemplateMap _templateMap;
            
            public ContextMapTemplateSelector(DataTemplateMap templateMap)
            {
                _templateMap = templateMap;
            }

            /// <summary>
            /// Selects the template for the item it's container and context.
            /// If no matching context is available the default context template is returned.
            /// </summary>
            /// <param name="item">The item.</param>
            /// <param name="container">The container.</param>
            /// <returns>The template.</returns>
            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                // Unlike FindResource, TryFindResource returns null for a missing key, so an
                // unresolved resource gives a null template instead of an exception.
                FrameworkElement element = container as FrameworkElement;
                DataTemplate template = null;

                // Grab the context from the item passed to the selector
                string itemContext = item != null ? item.ToString() : null;

                // If there is no context then use the default one
                if (string.IsNullOrWhiteSpace(itemContext))
                {
                    itemContext = DataTemplateMap.DefaultTemplateContext;
                }

                // Look for a resource that matches the Item context
                string actionContext;
                // A key present with a null value is treated as missing and falls through to the
                // default entry.
                if (_templateMap.TryGetValue(itemContext, out actionContext) &&
                    actionContext != null)
                {
                    template = element.TryFindResource(actionContext) as DataTemplate;
                }

                else if (_templateMap.TryGetValue(DataTemplateMap.DefaultTemplateContext, out actionContext) && actionContext != null)
                {
                    template = element.TryFindResource(actionContext) as DataTemplate;
                }

                // Return the template
                return template;
            }
        }
    }
}
