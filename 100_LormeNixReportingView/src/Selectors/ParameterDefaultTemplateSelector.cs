/*
 * Chooses the editor template for a parameter's default value from the
 * IParameterTemplateSelectorHelper the item implements, looking up keyed resources from the
 * container. Multi-value and selection-list settings are checked before the data type. So the data
 * type only matters for single values entered freely.
 */
namespace LormeNix.Reporting.View.Selectors
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    public class ParameterDefaultTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            IParameterTemplateSelectorHelper helper = item as IParameterTemplateSelectorHelper;
            if (helper != null)
            {
                FrameworkElement element = container as FrameworkElement;

                // For example, a multi-value parameter with a selection list gets the
                // select-multi-value editor whatever its data type.
                if (helper.IsMultiValue)
                {
                    if (helper.UsesSelectionList)
                    {
                        return element.FindResource("_selectMultiValueDefaultDataTemplate") as DataTemplate;
                    }
                    else
                    {
                        return element.FindResource("_multiValueDefaultDataTemplate") as DataTemplate;
                    }
                }
                else if (helper.UsesSelectionList)
                {
                    return element.FindResource("_selectFromDefaultDataTemplate") as DataTemplate;
                }
                else
                {
                    // All numeric types listed and String share the plain string editor; Boolean
                    // and DateTime get their own.
                    switch (helper.DataType)
                    {
                        case TypeCode.Boolean:
                            return element.FindResource("_booleanDefaultDataTemplate") as DataTemplate;

                        case TypeCode.DateTime:
                            return element.FindResource("_dateTimeDefaultDataTemplate") as DataTemplate;

                        case TypeCode.Int32:
                        case TypeCode.Int64:
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                        case TypeCode.String:
                            return element.FindResource("_stringDefaultDataTemplate") as DataTemplate;
                    }
                }

                // Reached only for single, freely entered parameters whose type code is not
                // listed, such as Int16 or Object, and these get no template. Items that do not
                // implement the helper return null without a trace.
                Trace.WriteLine("Unexpected data type in parameter default value data template selector.");
            }

            return null;
        }
    }
}
