/*
 * Chooses the cell editor template for a quick filter value from a property's metadata.
 * SelectTemplate turns the item into a resource key and looks that key up from the container
 * element, while GetTemplate decides the key. Lookup properties are checked first, then dynamic
 * DataType metadata, then the property's CLR type. The generic text box key stays whenever no
 * branch matches.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Utility;
using LormeNix.Fusion.Resources;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.Controller;

namespace LormeNix.Dashboard.UI.Docking;

public class QuickFilterTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// These are resource keys that must be reachable from the container element at lookup time.
    /// </summary>
    private const string GenericValueTextBoxCellTemplate = "_genericValueTextBoxCellTemplate";
    private const string NumericValueTextBoxCellTemplate = "_numericValueTextBoxCellTemplate";
    private const string PercentValueTextBoxCellTemplate = "_percentValueTextBoxCellTemplate";
    private const string DateValueTextBoxCellTemplate = "_dateValueTextBoxCellTemplate";
    private const string EnumValueComboBoxCellTemplate = "_enumValueComboBoxCellTemplate";
    private const string LookupValueComboBoxCellTemplate = "_lookupValueComboBoxCellTemplate";
    private const string LengthValueTextBoxCellTemplate = "_lengthValueTextBoxCellTemplate";
    private const string TimeValueCellTemplate = "_timeValueCellTemplate";
    private const string BoolCellTemplate = "_booleanCellTemplate";
    private const string ProductPropertyLengthValueTextBoxCellTemplate = "_productPropertyLengthValueTextBoxCellTemplate";
    private const string ProductPropertyVolumeValueTextBoxCellTemplate = "_productPropertyVolumeValueTextBoxCellTemplate";
    private const string ProductPropertyAreaValueTextBoxCellTemplate = "_productPropertyAreaValueTextBoxCellTemplate";
    private const string ProductPropertyForceValueTextBoxCellTemplate = "_productPropertyForceValueTextBoxCellTemplate";

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // Any item that is not property metadata, including null, gets the generic text box
        // template.
        string key = item is BusinessPropertyMetadata metadata
            ? GetTemplate(metadata)
            : GenericValueTextBoxCellTemplate;

        // A missing key or a resource that is not a DataTemplate yields null; a container that is
        // not a FrameworkElement throws InvalidCastException.
        return ((FrameworkElement)container).TryFindResource(key) as DataTemplate;
    }

    private string GetTemplate(BusinessPropertyMetadata property)
    {
        var template = GenericValueTextBoxCellTemplate;
        DataType dataType = default;

        // Lookup membership takes precedence, so a lookup property's data type never affects the
        // choice.
        if (LormeNix.Common.BusinessEntities.Metadata.Instance.ContainsLookup(property))
        {
            template = LookupValueComboBoxCellTemplate;
        }
        else if (property.TryGetDynamicMetadata("DataType", out dataType))
        {
            // When dynamic DataType metadata exists, the CLR type branch is skipped. Only
            // Percentage and Length get dedicated templates, and Date, DateTime or any other value
            // keeps the generic text box.
            if (dataType == DataType.Percentage)
            { 
                template = PercentValueTextBoxCellTemplate; 
            }
            else
            {
                if (dataType == DataType.Length)
                    template = LengthValueTextBoxCellTemplate;	
                else if (dataType == DataType.Date || dataType == DataType.DateTime )
                    template = GenericValueTextBoxCellTemplate;               
            }
        }
        else
        {
            // Unit flags are tested in order, so a decimal flagged as both distance and percentage
            // gets the length template.
            if (property.DataType == typeof(decimal) || property.DataType == typeof(double))
            {
                if (property.IsDistance)
                    template = ProductPropertyLengthValueTextBoxCellTemplate;
                else if (property.IsVolume)
                    template = ProductPropertyVolumeValueTextBoxCellTemplate;
                else if (property.IsArea)
                    template = ProductPropertyAreaValueTextBoxCellTemplate;
                else if (property.IsForce)
                    template = ProductPropertyForceValueTextBoxCellTemplate;
                else if (property.IsPercentage)
                    template = PercentValueTextBoxCellTemplate;
                else
                    template = NumericValueTextBoxCellTemplate;
            }
            else if (property.DataType == typeof(DateTime))
                template = property.IsTime ? TimeValueCellTemplate : DateValueTextBoxCellTemplate;
            else if (property.DataType == typeof(bool))
                template = BoolCellTemplate;
            else if (property.DataType.IsEnum || property.DataType == typeof(Enum))
            {
                // Without AssemblyDll, an enum property keeps the generic template.
                if (!string.IsNullOrEmpty(property.AssemblyDll))
                {
                    // Assembly.Load throws if the named assembly cannot be found.
                    var assembly = System.Reflection.Assembly.Load(property.AssemblyDll);
                    // GetType returns null for an unknown name, leaving the generic template in
                    // place.
                    var type = assembly.GetType(property.TypeFullName);

                    if (type != null && type.IsEnum)
                        template = EnumValueComboBoxCellTemplate;
                }
            }
        }

        return template;
    }
}
