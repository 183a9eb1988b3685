/*
 * Lets XAML pick a data template by the runtime type of each bound item. The markup extension
 * holds an ObjectDataTemplateMap, which is set through the constructor or the TemplateMap
 * property. When the XAML is loaded, ProvideValue wraps that map in a private
 * DataTemplateSelector. For each item, that selector looks up the item's type name, falls back to
 * the map's default entry, and unwraps the DataTemplate from the ObjectDataProvider stored there.
 */
namespace LormeNix.Reporting.View.Selectors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    public class ContextualDataTemplateSelector : MarkupExtension
    {
        #region [ Private inner classes ]

        /// <summary>
        /// Keeps a reference to the map, not a copy, so entries added to the same map later are
        /// still seen by lookups.
        /// </summary>
        private class ContextMapDataTemplateSelector : DataTemplateSelector
        {
            private readonly ObjectDataTemplateMap _templateMap;

            public ContextMapDataTemplateSelector(ObjectDataTemplateMap templateMap)
            {
                _templateMap = templateMap;
            }

            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                DataTemplate result = null;
                // Uses the short type name without its namespace, so an item of type Customer
                // looks up the key "Customer". A null item gives a null key and goes straight to
                // the default entry.
                string contextKey = item?.GetType().Name;
                if (string.IsNullOrWhiteSpace(contextKey))
                {
                    contextKey = ObjectDataTemplateMap.DefaultTemplateContext;
                }

                object resultObject;

                // A key that is missing or maps to null falls through to the default entry. Each
                // hit is cast to ObjectDataProvider, and the result is null when its Data is not a
                // DataTemplate.
                if (_templateMap.TryGetValue(contextKey, out resultObject) && resultObject != null)
                {
                    result = ((System.Windows.Data.ObjectDataProvider)resultObject).Data as DataTemplate;
                }
                else if (_templateMap.TryGetValue(ObjectDataTemplateMap.DefaultTemplateContext, out resultObject) && resultObject != null)
                {
                    result = ((System.Windows.Data.ObjectDataProvider)resultObject).Data as DataTemplate;
                }

                return result;
            }
        }

        #endregion

        private ObjectDataTemplateMap _templateMap;

        #region [ Constructors ]

        public ContextualDataTemplateSelector()
        {
            
        }

        public ContextualDataTemplateSelector(ObjectDataTemplateMap templateMap)
        {
            _templateMap = templateMap;
        }

        #endregion

        #region [ Public properties ]

        public ObjectDataTemplateMap TemplateMap 
        {
            get
            {
                return _templateMap;
            }
            set
            {
                _templateMap = value;
            }
        }

        #endregion

        #region [ MarkupExtension implementation ]

        /// <summary>
        /// Returns null when no map has been set, so the target property gets no selector.
        /// Otherwise each evaluation creates a new selector around the same map.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_templateMap != null)
            {
                return new ContextMapDataTemplateSelector(_templateMap);
            }
            return null;
        }

        #endregion
    }
}
