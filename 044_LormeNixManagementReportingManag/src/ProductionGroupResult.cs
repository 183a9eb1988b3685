/*
 * Reports production groups as report command rows: a fixed set of group columns followed by
 * optional tracking-point and group user-defined columns. The constructor calls DefineFields,
 * which registers the common group columns, then sixteen named columns, then the dynamic columns,
 * passing the command and _queryParameters to AddQueryParameterFields. Create then runs
 * ProcessCommand, which fetches rows with those query parameters unless only the schema is
 * requested. Each GetRecordData call writes one group's values into FieldData in the order the
 * columns were registered, ending with the dynamic values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using LormeNix.Foundation.Units.UI;

using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Both query parameters have an initial value of True. DefineFields hands the command to
    /// AddQueryParameterFields when it builds the dynamic columns.
    /// </summary>
    [CommandName("Production Group")]
    [QueryParameter("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints", InitialValue="True")]
    [QueryParameter("IncludeUserDefinedFields", "QueryParameter_Description_UserDefinedFields", "QueryParameter_Name_UserDefinedFields", InitialValue="True")]
    [CategoryResourceKey("Command_Category_Project")]
    public class ProductionGroupResult : LormeNixDataResult
    {
        /// <summary>
        /// Fetched group rows. This is an empty list until ProcessCommand fetches. It becomes null
        /// if the data set is not an IList&lt;ProductionGroupData&gt;, and then no records are
        /// returned.
        /// </summary>
        private IList<ProductionGroupData> _groupData;
        /// <summary>
        /// Passed to both AddQueryParameterFields calls during construction and later to the data
        /// set fetch, so fields must be defined before ProcessCommand runs.
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        /// <summary>
        /// Tracking-point column names given to AddQueryParameterFields in DefineFields.
        /// GetRecordData passes the same list to AddDynamicData, so row values line up with those
        /// columns.
        /// </summary>
        private IList<string> _trackingPointDefinedFields;
        /// <summary>
        /// Group user-defined column names, used the same way as the tracking-point list: filled
        /// while defining the schema and reused for each row's dynamic values.
        /// </summary>
        private IList<string> _userDefinedFields;

        #region Create Method

        /// <summary>
        /// The factory method for the Group results.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <param name="command">The command that is being processed.</param>
        /// <param name="schemaOnly">TRUE if we are retrieving just the schema.</param>
        /// <param name="currentDataSelection">The list of current data selections - null returns all entities of given type.</param>
        /// <returns>The newly created Group command results.</returns>
        public static ProductionGroupResult Create (ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new ProductionGroupResult (dataProvider, command);
            // Order matters here. The constructor has already handed _queryParameters to
            // AddQueryParameterFields, and ProcessCommand passes that same list to the fetch.
            result.ProcessCommand (command, schemaOnly, currentDataSelection);

            return result;
        }

        #endregion Create Method

        #region Constructor

        private ProductionGroupResult (ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base (dataProvider)
        {
            _groupData = new List<ProductionGroupData> ();
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>> ();
            _trackingPointDefinedFields = new List<string> ();
            _userDefinedFields = new List<string> ();

            DefineFields (command);
        }

        #endregion Constructor

        #region IDataResult Members

        public override bool GetRecordData ()
        {
            // The index advances before the bounds check, so each call moves one row forward. Once
            // the index reaches _groupData.Count, every later call returns false.
            CurrentRecord++;
            if ((_groupData != null) && (CurrentRecord < _groupData.Count))
            {
                var groupData = _groupData[CurrentRecord];
                FieldData.Clear();
                var providerManager = DataProviderManagerBC.Instance;
                // Common group values go first, matching AddCommonFieldsForGroups in DefineFields.
                // Each Add below must keep the position of its AddField registration, so a new
                // column has to go into both methods at the same place.
                providerManager.AddCommonFieldsDataForGroups(FieldData, groupData);
                FieldData.Add(groupData.StructureId);
                FieldData.Add(groupData.ProjectId);
                FieldData.Add(groupData.CuttingSortFile);
                FieldData.Add(groupData.ProductionDetailsGroupType);
                FieldData.Add(groupData.WorkStation);
                FieldData.Add(groupData.TotalComponentQuantity);
                FieldData.Add(groupData.TotalUniqueDesigns);
                FieldData.Add(groupData.TotalComponentLumberPieces);
                FieldData.Add(groupData.MaximumShippingHeight);
                FieldData.Add(groupData.MaximumShippingLength);
                FieldData.Add(System.Convert.ToDouble(_volumeConverter.Convert(groupData.TotalComponentNominalVolume, null, "Medium", null)));
                FieldData.Add(groupData.TotalComponentPlateWeight);
                FieldData.Add(groupData.TotalWorkUnits);
                FieldData.Add(groupData.TotalWeight);
                FieldData.Add(groupData.MaximumAlternateShippingHeight);
                FieldData.Add(groupData.MaximumAlternateShippingLength);

                // Add any additional fields if configured to
                providerManager.AddDynamicData(FieldData, _trackingPointDefinedFields, groupData.TrackingPointFields);
                // User-defined values follow the tracking-point values, the same order in which
                // DefineFields adds the two dynamic column groups. Swapping either call alone
                // would put values under the wrong headers.
                providerManager.AddDynamicData(FieldData, _userDefinedFields, groupData.UserDefinedFields);

                return true;
            }

            return false;
        }

        #endregion IDataResult Members

        #region Private Methods
        
        /// <summary>
        /// Created by the field initializer, which runs before the constructor body, so it is ready
        /// before any GetRecordData call. One instance serves all rows.
        /// </summary>
        private VolumeConverter _volumeConverter = new VolumeConverter(); 

        /// <summary>
        /// Fills FieldNames, FieldTypes, FieldDescriptions and FieldDisplayNames side by side
        /// through the provider manager. Each AddField call supplies a column type, a column name
        /// and a resource key.
        /// </summary>
        private void DefineFields(LormeNixOutputCommand command)
        {
            var providerManager = DataProviderManagerBC.Instance;
            
            // Add default item fields to data result fields list...
            providerManager.AddCommonFieldsForGroups(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int64?), "StructureId", "ResultField_ParentStructureId");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int64), "ProjectId", "ResultField_ParentProjectId");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "CuttingSortFile", "GroupField_CuttingSortFile");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "ProductionDetailsGroupType", "GroupField_ProductionDetailsGroupType");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "WorkStation", "GroupField_WorkStation");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "TotalComponentQuantity", "GroupField_TotalComponentQuantity");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "TotalUniqueDesigns", "GroupField_TotalUniqueDesigns");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "TotalComponentLumberPieces", "GroupField_TotalComponentLumberPieces");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float), "MaximumShippingHeight", "GroupField_MaximumShippingHeight");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float), "MaximumShippingLength", "GroupField_MaximumShippingLength");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float), "TotalComponentNominalVolume", "GroupField_TotalComponentNominalVolume");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float), "TotalComponentPlateWeight", "GroupField_TotalComponentPlateWeight");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float), "TotalWorkUnits", "GroupField_TotalWorkUnits");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float), "TotalWeight", "GroupField_TotalWeight");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float), "MaximumAlternateShippingHeight", "GroupField_MaximumAlternateShippingHeight");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float), "MaximumAlternateShippingLength", "GroupField_MaximumAlternateShippingLength");

            // Add configured dynamic fields to our data result fields list...
            providerManager.AddQueryParameterFields(command, QueryParameterObjectEnum.TrackingPoint, _trackingPointDefinedFields,
                                                    _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            // Both dynamic calls receive the same _queryParameters list, which ProcessCommand
            // later hands to the fetch. This call runs second, so its user-defined columns follow
            // the tracking-point columns, matching the order used in GetRecordData.
            providerManager.AddQueryParameterFields(command, QueryParameterObjectEnum.GroupUserDefinedFields, _userDefinedFields,
                                                    _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
        }

        #endregion Private Methods

        #region Protected Methods

        protected override void ProcessCommand (LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData ();
            // A schema-only request returns here, leaving _groupData as the empty list from the
            // constructor, so GetRecordData yields no rows.
            if (schemaOnly)
            {
                return;
            }

            // Unlike the ID-only results, this fetch also passes _queryParameters. The as cast
            // gives null if the set has another type.
            _groupData = DataProviderManagerBC.Instance.GetReportingDataSet (ReportingDataSetsEnum.ProductionGroupRowsData, currentDataSelection, _queryParameters) as IList<ProductionGroupData>;
        }

        #endregion Protected Methods
    }
}
