/*
 * Provides attached properties that opt a Window or Page into saving UI state and name the element
 * properties to watch, plus helpers that reach the controller attached to a window or page.
 * Setting Save to true outside design mode creates a controller for the Window or Page, using the
 * NamePrefix held at that moment. Setting PropertyName on an element splits its comma list and
 * asks PropertyValuesController to bind each property under the element's name. WatchProperty and
 * ForceSave look up the controller of the containing Window or Page and do nothing, or return
 * null, when there is none.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Reflection;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Input;
using System.Windows.Data;


namespace LormeNix.Reporting.Controls.WindowStates
{
    public static class UISettings
    {
        /// <summary>
        /// Setting Save on a Window or Page creates and attaches its controller. Setting Save to
        /// false attaches none.
        /// </summary>
        public static readonly DependencyProperty SaveProperty = DependencyProperty.RegisterAttached("Save",
                                                                                typeof(Boolean),
                                                                              typeof(UISettings),
                                                                              new FrameworkPropertyMetadata(OnSaveInvalidated));

        /// <summary>
        /// Takes a comma-separated list of property names on the element it is set on. Each name is
        /// bound through PropertyValuesController.CreatePropertyBinding.
        /// </summary>
        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.RegisterAttached("PropertyName",
                                                                                typeof(String),
                                                                              typeof(UISettings),
                                                                              new FrameworkPropertyMetadata(OnPropertyNameInvalidated));
        /// <summary>
        /// NamePrefix is read only when Save changes to true, and its own change handler does
        /// nothing, so a prefix set later has no effect on an attached controller.
        /// </summary>
        public static readonly DependencyProperty NamePrefixProperty = DependencyProperty.RegisterAttached("NamePrefix",
                                                                                typeof(String),
                                                                              typeof(UISettings),
                                                                              new FrameworkPropertyMetadata(OnNamePrefixInvalidated));

        public static void SetPropertyName(DependencyObject dependencyObject, string propertyName)
        {
            dependencyObject.SetValue(PropertyNameProperty, propertyName);
        }

        public static void SetSave(DependencyObject dependencyObject, bool enabled)
        {
            dependencyObject.SetValue(SaveProperty, enabled);
        }

        public static void SetNamePrefix(DependencyObject dependencyObject, string namePrefix)
        {
            dependencyObject.SetValue(NamePrefixProperty, namePrefix);
        }

        /// <summary>
        /// Does nothing for objects other than a Window or Page, or when no controller is found.
        /// </summary>
        public static void ForceSave(DependencyObject dependencyObject)
        {
            PropertyValuesController controller = null;
            if (dependencyObject is Window)
            {
                controller = PropertyValuesController.FindController(dependencyObject as Window);
            }
            else if (dependencyObject is Page)
            {
                controller = PropertyValuesController.FindController(dependencyObject as Page);
            }
            else
            {
                return;
            }

            if (controller == null) return;

            controller.ForceSave();
        }

        /// <summary>
        /// Uses the element's Name as the stored object name.
        /// </summary>
        public static object WatchProperty(this DependencyObject containerObject, FrameworkElement propertyObject, string propertyName)
        {
            return WatchProperty(containerObject, propertyObject, propertyObject.Name, propertyName, null);
        }

        public static object WatchProperty(this DependencyObject containerObject, FrameworkElement propertyObject, string propertyName, IValueConverter converter)
        {
            return WatchProperty(containerObject, propertyObject, propertyObject.Name, propertyName, converter);
        }

        public static object WatchProperty(this DependencyObject containerObject, DependencyObject propertyObject, string propertyObjectName, string propertyName)
        {
            return WatchProperty(containerObject, propertyObject, propertyObjectName, propertyName, null);
        }

        /// <summary>
        /// Inside a UserControl, the object name gets the control's Name as a prefix, and the
        /// search moves to the root returned by LogicalTreeHelperExtended.GetRoot. For example,
        /// control "Filters" and element "List1" give "FiltersList1". If that root is the control
        /// itself, null is returned. Null is also returned when the container is not a Window or
        /// Page or has no controller.
        /// </summary>
        public static object WatchProperty(this DependencyObject containerObject, DependencyObject propertyObject, string propertyObjectName, string propertyName, IValueConverter converter)
        {
            // IsAssignableFrom also matches types derived from UserControl.
            if (typeof(UserControl).IsAssignableFrom(containerObject.GetType()))
            {
                UserControl containerObjectUC = containerObject as UserControl;
                propertyObjectName = containerObjectUC.Name + propertyObjectName;
                containerObject = LogicalTreeHelperExtended.GetRoot(containerObjectUC);

                if (containerObject == containerObjectUC) return null;
            }

            PropertyValuesController controller = null;
            if (containerObject is Window)
            {
                controller = PropertyValuesController.FindController(containerObject as Window);
            }
            else if (containerObject is Page)
            {
                controller = PropertyValuesController.FindController(containerObject as Page);
            }
            else
            {
                return null;
            }

            if (controller == null) return null;

            return controller.AddWatchedProperty(propertyObject, propertyObjectName, propertyName, converter);
        }

        /// <summary>
        /// Returns the boxed bool, or defaultValue for null or any other type.
        /// </summary>
        public static bool ValueToBool(this object value, bool defaultValue)
        {
            if (value != null && value is bool)
            {
                return (bool)value;
            }
            return defaultValue;
        }

        #region Private Methods

        /// <summary>
        /// Only a change to true outside design mode attaches a controller. A change back to false
        /// does not detach one here.
        /// </summary>
        private static void OnSaveInvalidated(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(dependencyObject))
            {
                return;
            }

            if (!ValueToBool(e.NewValue, false)) return;

            // gets the value
            string namePrefix = dependencyObject.GetValue(NamePrefixProperty) as string;
            // Window is tested before Page, and other object types are ignored.
            Window window = dependencyObject as Window;

            if (window != null)
            {
                // Creates and attaches to the window the properties
                PropertyValuesController.CreateAndAttachControler(window, namePrefix);
            }
            else
            {
                Page page = dependencyObject as Page;

                if (page != null)
                {
                    // Creates and attaches to the page the properties
                    PropertyValuesController.CreateAndAttachControler(page, namePrefix);
                }
            }
        }

        /// <summary>
        /// Returns early in design mode or for a null new value. Otherwise each listed property is
        /// bound again on every change of PropertyName.
        /// </summary>
        private static void OnPropertyNameInvalidated(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject == null) return;

            if (DesignerProperties.GetIsInDesignMode(dependencyObject))
            {
                return;
            }


            string name = CheckDependencyObjectType(dependencyObject);

            if (string.IsNullOrEmpty(name)) return;


            if (e.NewValue == null) return;

            // Names are split on commas only and are not trimmed, so "Width, Height" yields
            // "Width" and " Height". Empty entries, as in "Width,,Height", are dropped.
            string[] propertyNames = SplitPropertyStringNames(e.NewValue.ToString());

            foreach (var propertyName in propertyNames)
            {
                // data binding each property
                PropertyValuesController.CreatePropertyBinding(dependencyObject, name, propertyName);
            }
        }


        private static void OnNamePrefixInvalidated(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
        }

        private static string[] SplitPropertyStringNames(string names)
        {
            return names.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Every object without a non-empty Name, including any that is not an
        /// IFrameworkInputElement, gets the same name "NoName". The result is therefore never null
        /// or empty.
        /// </summary>
        private static string CheckDependencyObjectType(DependencyObject dependencyObject)
        {
            IFrameworkInputElement namedControl = dependencyObject as IFrameworkInputElement;

            // A named control returns its name; anything else is reported as "NoName"
            if (namedControl != null && !String.IsNullOrEmpty(namedControl.Name)) return namedControl.Name;

            return "NoName";
        }

        #endregion
    }
}
