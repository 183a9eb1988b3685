using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Foundation.UI.Helpers
{
    /// <summary>
    /// Reads or writes a value through a property path using a throw-away WPF binding, without
    /// needing a visual element.
    /// </summary>
    public class BindingHelper
    {
        #region Public Methods

        /// <param name="container">
        /// The object to be used as Source of the binding
        /// </param>
        /// <param name="propertyPath">
        /// A path of properties to be included in the created Binding (used as the Path property of the Binding class). 
        /// Examples are "ClientID", "Client.InvoiceList.Count", etc.
        /// </param>
        /// <param name="converter">
        /// The converter to be used in the created Binding
        /// </param>
        /// <param name="converterParameter">
        /// The converter parameter to be used in the created Binding
        /// </param>
        public static object GetValue(object container, string propertyPath, IValueConverter converter, object converterParameter)
        {
            Binding binding = new Binding(propertyPath)
            {
                Source = container,
                Converter = converter,
                ConverterParameter = converterParameter,
                Mode = BindingMode.OneTime
            };

            // A plain DependencyObject is enough to host the binding; it is not in any tree, so
            // ElementName or RelativeSource paths cannot resolve.
            DependencyObject dummy = new DependencyObject();
            BindingOperations.SetBinding(dummy, DummyProperty, binding);

            var result = dummy.GetValue(DummyProperty);

            // Clears the binding so the source is no longer referenced by the temporary object.
            BindingOperations.ClearAllBindings(dummy);

            return result;
        }

        /// <param name="container">
        /// The object to be used as Source of the binding
        /// </param>
        /// <param name="propertyPath">
        /// The direct name of a property to be set. If this string contains '.' character, the assumption will be that 
        /// there are multiple properties included and that the container will not be the object in which the property will be set directly.
        /// 
        /// Examples are "ClientID", "Client.PostalCode" (the latter will set PostalCode property of the Client object which is a direct child 
        /// of the container.)
        /// </param>
        /// <param name="converter">
        /// The converter to be used in the created Binding
        /// </param>
        /// <param name="converterParameter">
        /// The converter parameter to be used in the created Binding
        /// </param>
        /// <param name="value">
        /// Value to be set on the defined object
        /// </param>
        public static void SetValue(object container, string propertyPath, IValueConverter converter, object converterParameter, object value)
        {
            string actualPropertyName, actualContainerPath;

            // Splits at the last dot: "Client.PostalCode" gives container path "Client" and
            // property "PostalCode". A leading dot (idx 0) is treated as having no container path.
            int idx = propertyPath.LastIndexOf('.');
            if (idx > 0)
            {
                actualPropertyName = propertyPath.Substring(idx + 1);
                actualContainerPath = propertyPath.Substring(0, idx);
            }
            else
            {
                actualPropertyName = propertyPath;
                // An empty path makes GetValue return the container itself.
                actualContainerPath = string.Empty;
            }

            // Property Name may contain Index as well.
            object[] propertyIndexOrIndicator = null;
            idx = actualPropertyName.LastIndexOf('[');
            if (idx > 0)
            {
                // Brace character found in property path
                int idx2 = actualPropertyName.IndexOf(']', idx);
                if (idx2 > 0)
                {
                    // Index parts that parse as integers are passed as ints, the rest as trimmed
                    // strings: "Items[2, key]" gives indexer arguments {2, "key"} and property
                    // "Items".
                    propertyIndexOrIndicator = actualPropertyName.Substring(idx + 1, idx2 - idx - 1).Split(',').Select(s =>
                    {
                        int integer;
                        if (!int.TryParse(s, out integer))
                        {
                            return s.Trim();
                        }
                        else
                        {
                            return (object)integer;
                        }
                    }).ToArray();
                    actualPropertyName = actualPropertyName.Substring(0, idx);
                }
            }

            // The converter is applied to the container lookup, not to the value being set.
            object actualContainer = GetValue(container, actualContainerPath, converter, converterParameter);

            if (actualContainer != null)
            {
                var property = actualContainer.GetType().GetProperty(actualPropertyName);
                // A missing container or unknown property makes the call silently do nothing.
                if (property != null)
                {
                    property.SetValue(actualContainer, value, propertyIndexOrIndicator);
                }
            }
        }

        public static object GetValue(List<object> containers, List<string> propertyPaths, IMultiValueConverter converter, object converterParameter)
        {
            // Returns null unless there is exactly one path for each container.
            if (containers == null || propertyPaths == null || containers.Count != propertyPaths.Count)
            {
                return null;
            }

            var multiBinding = new MultiBinding();

            for (int i = 0; i < containers.Count; i++)
            {
                // Each binding pairs containers[i] with propertyPaths[i], so the two lists must be
                // in the same order.
                var binding = new Binding(propertyPaths[i])
                {
                    Source = containers[i],
                };

                multiBinding.Bindings.Add(binding);
            }

            multiBinding.Converter = converter;
            multiBinding.ConverterParameter = converterParameter;

            DependencyObject dummy = new DependencyObject();
            BindingOperations.SetBinding(dummy, DummyProperty, multiBinding);

            var result = dummy.GetValue(DummyProperty);

            BindingOperations.ClearAllBindings(dummy);

            return result;
        }

        #endregion Public Methods

        #region Attached Properties
        /// <summary>
        /// Owner type is DependencyObject so the property can be set on the bare objects created
        /// above.
        /// </summary>
        private static readonly DependencyProperty DummyProperty =
            DependencyProperty.RegisterAttached("Dummy", typeof(object), typeof(DependencyObject),
              new UIPropertyMetadata(null));

        #endregion Attached Properties
    }
}
