/*
 * Chooses the cell editing template for NamedSelectFromValue rows in a DataGrid, using a
 * SettingValueType that the grid holds in its Tag. The type is read from the nearest DataGrid
 * ancestor of the container. It falls back to String when the grid or a parsable Tag is missing,
 * and is then mapped to a fixed resource key.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.SystemHelper;
using ActiproSoftware.Windows.Media;

namespace LormeNix.Reporting.View.Selectors
{
    /// <summary>
    /// A DataTemplateSelector class for NamedSelectFromValue items within a DataGrid.
    /// </summary>
    public class EditMultiValueListTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Only NamedSelectFromValue items get a template; any other non-null item is traced
            // and, like null, yields null.
            if (item is NamedSelectFromValue)
            {
                FrameworkElement element = container as FrameworkElement;

                SettingValueType valueType;
                // The value type is not on the item but on the hosting grid, so the selector walks
                // up from the cell container to find it.
                DataGrid parentGrid = element.GetAncestor<DataGrid>();

                // tag should have been set to the ValueType;

                if (parentGrid != null)
                {
                    // The Tag is turned into text and parsed as an enum member name, so a Tag of
                    // "Length" picks the length editor. A null Tag gives a null string, which
                    // fails to parse.
                    if (!Enum.TryParse(parentGrid.Tag?.ToString(), out valueType))
                    {
                        Trace.WriteLine("The DataGrid tag should be set to the ValueType to use the cell template selector.");
                        // Falling back to String keeps the cell editable as plain text instead of
                        // returning no template.
                        valueType = SettingValueType.String;
                    }
                }
                else
                {
                    Trace.WriteLine("This template selector can only be used with DataGrids.");
                    valueType = SettingValueType.String;
                }
                

                // FindResource throws when the key cannot be found from the container, so each key
                // below must be defined in resources visible to the grid cell.
                switch (valueType)
                {
                    case SettingValueType.Color:
                        return element.FindResource("_colourEditorDataTemplate") as DataTemplate;

                    case SettingValueType.DateTime:
                        return element.FindResource("_dateTimeEditorDataTemplate") as DataTemplate;

                    case SettingValueType.Length:
                        return element.FindResource("_lengthEditorDataTemplate") as DataTemplate;

                    case SettingValueType.Font:
                        return element.FindResource("_fontEditorDataTemplate") as DataTemplate;

                    case SettingValueType.RSize:
                        return element.FindResource("_rSizeEditorDataTemplate") as DataTemplate;

                    // Numbers share the plain text editor with strings; no numeric-specific editor
                    // is chosen here.
                    case SettingValueType.Integer:
                    case SettingValueType.Real:
                    case SettingValueType.String:
                        return element.FindResource("_stringEditorDataTemplate") as DataTemplate;

                    // Any other value type, such as Boolean, is only traced and then leaves the
                    // switch with no template.
                    default:
                        Trace.WriteLine("Unexpected value type in multi value data template selector.");

                        break;
                }
            }	
            else if (item != null)
            {
                Trace.WriteLine("Unexpected value type in multi value data template selector.");
            }
            
            // Reached for null items, items that are not NamedSelectFromValue, and unmatched value
            // types.
            return null;
        }
    }
}
