using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Reporting.View.Selectors
{
    /// <summary>
    /// Provides a selector to choose a template to render the provided setting val.
    /// based upon the SettingValueType defined for the Setting.
    /// </summary>
    public class SettingDefaultTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Overrides the template selection method and provides a specific signature for
        /// setting definitions.
        /// </summary>
        /// <param name = "item">The setting object model item to be rendered.</param>
        /// <param name = "container">The container for the object model.</param>
        /// <returns>The required template.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Anything other than a DesignReportSettingDefinition, including null, gets no
            // template, so the container applies its default presentation.
            DesignReportSettingDefinition definition = item as DesignReportSettingDefinition;
            if (definition != null)
            {
                // FindResource throws when the key is not found in the container's resource scope,
                // so every key named below must be reachable from the container.
                FrameworkElement element = container as FrameworkElement;

                // if we have a multivalue setting and the multivalue setting has a selectfrom list then
                if (definition.IsMultivalue)
                {
                    if (definition.UseSelectFromValues || definition.UseStandardSelectFromValues)
                    {
                        return element.FindResource("_selectMultiValueDefaultDataTemplate") as DataTemplate;
                    }
                    else
                    {
                        return element.FindResource("_multiValueDefaultDataTemplate") as DataTemplate;
                    }
                }

                // not a multivalue
                if (definition.UseSelectFromValues || definition.UseStandardSelectFromValues)
                {
                    return element.FindResource("_selectFromDefaultDataTemplate") as DataTemplate;
                }

                // Boolean has a display template here but no editor in the multi value list
                // selector.
                switch (definition.ValueType)
                {
                    case SettingValueType.Color:
                        return element.FindResource("_colourDefaultDataTemplate") as DataTemplate;

                    case SettingValueType.DateTime:
                        return element.FindResource("_dateTimeDefaultDataTemplate") as DataTemplate;

                    case SettingValueType.Length:
                        return element.FindResource("_lengthDefaultDataTemplate") as DataTemplate;

                    case SettingValueType.Font:
                        return element.FindResource("_fontDefaultDataTemplate") as DataTemplate;

                    case SettingValueType.RSize:
                        return element.FindResource("_rSizeDefaultDataTemplate") as DataTemplate;

                    case SettingValueType.Boolean:
                        return element.FindResource("_booleanDefaultDataTemplate") as DataTemplate;

                    // Integer and Decimal share one numeric template; any difference between them
                    // must be handled inside that template.
                    case SettingValueType.Integer:
                    case SettingValueType.Real:
                        return element.FindResource("_numericDefaultDataTemplate") as DataTemplate;

                    case SettingValueType.String:
                        return element.FindResource("_stringDefaultDataTemplate") as DataTemplate;

                    // An unlisted value type is traced and returns null rather than throwing, so a
                    // new enum member shows nothing until a case is added.
                    default:
                        System.Diagnostics.Trace.WriteLine("Unexpected value type in setting default value data template selector.");
                        return null;
                }
            }

            return null;
        }

    }
}
