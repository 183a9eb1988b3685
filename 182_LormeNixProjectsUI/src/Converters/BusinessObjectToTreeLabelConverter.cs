/*
 * Builds a business object's label in the project tree from three bound values: the entity, its
 * default tree text and a TreeLabelHelper holding the view setting and per-object label data. In
 * Reference mode with label data present, the object's configured label values are joined;
 * otherwise the default tree text is shown. With no helper the label is an empty string.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Converters
{
    public class BusinessObjectToTreeLabelConverter : IMultiValueConverter
    {
        const string separatorString = " - ";

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var labelText = string.Empty;

            var businessObject = values[0] as BaseEntity;
            var treeText = values[1] as string;
            var settingHelper = values[2] as TreeLabelHelper;

            if (settingHelper != null)
            {
                if (settingHelper.SelectedMode == OrderTransactionViewSetting.Reference &&
                    settingHelper.ProjectTreeValues.Any())
                {
                    TreeLabelData tldObject = null;

                    // TryGetValue resets tldObject to null on a miss, so the loop must stop at the
                    // first dictionary holding the id or a later miss would erase the match.
                    foreach (var treeBOtypeLabelDic in settingHelper.ProjectTreeValues.Values)
                    {
                        if (treeBOtypeLabelDic.TryGetValue(businessObject.Id, out tldObject))
                        {
                            break;
                        }
                    }

                    if (tldObject != null)
                    {
                        foreach (var labelValue in tldObject.LabelValues)
                        {
                            // Blank values are skipped and the rest joined with the separator, so
                            // values "A", " " and "B" give "A - B"; if every value is blank the
                            // label is empty rather than the tree text.
                            if (!string.IsNullOrWhiteSpace(labelValue.LabelValue))
                            {
                                if (string.IsNullOrEmpty(labelText))
                                {
                                    labelText += labelValue.LabelValue;
                                }
                                else
                                {
                                    labelText += separatorString + labelValue.LabelValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        labelText = treeText;
                    }
                }
                else
                {
                    labelText = treeText;
                }
            }

            return labelText;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
