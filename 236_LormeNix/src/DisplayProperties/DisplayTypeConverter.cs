namespace LormeNix.DisplayProperties
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    
    /// <summary>
    /// Static class to hold the DisplayTypeConverter implementation.
    /// </summary>
    public static class DisplayTypeConverter
    {
        /// <summary>
        /// Gets the value that the context refers to.
        /// </summary>
        /// <param name="context">The context of the value.</param>
        public static object GetValueFromContext(ITypeDescriptorContext context)
        {
            // A null context yields null rather than throwing, so callers that cast the result
            // with "as" simply get no value.
            if (context == null)
            {
                return null;
            }
            
            // When the grid passes the value object itself (its type equals the property type),
            // that object is the answer and no lookup is needed.
            if (context.Instance?.GetType() == context.PropertyDescriptor.PropertyType)
            {
                return context.Instance;
            }            
            
            IDisplayProperties dispProps;
            // A composite descriptor carries its owning component. Otherwise the owner is located
            // from the selection.
            var info = context.PropertyDescriptor as CompositePropertyDescriptor;
            if (info != null)
            {
                dispProps = info.Component;
            }
            else
            {
                dispProps = GetPropertiesBaseFromContext(context);
            }            
            return GetValueFromContext(dispProps, context);
        }
        /// <summary>
        /// Gets the value for the instance provided.
        /// </summary>
        /// <param name="properties">The instance of complex properties.</param>
        /// <param name="context">The context of the value.</param>
        public static object GetValueFromContext(object properties, ITypeDescriptorContext context)
        {
            // Lookups are tried in order: a public property of the same name on the object, then a
            // per-object descriptor when the selection is an array, then the context's descriptor.
            // A null object with an array selection falls back to the first selected item.
            if (properties != null)
            {
                Type type = properties.GetType();

                string name = context.PropertyDescriptor.Name;

                // This is the case where direct properties are exposed so GetValue is the normal operation.
                PropertyInfo info1 = type.GetProperty(name);
                if(info1 != null)
                {
                    return info1.GetValue(properties, null);
                }

                // This is the case where Composite properties are passed in so the GetValue is different...
                if (context.Instance is Array)
                {
                    // Composite Properties are often passed as an array of objects
                    // We need to find our properties object within this array
                    int index = Array.IndexOf((Array)context.Instance, properties);
                    if (index >= 0)
                    {
                        // The composite descriptor keeps one child descriptor per selected object
                        // in its non-public "descriptors" field, in the same order as the instance
                        // array. The index found above therefore picks the child that matches this
                        // object.
                        PropertyDescriptor[] descriptors = context.PropertyDescriptor.GetType()?.GetField("descriptors", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(context.PropertyDescriptor) as PropertyDescriptor[];
                        return descriptors[index].GetValue(properties);
                    }
                    
                    // This is a multi-select case where the object instance doesn't belong to the same type as the context property descriptor, This is currently comes in through the Drag & Drop
                    TypeConverter converter = TypeDescriptor.GetConverter(properties);
                    // Reached when the object is not an element of the selection array, as in
                    // multi-select drag and drop. The object's own converter is asked for a
                    // descriptor equal to the context's.
                    if (converter.GetPropertiesSupported())
                    {
                        PropertyDescriptorCollection properties2 = converter.GetProperties(properties);
                        index = properties2.IndexOf(context.PropertyDescriptor);
                        if (index >= 0)
                        {
                            return properties2[index].GetValue(properties);
                        }
                    }
                    else
                    {
                        return GetValueFromMergedProperties(context);
                    }
                    
                }
                else
                {
                    return context.PropertyDescriptor.GetValue(properties);
                }
            }
            else if (context.Instance is Array)
            {
                return GetValueFromMergedProperties(context);
            }
     
            // Reached only when the object is null and the instance is not an array.
            return context.PropertyDescriptor.GetValue(context.Instance);
        }
        
        /// <summary>
        /// Gets the value of the property from the merged properties.
        /// </summary>
        /// <param name="context">The local context.</param>
        /// <returns>A reference to the value object.</returns>
        private static object GetValueFromMergedProperties(ITypeDescriptorContext context)
        {
            // Only the first selected item is consulted, and its value stands for the whole
            // selection.
            Array properties = context.Instance as Array;
            object obj = properties?.GetValue(0);

            TypeConverter converter = TypeDescriptor.GetConverter(obj);
            if (converter != null && converter.GetPropertiesSupported())
            {
                PropertyDescriptorCollection properties2 = converter.GetProperties(obj);
                int index = properties2.IndexOf(context.PropertyDescriptor);
                if (index >= 0)
                {
                    return properties2[index].GetValue(obj);
                }
            }
            
            // Used when the first item has no converter properties or no matching descriptor.
            return context.PropertyDescriptor.GetValue(context.Instance);
        }
        
        /// <summary>
        /// Get the parent DisplayPropertiesBase from the <see cref="ITypeDescriptorContext"/>.
        /// </summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext"/>.</param>
        /// <returns>DisplayPropertiesBase if it exists; null otherwise.</returns>
        public static DisplayPropertiesBase GetPropertiesBaseFromContext(ITypeDescriptorContext context)
        {
            if (context == null)
            {
                return null;
            }
            
            var instanceType = context.Instance as DisplayPropertiesBase;
            
            // single selected situation
            if (instanceType != null)
            {
                return instanceType;
            }
            
            // multi-select situation requires more digging...
            if (context.Instance is Array instanceArray)
            {
                
                // An empty selection array yields null.
                if (instanceArray.GetLength(0) > 0)
                {
                    instanceType = instanceArray.GetValue(0) as DisplayPropertiesBase;
                    if (instanceType != null)
                    {
                        // need to know how the instance relates to the context...
                        Type actualPropType = context.PropertyDescriptor.ComponentType;
                        // The first selected item is asked for its nested properties of the type
                        // that declares the edited property. Whatever it reports is returned,
                        // including null.
                        instanceType.FindPropertiesOfSpecifiedType(actualPropType, out DisplayPropertiesBase outVal);
                        return outVal;
                    }
                }
            }

            return null;
        }
    }
}
