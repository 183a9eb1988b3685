/*
 * Chooses an editor template for a NamedSelectFromValue from the value type of the enclosing
 * control, not from the item itself. The selector walks up the visual tree from the item's
 * container to the nearest NamedValueListExControl. It reads that control's TemplateValueType and
 * maps it to a keyed resource found from the container. RootObject, also defined here, is a markup
 * extension that hands XAML the root object of the markup being loaded.
 */
namespace LormeNix.Reporting.View.Selectors
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using ActiproSoftware.Windows.Media;
    using LormeNix.Reporting.ReportEngine.Integration;
    using LormeNix.Reporting.SystemHelper;

    public class NamedValueListTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is NamedSelectFromValue)
            {
                FrameworkElement element = container as FrameworkElement;
                // The search starts at the container, so the template depends on where the item is
                // shown, and the same item can get different editors in different lists.
                var selectionControl = VisualTreeHelperExtended.GetAncestor<NamedValueListExControl>(element);
                SettingValueType valueType;
                if (selectionControl != null)
                {
                    valueType = selectionControl.TemplateValueType;
                }
                else
                {
                    Trace.WriteLine("This template selector can only be used with NamedValueExControl.");
                    // Without an enclosing control the value type falls back to Undefined, which
                    // the switch maps to the string editor.
                    valueType = SettingValueType.Undefined;
                }

                switch (valueType)
                {
                    case SettingValueType.Boolean:
                        // FindResource searches the element, then its ancestors, then application
                        // resources, and throws if the key is absent. So each of these keys must
                        // be defined somewhere reachable from the list.
                        return element.FindResource("_booleanValueDataTemplate") as DataTemplate;

                    case SettingValueType.Color:
                        return element.FindResource("_colourValueDataTemplate") as DataTemplate;

                    case SettingValueType.DateTime:
                        return element.FindResource("_dateTimeValueDataTemplate") as DataTemplate;

                    case SettingValueType.Length:
                        return element.FindResource("_lengthValueDataTemplate") as DataTemplate;

                    case SettingValueType.Font:
                        return element.FindResource("_fontValueDataTemplate") as DataTemplate;

                    case SettingValueType.RSize:
                        return element.FindResource("_rSizeValueDataTemplate") as DataTemplate;

                    // Undefined and String share the plain string editor.
                    case SettingValueType.Undefined:
                    case SettingValueType.String:
                        return element.FindResource("_stringValueDataTemplate") as DataTemplate;                        

                    // Any value type not listed above gets no template.
                    default:
                        return null;
                }
            }
            else
            {
                // Null items return null silently; only unexpected non-null items are traced.
                if (item != null)
                {
                    Trace.WriteLine("Unexpected value in named value data template selector.");
                }
            }

            return null;
        }
    }

    [MarkupExtensionReturnType(typeof(System.Windows.Controls.ContentControl))]
    public class RootObject : MarkupExtension
    {
        #region [ MarkupExtension Implementation ]

        /// <summary>
        /// Returns null when the service provider offers no IRootObjectProvider. Otherwise it
        /// returns the root of the markup being loaded, such as the window or user control.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            System.Xaml.IRootObjectProvider provider = 
                (System.Xaml.IRootObjectProvider)serviceProvider.GetService(typeof(System.Xaml.IRootObjectProvider));

            return provider?.RootObject;
        }
        #endregion
    }
}
