/*
 * Shows the query builder dialog to create or edit a QueryModel, checks the current user's
 * custom-query privileges, and offers static helpers that turn enum-coded DataTable columns into
 * display text and build a readable label path for a business property. AddNewQuery and
 * EditQueryModel both go through DisplayQueryBuilder, which rebuilds dynamic metadata, resolves
 * the window from the Unity container and shows it modally. A new query is fetched again by id
 * after the dialog succeeds, while an edit reloads and refreshes the stored model and lets the
 * dialog work on a clone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SecurityLogic;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.UI.Shared.FilterConfiguration;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.SyncService;
using Unity;
using Unity.Resolution;

namespace LormeNix.Common.UI.Services
{
    public class QueryBuilderService : DialogService, IQueryBuilderService
    {
        private readonly IUnityContainer _container;
        private readonly IAdminSyncManager _syncManager;

        public QueryBuilderService(IUnityContainer container, IAdminSyncManager syncManager)
        {
            _container = container;
            _syncManager = syncManager;
        }

        /// <summary>
        /// Each dictionary key names a column; String1 is an assembly name, String2 an enum type in
        /// it, and String3 an optional converter type in the same assembly. A new column is filled
        /// with display text, then takes the value column's place, name and property info.
        /// </summary>
        public static DataTable ConvertEnumData(DataTable table, IDictionary<string, ThreeStrings> enumeratedColumnsList)
        {
            foreach (var enumeratedColumns in enumeratedColumnsList)
            {
                DataColumn valueColumn = table.Columns[enumeratedColumns.Key];
                DataColumn displayColumn = table.Columns.Add();
                Assembly enumsAssembly = Assembly.Load(enumeratedColumns.Value.String1);
                Type type = enumsAssembly.GetType(enumeratedColumns.Value.String2);

                string valueMarkupExtension = enumeratedColumns.Value.String3;

                foreach (DataRow row in table.Rows)
                {
                    object cellValue = row[valueColumn];
                    if (cellValue != DBNull.Value)
                    {
                        // String columns are parsed by enum member name, and other columns by
                        // underlying value, so an int cell of 2 becomes the member whose value is
                        // 2.
                        var enumValueStr = (Enum)(valueColumn.DataType == typeof(string) ? Enum.Parse(type, cellValue.ToString()) : Enum.ToObject(type, cellValue));
                        if (!string.IsNullOrWhiteSpace(valueMarkupExtension))
                        {
                            // A fresh converter instance is created for every non-null cell.
                            var obj = enumsAssembly.CreateInstance(valueMarkupExtension);
                            if (obj != null && obj is IValueConverter)
                            {
                                IValueConverter converter = (IValueConverter)obj;
                                var xValue = converter.Convert(enumValueStr, type, null, CultureInfo.CurrentCulture);
                                if (xValue != null)
                                {
                                    row[displayColumn] = xValue.ToString();
                                }
                            }
                            // Once a converter name is given, the default display conversion is
                            // skipped, so a cell stays unassigned if the type is not an
                            // IValueConverter or Convert returns null.
                            continue;
                        }
                        row[displayColumn] = EnumToDisplayConverter.ToDisplayString(type, enumValueStr);
                    }
                    else
                    {
                        // Null cells show as empty text rather than staying DBNull.
                        row[displayColumn] = string.Empty;
                    }
                }

                // The display column takes the value column's index, pushing the value column one
                // place right before it is removed. It is renamed only after the removal, so the
                // collection never holds two columns with the same name.
                displayColumn.SetOrdinal(table.Columns.IndexOf(valueColumn));
                table.Columns.Remove(valueColumn);
                displayColumn.ColumnName = valueColumn.ColumnName;

                // The removed column's property info is still readable and is copied onto the
                // display column.
                DataTableUtilities
                    .GetDataColumnPropertyInfo(valueColumn)
                    .ApplyTo(displayColumn);
            }
            // Marks all rows unchanged so the added display values don't appear as pending edits.
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// Joins the object type, group and subgroup with " / " ahead of the localized name, e.g.
        /// "Order / Details / " plus the name when the subgroup is empty. A null property yields an
        /// empty string, and no prefix is added without a dynamic object type.
        /// </summary>
        public static string GetBusinessPropertyMetadataPath(BusinessPropertyMetadata businessProperty)
        {
            if (businessProperty == null)
            {
                return string.Empty;
            }
            StringBuilder path = new StringBuilder();
            if (businessProperty.DynamicDataBusinessObjectType != null)
            {
                string businessObject = EnumToDisplayConverter.ToDisplayString((Enum)businessProperty.DynamicDataBusinessObjectType);
                path.Append(businessObject);
                if (!string.IsNullOrEmpty(businessProperty.GroupName))
                {
                    path.Append(" / ");
                    path.Append(businessProperty.GroupName);
                }
                if (!string.IsNullOrEmpty(businessProperty.SubGroupName))
                {
                    path.Append(" / ");
                    path.Append(businessProperty.SubGroupName);
                }
                // Prevents a leading separator when the object type's display text is empty and
                // there are no groups.
                if (path.Length > 0)
                {
                    path.Append(" / ");
                }
            }
            path.Append(MetadataHelper.GetBusinessPropertyLocalizedName(businessProperty, true));
            return path.ToString();
        }

        public QueryModel AddNewQuery(FilterType filterType)
        {
            var model = new QueryModel(LogonAPI.Instance.CurrentlyLoggedInUserId, filterType, LormeNix.Common.BusinessEntities.Metadata.BusinessObjectOrderTransaction);

            // A dialog result of false gives !false = true, and null gives null ?? true, so both
            // return null. Only true continues.
            if (!DisplayQueryBuilder(model, Mode.AddNew) ?? true)
            {
                return null;
            }

            // Returns a copy fetched from the manager by id, not the instance the dialog edited.
            return ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>().Get(model.Id);
        }

        public QueryModel EditQueryModel(QueryModel model)
        {
            var editMode = Mode.Edit;
            var modelManagerBC = ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>();

            // Reloads the stored model and refreshes it through the sync manager before editing,
            // so the dialog starts from current data.
            model = modelManagerBC.Get(model.Id);
            modelManagerBC.RefreshQueryModel(model, _syncManager);

            // The dialog edits a clone, which is returned only when the dialog result is true.
            QueryModel cloneModel = (QueryModel)model.Clone();
            if (!DisplayQueryBuilder(cloneModel, editMode) ?? true)
            {
                return null;
            }

            return cloneModel;
        }

        public bool HasSystemPermission()
        {
            var permission = SecurityLogicAPI.GetCurrentUserPrivilege(CommonPermission.CustomQueryPublic);
            return permission.HasFlag(Privilege.Update);
        }

        public bool HasUserPermission()
        {
            var permission = SecurityLogicAPI.GetCurrentUserPrivilege(CommonPermission.CustomQueryPrivate);
            return permission.HasFlag(Privilege.Update);
        }

        public bool HasPermission(QueryModel model)
        {
            // Public queries need the public privilege and private queries need the private one;
            // each check requires the Update flag.
            return (model.IsPublic && HasSystemPermission()) || (!model.IsPublic && HasUserPermission());
        }

        public bool HasRefreshRatePermission()
        {
            var permission = SecurityLogicAPI.GetCurrentUserPrivilege(CommonPermission.CustomQueryRefreshRate);
            return permission.HasFlag(Privilege.Update);
        }

        private bool? DisplayQueryBuilder(QueryModel model, Mode mode)
        {
            //first update dynamic businessObjectMetadata
            MetadataHelper.BuildDynamicProperties(null);

            // Unity matches overrides by constructor parameter name, so these strings must match
            // QueryBuilderWindow's constructor parameters.
            QueryBuilderWindow window = _container.Resolve<QueryBuilderWindow>(
                new ParameterOverride("filterBase", model), new ParameterOverride("currentlyLoggedUserId", LogonAPI.Instance.CurrentlyLoggedInUserId)
                , new ParameterOverride("mode", mode));
            // Owning the dialog by the active window keeps it attached to the window the user is
            // working in.
            window.Owner = FindActiveWindow();
            return window.ShowDialog();
        }
    }
}
