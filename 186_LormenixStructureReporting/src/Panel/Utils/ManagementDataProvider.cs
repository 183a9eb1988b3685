/*
 * Finds a management data provider plugin and caches it, along with the labor field descriptions
 * it reports. It uses them to add labor columns to a reporting table, fetch labor values for item
 * IDs in the current job's structure, write those values into data rows and copy them between
 * rows. Index 0 of the field lists and of each value record holds the item ID, so every column
 * loop starts at 1. Both caches are static and filled on first use; a null result leaves a cache
 * null, so the lookup runs again on the next call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.Utils;
using System.Collections;
using LormeNix.Foundation.PluginsAPI;
using Daldaren.ServiceInterfaces;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.General.Utils;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
    public static class ManagementDataProvider
    {
        /// <summary>
        /// Cached provider; stays null until the plugin search yields an instance.
        /// </summary>
        static IExposeManagementDataProvider _managementDataProvider;

        static LaborFields _laborFields;
        /// <summary>
        /// Searches the root folder for assemblies matching the name pattern and keeps the first
        /// instance the enumeration yields.
        /// </summary>
        static IExposeManagementDataProvider GetManagementDataProvider()
        {
            if (_managementDataProvider == null)
            {
                IEnumerable<IExposeManagementDataProvider> managementPlugins =
                    TypeSearcher.GetInstancesFromRootFolder<IExposeManagementDataProvider>(new string[] { "LormeNix.Management.ManagementOutputDataProvider*.dll" }, new List<Type>(new Type[] { typeof(IExposeManagementDataProvider) }));
                if (managementPlugins != null)
                {
                    var enumerator = managementPlugins.GetEnumerator();
                    enumerator.MoveNext();// attempts to move to the first element - that is what's happening here not "skipping" the first one
                    if (enumerator.Current != null && enumerator.Current != null)
                    {
                        _managementDataProvider = enumerator.Current;
                    }
                }
            }
            return _managementDataProvider;
        }

        /// <summary>
        /// Builds the field descriptions from the provider's labor column result; stays null when
        /// there is no provider or the result is null.
        /// </summary>
        static LaborFields GetLaborFields()
        {
            if (_laborFields == null)
            {
                IExposeManagementDataProvider managementDataProvider = GetManagementDataProvider();
                if (managementDataProvider != null)
                {
                    LormeNixDataResult fieldDescriptionResult = managementDataProvider.GetLaborColumns();
                    if (fieldDescriptionResult != null)
                    {
                        _laborFields = new LaborFields(fieldDescriptionResult);
                    }
                }
            }
            return _laborFields;
        }

        public static void AddLaborColumns(IReportingTable dataTable)
        {
            LaborFields laborFields = GetLaborFields();
            if (laborFields != null)
            {
                // Starting at 1 skips the ID field, so a field list of 4 entries adds 3 columns.
                for (int i = 1; i < laborFields.FieldNames.Count; ++i)
                {
                    dataTable.AddInternalField(new DataSetInternalField(laborFields.FieldNames[i], laborFields.FieldDisplayNames[i], laborFields.FieldDescriptions[i], laborFields.FieldTypes[i], null, true));
                }
            }
        }

        /// <summary>
        /// Collects entity IDs in enumeration order and delegates to GetLaborData.
        /// </summary>
        public static Dictionary<Guid, List<object>> GetLaborDataForEntities(EntityCollection entities)
        {
            List<Guid> frameItemIDs = new List<Guid>();
            foreach (IEntity entity in entities)
            {
                frameItemIDs.Add(entity.ID);
            }
            return GetLaborData(frameItemIDs);
        }

        /// <summary>
        /// Returns an empty dictionary in four cases: no provider, null or empty IDs, no job, or a
        /// job without a StructureId.
        /// </summary>
        public static Dictionary<Guid, List<object>> GetLaborData(List<Guid> frameItemIDs)
        {
            Dictionary<Guid, List<object>> ret = new Dictionary<Guid, List<object>>();
            IExposeManagementDataProvider managementDataProvider = GetManagementDataProvider();
            if (managementDataProvider != null && frameItemIDs != null && frameItemIDs.Count > 0)
            {
                IJob jobInfo;
                string entityExtraData;
                IJobPortalEx portal;
                // Only the job info is used here; the portal and extra data outputs are ignored.
                JobUtils.GetJobInfo(out portal, out jobInfo, out entityExtraData);

                if (jobInfo != null)
                {
                    Guid? linkedItemId = jobInfo.StructureId;

                    if (linkedItemId.HasValue)
                    {
                        LormeNixDataResult laborData = managementDataProvider.GetLaborValues(linkedItemId.Value, frameItemIDs);
                        if (laborData != null)
                        {
                            while (laborData.GetRecordData())
                            {
                                // The first value of each record is cast to Guid as the key, and
                                // the whole record, ID included, is copied. If the same ID appears
                                // in two records, Dictionary.Add throws.
                                ret.Add((Guid)((List<object>)laborData.FieldData)[0], new List<object>((List<object>)laborData.FieldData));
                            }
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Loops over the record's values, not the field list, so value i must match field i. Null
        /// values become the field type's default. An item missing from the dictionary leaves the
        /// row unchanged.
        /// </summary>
        public static void PopulateLaborColumns(IDataRow dataRow, Guid itemID, Dictionary<Guid, List<object>> laborData)
        {
            LaborFields laborFields = GetLaborFields();
            if (laborData.ContainsKey(itemID) && laborFields != null)
            {
                List<object> itemLaborData = laborData[itemID];
                for (int i = 1; i < itemLaborData.Count; ++i)
                {
                    object dataValue = itemLaborData[i];
                    string dataName = laborFields.FieldNames[i];// at the 0th index is the EntityID which is not needed

                    dataRow.ChangeField(dataName, (dataValue != null) ? dataValue : GeneralUtils.DefaultValue(laborFields.FieldTypes[i]));
                }
            }
        }
        /// <summary>
        /// Copies each labor field by name from source to target; does nothing if the field
        /// descriptions are unavailable.
        /// </summary>
        public static void CopyLaborRowInformation(IDataRow targetRow, IDataRow sourceRow)
        {
            LaborFields laborFields = GetLaborFields();
            if (laborFields != null)
            {
                for (int i = 1; i < laborFields.FieldNames.Count; ++i)
                {
                    string dataName = laborFields.FieldNames[i];
                    targetRow.ChangeField(dataName, sourceRow.GetFieldValue(dataName));
                }
            }
        }
        /// <summary>
        /// Returns null when no provider is found; otherwise returns the provider's result
        /// unchanged.
        /// </summary>
        public static ReadOnlyCollection<Tuple<Guid, int, int>> GetItemQuantity(IEnumerable<DataContextPart> contextParts)
        {
            ReadOnlyCollection<Tuple<Guid, int, int>> ret = null;
            IExposeManagementDataProvider managementDataProvider = GetManagementDataProvider();
            if (managementDataProvider != null)
            {
                ret = managementDataProvider.GetItemQuantity(contextParts);
            }
            return ret;
        }
    }
}
