/*
 * Builds the sorted list of library names offered for a component detail mapping in values[0]
 * within an organization in values[1]. The mapping's Id picks a WoodWallComponentType and a flag.
 * The model application plug-in then supplies the library groups for that type. The flag decides
 * whether the group names or the names of the items inside the groups are listed. With no plug-in
 * available the result is an empty list, not null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Integration.FramingModel;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Management.ApplicationFramework;

namespace LormeNix.Admin.UI.Converters
{
    public class VariableLeftToVariableRightTemplateLibraryValuesConverter : IMultiValueConverter
    {
        #region Methods
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Either binding value being null returns null before the plug-in is requested.
            if (values[0] == null || values[1] == null)
            {
                return null;
            }

            List<string> libraryItemValues = new List<string>();
            IModelApp modelApp = PluginProvider.GetModelApplicationPlugIn(false);

            if (modelApp != null)
            {
                var componentDetail = values[0] as ComponentDetailMapping;
                IOrganization organization = values[1] as IOrganization;

                // Values of the wrong type also return null, but only once a plug-in was found;
                // without a plug-in, the empty list at the end is returned instead.
                if (organization == null || componentDetail == null)
                {
                    return null;
                }

                bool isExteriorPanel;
                WoodWallComponentType componentType;

                // Guid.ToString gives the hyphenated lowercase form, so it is upper-cased to match
                // the literals. Each listed Id fixes the component type and whether group names
                // are listed. Any other Id falls back to Undefined with item names.
                switch (componentDetail.Id.ToString().ToUpper())
                {
                    case "56009FDC-C96F-474F-9DEE-F83634CC37F8":
                        isExteriorPanel = false;
                        componentType = WoodWallComponentType.PanelBase;
                        break;
                    case "AD2CF292-3716-40DC-A825-02946AC9A900":
                        isExteriorPanel = true;
                        componentType = WoodWallComponentType.PanelMember;
                        break;
                    case "DE15A160-06FB-48D5-996F-5506D417D128":
                        isExteriorPanel = false;
                        componentType = WoodWallComponentType.PanelMember;
                        break;
                    case "CD3A9A07-A332-4CD6-8D02-0A87DC61CF88":
                        isExteriorPanel = true;
                        componentType = WoodWallComponentType.PanelBoard;
                        break;
                    case "50A64C23-54DB-4E0E-88D0-321C73084C2F":
                        isExteriorPanel = false;
                        componentType = WoodWallComponentType.PanelBoard;
                        break;
					case "8ABEAAC0-665F-47CC-AF8F-95E068F4AFF3":
                        isExteriorPanel = true;
                        componentType = WoodWallComponentType.AdminChangeoverValue;
                        break;
                    case "815D8F2D-A699-403F-AE44-70C21E9184A6":
                        isExteriorPanel = false;
                        componentType = WoodWallComponentType.AdminChangeoverValue;
                        break;
                    default:
                        isExteriorPanel = false;
                        componentType = WoodWallComponentType.Undefined;
                        break;
                }

                var libraryGroups = modelApp.GetLibraryGroups(organization, componentType);

                // When the flag is set, each group contributes its own name, and names repeated
                // across groups are kept.
                if (isExteriorPanel)
                {
                    foreach (var libraryGroup in libraryGroups)
                    {
                        libraryItemValues.Add(libraryGroup.Name);
                    }
                }
                else
                {
                    // Otherwise the item names from every group are merged, and the Contains check
                    // keeps each name once.
                    foreach (var libraryGroup in libraryGroups)
                    {
                        foreach (ILibraryItem libraryItem in libraryGroup.Items)
                        {
                            if ((!libraryItemValues.Contains(libraryItem.Name)))
                            {
                                libraryItemValues.Add(libraryItem.Name);
                            }
                        }
                    }
                }
            }

            // The default string comparer is culture-sensitive, so the order follows the current
            // culture's rules.
            libraryItemValues.Sort();
            return libraryItemValues;
        }

        /// <summary>
        /// The list is display-only; writing back through this converter throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
