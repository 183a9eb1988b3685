using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties.Descriptors;
using System.Drawing.Drawing2D;

namespace MacroHelpers.Helpers
{
    /// <summary>
    /// Reads and writes display properties by name, optionally narrowed by a class name, a '|'
    /// separated parent chain, or a category.
    /// </summary>
    public static class PropertiesHelper
    {
        public static void ChangeProperty(DisplayPropertiesBase displayProps, string propertyName, string value, out string errorMessage)
        {
            // The bool result is discarded here; callers check errorMessage instead.
            ChangeProperty(displayProps, propertyName, value, null, null, out errorMessage);
        }

        /// <summary>
        /// Returns true only when errorMessage stays empty, so every failing branch must set a
        /// message.
        /// </summary>
        public static bool ChangeProperty(DisplayPropertiesBase displayProps, string propertyName, string value, string propertyClass, string category, out string errorMessage)
        {
            errorMessage = string.Empty;

            try
            {
                MergedDisplayPropertiesContainer mergedProps;
                PropertyDescriptor property;
                DisplayPropertiesBase instance;
                // displayProps is passed by ref and may be replaced by the child found through
                // propertyClass, so later state changes apply to that child.
                if (GetPropertyDescriptor(ref displayProps, propertyName, category, propertyClass, false, out property, out instance, out errorMessage, out mergedProps))
                {
                    object currentValue = property.GetValue(instance);

                    if (currentValue != null)
                    {
                        // Using the Mocked TypeDescriptor for easier converion on Values. 

                        MockedTypeDescriptorContext  mockedContext = new(instance, property);
                        // The descriptor's own converter wins so property specific formats such as
                        // units are honoured; the type's converter is only a fallback.
                        TypeConverter typeConverter = property.Converter ?? TypeDescriptor.GetConverter(currentValue.GetType());

                        if (typeConverter != null && typeConverter.CanConvertFrom(mockedContext, typeof(string)))
                        {
                            // Parsing uses the current culture, so recorded values must match the
                            // decimal separator of the machine replaying them.
                            object newValue = typeConverter.ConvertFrom(mockedContext, System.Globalization.CultureInfo.CurrentCulture, value);
                            if (newValue != null)
                            {
                                property.SetValue(instance, newValue);

                                // refresh to get updated value
                                property.GetValue(instance);

                                // New and Error states are kept so a fresh or invalid object is
                                // not reported as merely modified.
                                if (displayProps.PropertyState != DisplayPropertiesState.New && displayProps.PropertyState != DisplayPropertiesState.Error)
                                    displayProps.PropertyState = DisplayPropertiesState.Modified;

                                if (mergedProps != null)
                                {
                                    // This checks the state of mergedProps itself for the New and
                                    // Error cases.
                                    if (mergedProps.PropertyState != DisplayPropertiesState.New && mergedProps.PropertyState != DisplayPropertiesState.Error)
                                        mergedProps.PropertyState = DisplayPropertiesState.Modified;
                                }
                            }
                            else
                            {
                                errorMessage = string.Format("Wasn't able to change the property '{0}'.", propertyName);
                            }
                        }
                        else
                            errorMessage = string.Format("Could not convert '{0}' to a value of property '{1}' by string.", value, propertyName);
                            
                    }
                    else if (displayProps != null)
                    {
                        // Can't change this property until we've loaded a DisplayPropertiesBase object.
                        // The DisplayProperties object is definitely created when you call Actions->Modify in the main app. 
                        // This message only occurs when testing ChangeProperty outside of the app using a DisplayPropertes object set to null
                        errorMessage = string.Format("Unable to find current property value of property '{0}'", propertyName);
                    }
                }
                else
                    errorMessage = string.Format("Unable to find property '{0}'.", propertyName);
            }
            catch (Exception ex)
            {
                // Any exception becomes the message, which also makes the method return false.
                errorMessage = ExceptionHelper.GetExceptionInfo(ex);
            }

            return errorMessage.Equals(string.Empty);
        }

        /// <summary>
        /// Get a specified property value out of the given DisplayPropertiesBase.
        /// </summary>
        /// <param name="displayProps">DisplayPropertiesBase containing the area to pull the property value from.</param>
        /// <param name="propertyName">The name to pull.</param>
        /// <param name="propertyClass">Chain or specific name of the property to take from.</param>
        /// <param name="category">The category the property should be in.</param>
        /// <param name="errorMessage">If an error occurs, the message will be updated with information.</param>
        /// <returns>The value of the property.</returns>
        public static string GetProperty(DisplayPropertiesBase displayProps, string propertyName, string? propertyClass, string? category, out string errorMessage)
        {
            // Handle the default properties. 
            object? value = GetPropertyValue(displayProps, propertyName, propertyClass, category, out errorMessage, out PropertyDescriptor? descriptor, out DisplayPropertiesBase propsToUse);

            // A missing property yields null rather than an empty string; errorMessage may explain
            // why.
            if (value == null)
                return null;

            // For a PropertyDescriptor, which is what you get on anything that implements the GeneralAttributeValuesProperties for whatever reason.
            if (value is PropertyDescriptor)
            {
                // The value is read from the original displayProps, not from propsToUse.
                var prevValue = (value as PropertyDescriptor).GetValue(displayProps);
                var convertedValue = (value as PropertyDescriptor).Converter.ConvertToString(prevValue);
                return convertedValue;
            }
            else
            {
                ITypeDescriptorContext context = new MockedTypeDescriptorContext(propsToUse, descriptor);
                var converter = descriptor.Converter ?? TypeDescriptor.GetConverter(value.GetType());
                // Converts without the context or culture, unlike the setter.
                return (string)converter.ConvertTo(value, typeof(string));
            }
        }

        /// <summary>
        /// Convert a value to the converted string for that property.
        /// </summary>
        /// <param name="propertyName">The name of the property under the specified conditions.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>String representing the converted value of the property.</returns>
        public static string? ConvertValueToPropertyTypeString(DisplayPropertiesBase displayProps, string propertyName, string? propertyClass, string? category, string value, out string errorMessage)
        {
            // Read-only properties are allowed here because nothing is written; this only formats
            // a value as the page would show it.
            if (GetPropertyDescriptor(ref displayProps, propertyName, category, propertyClass, true, out PropertyDescriptor property, out DisplayPropertiesBase instance, out errorMessage, out MergedDisplayPropertiesContainer mergedProperties))
            {
                object? currentValue = property.GetValue(instance);

                if (currentValue != null)
                {
                    // we use a type converter to support nullable values.

                    ITypeDescriptorContext context = new MockedTypeDescriptorContext(instance, property);
                    TypeConverter typeConverter = property.Converter ?? TypeDescriptor.GetConverter(currentValue.GetType());

                    object? newVal = null;

                    // When parsing fails newVal stays null, but the converter below still formats
                    // it, so the caller can get a string alongside an error message.
                    if (typeConverter != null && typeConverter.CanConvertFrom(context, typeof(string)))
                    {
                        newVal = typeConverter.ConvertFrom(context, System.Globalization.CultureInfo.CurrentCulture, value);
                    }
                    else
                    {
                        errorMessage = "Unable to convert to a string";
                    }

                    // This next step makes sure it us using the conversion that is shown on the page. 
                    if (typeConverter != null && typeConverter.CanConvertTo(context, typeof(string)))
                    {
                        return (string?)typeConverter.ConvertTo(newVal, typeof(string));
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves propertyClass first; a failed resolution gives a null displayProps and the
        /// generic not-found message replaces the resolution message.
        /// </summary>
        private static bool GetPropertyDescriptor(ref DisplayPropertiesBase displayProps, string propertyName, string? category, string? propertyClass, bool allowReadonly, out PropertyDescriptor? descriptor, out DisplayPropertiesBase instance, out string errorMessage, out MergedDisplayPropertiesContainer mergedProperties)
        {
            mergedProperties = null;

            // mergedProperties is only set when a single class name, not a chain, is given.
            displayProps = HandlePropertyClassType(displayProps, propertyClass, out errorMessage, out mergedProperties);

            descriptor = null;
            instance = null;

            bool ret;
            if (displayProps != null && (ret = displayProps.FindPropertyDescriptor(propertyName, category, allowReadonly, out descriptor, out instance)))
            {
                return ret;
            }

            errorMessage = string.Format("Could not find PropertyDiscriptor for the property \"{0}\"", propertyName);

            if (category != null) errorMessage += string.Format(" in category: \"{0}\"", category);

            return false;
        }

        /// <summary>
        /// Get the correct Display Props to use. 
        /// </summary>
        /// <param name="displayProps">Default DisplayProps.</param>
        /// <param name="propertyClassType">The specified type or parent chain to pull the properties off. If null or empty, it will return displayProps.</param>
        /// <param name="errorMessage">Error message from within the function</param>
        /// <param name="mergedProperties">MergedDisplayPropertiesContainer. null if not found.</param>
        /// <returns>The correct DisplayPropertiesBase to use. null if it was unable to find it.</returns>
        private static DisplayPropertiesBase HandlePropertyClassType(DisplayPropertiesBase displayProps, string? propertyClassType, out string errorMessage, out MergedDisplayPropertiesContainer mergedProperties)
        {
            mergedProperties = null;
            errorMessage = string.Empty;
            
            DisplayPropertiesBase instance = displayProps;

            // Parent chain type. 
            if (!string.IsNullOrWhiteSpace(propertyClassType))
            {
                if (propertyClassType.Contains("|"))
                {
                    // Chain passed in. 
                    Queue<string> types = new Queue<string>(propertyClassType.Split('|'));

                    // A chain may start with the root's own name; it is dropped so the search
                    // begins at the root's children.
                    if (displayProps.DisplayPropertyName == types.Peek())
                    {
                        types.Dequeue();
                    }

                    DisplayPropertiesBase childInstance = FindChildChain(displayProps, types);
                    if (childInstance != null)
                    {
                        instance = childInstance;
                    }
                    else
                    {
                        instance = null;
                        errorMessage = $"Unable to find the parent chain specified: {propertyClassType}";
                    }
                }
                else
                {
                    // Type passed in.  
                    DisplayPropertiesBase childInstance = FindSpecifiedChild(displayProps, propertyClassType, out mergedProperties);

                    if (childInstance != null)
                    {
                        instance = childInstance;
                    }
                    else
                    {
                        instance = null;
                        errorMessage = $"Unable to find an instance of the given property type: {propertyClassType}";
                    }
                }
            }

            return instance;
        }

        /// <summary>
        /// Look to find the first instance of a specific class type in the given DisplayPropertiesBase chain. 
        /// Sets mergedProperties to the first Merged area we find. 
        /// </summary>
        /// <param name="currentProps">The base props to serach though.</param>
        /// <param name="classToFind">The type to look for.</param>
        /// <param name="mergedProperties">First found Merged Properties in the chain.</param>
        /// <returns>The found child in the chain. null if not found.</returns>
        private static DisplayPropertiesBase FindSpecifiedChild(DisplayPropertiesBase currentProps, string classToFind, out MergedDisplayPropertiesContainer mergedProperties)
        {
            mergedProperties = null;

            // Matches either the display name or the type name, checking the root, then direct
            // children, then composite parts by type name only. The search is one level deep, not
            // recursive.
            if (currentProps.DisplayPropertyName == classToFind || currentProps.DisplayPropertyTypeName == classToFind)
            {
                return HandleMergedPropertiesContainer(currentProps, classToFind, out mergedProperties);
            }

            foreach (DisplayPropertiesBase child in currentProps)
            {
                if (child.DisplayPropertyName == classToFind || child.DisplayPropertyTypeName == classToFind)
                {
                    return HandleMergedPropertiesContainer(child, classToFind, out mergedProperties);
                }
            }

            if (currentProps is CompositeDisplayProperties compositeProperties)
            {
                foreach (DisplayPropertiesBase props in compositeProperties.CompositeProperties)
                {
                    if (props.DisplayPropertyTypeName == classToFind)
                    {
                        return HandleMergedPropertiesContainer(props, classToFind, out mergedProperties);
                    }
                }
            }

            return null;
        }

        private static DisplayPropertiesBase HandleMergedPropertiesContainer(DisplayPropertiesBase dispBase, string classToFind, out MergedDisplayPropertiesContainer mergedProperties)
        {
            mergedProperties = null;
            // A merged container may hold a child of the requested name; that child is returned,
            // while the container is reported so its state can be marked modified too.
            if (dispBase is MergedDisplayPropertiesContainer merged)
            {
                mergedProperties = merged;
                foreach (DisplayPropertiesBase child in merged)
                {
                    if (child.DisplayPropertyName == classToFind || child.DisplayPropertyTypeName == classToFind)
                    {
                        return HandleMergedPropertiesContainer(child, classToFind, out MergedDisplayPropertiesContainer _);
                    }
                }
            }

            return dispBase;
        }

        /// <summary>
        /// Consumes the queue as it descends; only the first child matching each name is followed,
        /// with no backtracking.
        /// </summary>
        private static DisplayPropertiesBase? FindChildChain(DisplayPropertiesBase currentProperties, Queue<string> remainingToFind)
        {
            foreach (DisplayPropertiesBase child in currentProperties)
            {
                if (child.DisplayPropertyName == remainingToFind.Peek())
                {
                    remainingToFind.Dequeue();
                    if (remainingToFind.Any())
                    {
                        return FindChildChain(child, remainingToFind);
                    }
                    else
                    {
                        return child;
                    }
                }
            }

            return null;
        }
            
        /// <summary>
        /// When no class is given, first searches the browsable top level properties by display
        /// name, then falls back to the class and category search.
        /// </summary>
        private static object? GetPropertyValue(DisplayPropertiesBase displayProps, string propertyName, string? propertyClass, string? category, out string errorMessage, out PropertyDescriptor? descriptor, out DisplayPropertiesBase propsToUse)
        {
            errorMessage = string.Empty;
            descriptor = null;
            propsToUse = null;

            // Pull the default properties first. 
            foreach (PropertyDescriptor descriptor1 in displayProps.GetProperties())
            {
                if (descriptor1.IsBrowsable && string.IsNullOrWhiteSpace(propertyClass))
                {
                    try
                    {
                        // An empty category matches any category; otherwise the trimmed category
                        // must match exactly.
                        if (!string.IsNullOrWhiteSpace(category) && descriptor1.Category.Trim() != category)
                        {
                            continue;
                        }

                        if (descriptor1.DisplayName.Trim() == propertyName.Trim())
                        {
                            descriptor = descriptor1;
                            propsToUse = displayProps;
                            return descriptor.GetValue(displayProps);
                        }
                    }
                    catch (NullReferenceException) { }
                    catch (System.Reflection.TargetInvocationException) 
                    { 
                        // can happen sometimes when dealing with multiple tabs.  shouldn't be a critical issue.
                    }
                    
                    // ignore
                }
            }

            // Specifc Property Search Instructions
            if (GetPropertyDescriptor(ref displayProps, propertyName, category, propertyClass, true, out descriptor, out propsToUse, out errorMessage, out _))
            {
                object? currentValue = descriptor.GetValue(propsToUse);

                if (currentValue != null)
                {
                    ITypeDescriptorContext context = new MockedTypeDescriptorContext(propsToUse, descriptor);
                    // Only the value type's converter is checked here, not the descriptor's.
                    TypeConverter typeConverter = TypeDescriptor.GetConverter(currentValue.GetType());

                    if (typeConverter != null && typeConverter.CanConvertTo(context, typeof(string)))
                    {
                        return currentValue;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null unless the value is a DisplayPropertiesTypeBase, which carries the range.
        /// </summary>
        public static string PropertyMax(DisplayPropertiesBase displayProps, string propertyName, string propertyClass, string category, out string errorMessage)
        {
            object? obj = GetPropertyValue(displayProps, propertyName, propertyClass, category, out errorMessage, out PropertyDescriptor? descriptor, out DisplayPropertiesBase propsToUse);

            if (obj != null)
            {
                if (obj is DisplayPropertiesTypeBase dispType)
                {
                    return dispType.MaxValue.ToString();
                }
            }

            return null;
        }

        public static string PropertyMin(DisplayPropertiesBase displayProps, string propertyName, string propertyClass, string category, out string errorMessage)
        {
            object? obj = GetPropertyValue(displayProps, propertyName, propertyClass, category, out errorMessage, out PropertyDescriptor? descriptor, out DisplayPropertiesBase propsToUse);

            if (obj != null)
            {
                if (obj is DisplayPropertiesTypeBase dispType)
                {
                    return dispType.MinValue.ToString();
                }
            }

            return null;
        }

        /// <summary>
        /// Save an undo state that references ModifyProperties for undo to work properly. 
        /// </summary>
        internal static void SavePropertyChangeUndoStep(IAppPortal appPortal, IViewRouter viewRouter, IJobPortalEx portal)
        {
            // This is required to properly show the undo button.
            if (appPortal.TryGetCommandFromGuid(Constants.ModifyProperties_ID, viewRouter, out Daldaren.Shared.Command cmd))
            {
                portal.PreviouslyRoutedUndoableCommand = cmd;

                Daldaren.EntityManager.CommonCommandsManager manager = (Daldaren.EntityManager.CommonCommandsManager)portal.Managers.ManagerCommonCommands;
                manager.SaveUndoState(manager);
            }
        }
    }
}
