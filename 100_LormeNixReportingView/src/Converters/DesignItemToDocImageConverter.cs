/*
 * Picks the 16-pixel document-tree icon for a report designer item and returns the matching
 * application resource. Report parts (page header, body, page footer) are checked first and
 * separately. Every other value is treated as a BaseDesignItem and tested against a long type
 * chain, where some types are split further by a flag or by their parents in the design tree. The
 * chosen ResourceKey is then resolved through the application's resources, and any unmatched case
 * yields null so the target shows no image.
 */
using System;
using System.Windows;
using System.Windows.Data;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;

namespace LormeNix.Reporting.View.Converters
{
    public class DesignItemToDocImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // Stays null when nothing matches, which is the signal checked at the end to return no
            // image.
            ResourceKey key = null;
            #region switch
            // The `as` test lets report parts take their own branch; a report part that is none of
            // the three listed kinds keeps a null key and gets no image.
            DesignReportPart designReportPart = value as DesignReportPart;

            if (designReportPart != null)
            {
                if (designReportPart is DesignPageHeader)
                {
                    key = ResourceKeys.DocPageHeaderImage16Key;
                }
                else if (designReportPart is DesignBody)
                {
                    key = ResourceKeys.DocPageBodyImage16Key;
                }
                else if (designReportPart is DesignPageFooter)
                {
                    key = ResourceKeys.DocPageFooterImage16Key;
                }
            }
            else
            {
                // A direct cast, so any non-null value that is neither a report part nor a
                // BaseDesignItem throws InvalidCastException.
                BaseDesignItem baseItem = (BaseDesignItem)value;

                // Each test is tried in order and the first match wins, so if one listed type
                // derives from another, the derived type has to be tested first or it will get the
                // base type's icon.
                if (baseItem is DesignReport)
                {
                    // base on if this is a report block or a report is used
                    if ((baseItem as DesignReport).IsReportBlock)
                    {
                        key = ResourceKeys.DocReportBlockImage16Key;
                    }
                    else
                    {
                        key = ResourceKeys.DocReportImage16Key;
                    }
                }
                else if (baseItem is DesignTextbox)
                {
                    key = ResourceKeys.DocTextboxImage16Key;
                }
                else if (baseItem is DesignImage)
                {
                    key = ResourceKeys.DocImageImage16Key;
                }
                else if (baseItem is DesignSubreport)
                {
                    key = ResourceKeys.DocSubreportImage16Key;
                }
                else if (baseItem is DesignChart)
                {
                    key = ResourceKeys.DocChartImage16Key;
                }
                else if (baseItem is DesignTitle)
                {
                    key = ResourceKeys.DocTitleImage16Key;
                }
                else if (baseItem is DesignAxis)
                {
                    // Horizontal axes get the X-axis icon and every other axis gets the Y-axis
                    // icon.
                    if ((baseItem as DesignAxis).IsHorizontal)
                    {
                        key = ResourceKeys.DocAxisXImage16Key;
                    }
                    else
                    {
                        key = ResourceKeys.DocAxisYImage16Key;
                    }
                }
                else if (baseItem is DesignLegend)
                {
                    key = ResourceKeys.DocLegendImage16Key;
                }
                else if (baseItem is DesignPlotArea)
                {
                    key = ResourceKeys.DocPlotAreaImage16Key;
                }
                else if (baseItem is DesignPlotStyle)
                {
                    key = ResourceKeys.DocPlotStyleImage16Key;
                }
                else if (baseItem is DesignLine)
                {
                    key = ResourceKeys.DocLineImage16Key;
                }
                else if (baseItem is DesignCustomReportItem)
                {
                    key = ResourceKeys.DocCustomReportItemImage16Key;
                }
                else if (baseItem is DesignTable)
                {
                    key = ResourceKeys.DocTableImage16Key;
                }
                else if (baseItem is DesignScalingPanel)
                {
                    key = ResourceKeys.DocScalingPanelImage16Key;
                }
                else if (baseItem is DesignMultiColumnPanel)
                {
                    key = ResourceKeys.DocMultiColumnPanelImage16Key;
                }
                else if (baseItem is DesignStackPanel)
                {
                    key = ResourceKeys.DocStackPanelImage16Key;
                }
                else if (baseItem is DesignFlowList)
                {
                    key = ResourceKeys.DocFlowListImage16Key;
                }
                else if (baseItem is DesignList)
                {
                    key = ResourceKeys.DocListImage16Key;
                }
                else if (baseItem is DesignMatrix)
                {
                    key = ResourceKeys.DocMatrixImage16Key;
                }
                else if (baseItem is DesignRectangle)
                {
                    key = ResourceKeys.DocRectangleImage16Key;
                }
                else if (baseItem is DesignReportPage)
                {
                    key = ResourceKeys.DocReportPageImage16Key;
                }
                else if (baseItem is DesignTableColumn)
                {
                    key = ResourceKeys.DocTableColumnImage16Key;
                }
                else if (baseItem is DesignTableGroup)
                {
                    key = ResourceKeys.DocTableGroupImage16Key;
                }
                else if (baseItem is DesignTableRow)
                {
                    // A row's icon depends on where it sits: its parent decides header, footer or
                    // detail, and the grandparent decides table level or group level. For example,
                    // a row whose parent is a DesignHeader and whose grandparent is a
                    // DesignTableGroup gets the group header row icon, while the same row under a
                    // header whose parent is not a group gets the table header row icon.
                    if (baseItem.DesignParent is DesignHeader)
                    {
                        if (baseItem.DesignParent.DesignParent is DesignTableGroup)
                        {
                            key = ResourceKeys.DocTableGroupHeaderRowImage16Key;
                        }
                        else
                        {
                            key = ResourceKeys.DocTableHeaderRowImage16Key;
                        }
                    }
                    else if (baseItem.DesignParent is DesignFooter)
                    {
                        if (baseItem.DesignParent.DesignParent is DesignTableGroup)
                        {
                            key = ResourceKeys.DocTableGroupFooterRowImage16Key;
                        }
                        else
                        {
                            key = ResourceKeys.DocTableFooterRowImage16Key;
                        }
                    }
                    else
                    {
                        // Any row whose parent is neither a header nor a footer, including a null
                        // parent, is shown as a detail row.
                        key = ResourceKeys.DocTableDetailRowImage16Key;
                    }
                }
                else if (baseItem is DesignColumnGrouping)
                {
                    // Dynamic column groupings get the grouping icon, while non-dynamic ones are
                    // shown as plain column headers; row groupings below follow the same rule.
                    if ((baseItem as DesignColumnGrouping).IsDynamic)
                    {
                        key = ResourceKeys.DocMatrixColumnGroupingImage16Key;
                    }
                    else
                    {
                        key = ResourceKeys.DocMatrixColumnHeadersImage16Key;
                    }
                }
                else if (baseItem is DesignRowGrouping)
                {
                    if ((baseItem as DesignRowGrouping).IsDynamic)
                    {
                        key = ResourceKeys.DocMatrixRowGroupingImage16Key;
                    }
                    else
                    {
                        key = ResourceKeys.DocMatrixRowHeadersImage16Key;
                    }
                }
                else if (baseItem is DesignMatrixColumn)
                {
                    key = ResourceKeys.DocMatrixColumnImage16Key;
                }
                else if (baseItem is DesignMatrixRow)
                {
                    key = ResourceKeys.DocMatrixRowImage16Key;
                }
                else if (baseItem is DesignSubtotal)
                {
                    key = ResourceKeys.DocMatrixSubtotalImage16Key;
                }
            }
            #endregion

            // Returning null here means an Image bound to this converter simply shows nothing for
            // unmatched items.
            if (key == null)
            {
                return null;
            }
            // FindResource searches the application's resource dictionaries and throws if the key
            // is not defined there, so every key chosen above needs a matching resource.
            return Application.Current.FindResource(key);
        }

        /// <summary>
        /// The icon is display-only, so nothing is ever written back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
