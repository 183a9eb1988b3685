/*
 * Turns a report designer item into the localized display name of its kind, for use in a one-way
 * WPF binding. Convert tests the item against a fixed list of designer types in order and looks up
 * a resource string for the first match, and ConvertBack never writes anything back to the source.
 */
using System;
using System.Windows.Data;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.DesignerModel.Structure;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Facade;

namespace LormeNix.Reporting.View.Converters
{
    /// <summary>
    /// Stateless, so one instance can be shared by any number of bindings.
    /// </summary>
    public class DesignItemLocalizationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        
        {
            // Binding.DoNothing leaves the target's current text in place rather than clearing it
            // while the source is still null.
            if (value == null)
            {
                return Binding.DoNothing;
            }

            // Any item whose type matches none of the tests below falls through to this empty
            // string, so the target shows blank text instead of failing.
            var returnValue = string.Empty;

            // create a string based on the type
            BaseDesignItem item = (BaseDesignItem)value;
            #region switch
            // The tests run top to bottom and the first one that matches wins, so if one of these
            // types derives from another, the derived type's test must come before its base type's
            // test or it will get the base name.
            if (item is DesignTextbox)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_Textbox");
            }
            else if (item is DesignImage)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_Image");
            }
            else if (item is DesignSubreport)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_Subreport");
            }
            else if (item is DesignChart)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_Chart");
            }
            else if (item is DesignLine)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_Line");
            }
            else if (item is DesignCustomReportItem)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_CustomReportItem");
            }
            else if (item is DesignTable)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_Table");
            }
            else if (item is DesignRectangle)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_Rectangle");
            }
            else if (item is DesignScalingPanel)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_ScalingPanel");
            }
            else if (item is DesignStackPanel)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_StackPanel");
            }
            else if (item is DesignList)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_List");
            }
            else if(item is DesignFlowList)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_FlowList");
            }
            else if (item is DesignMatrix)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_Matrix");
            }
            else if (item is DesignHeader)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_Header");
            }
            else if (item is DesignFooter)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_Footer");
            }
            else if (item is DesignDetails)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_Details");
            }
            else if (item is DesignTableRow)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_TableRow");
            }
            else if (item is DesignTableCell)
            {
                returnValue = ReportingResourceHelper.GetResourceString("XmlNodeName_TableCell");
            }
            #endregion
            // Returns either a resource string or the empty string, never null.
            return returnValue;
        }
        /// <summary>
        /// Editing the displayed name is not supported, so the source item is never changed.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
