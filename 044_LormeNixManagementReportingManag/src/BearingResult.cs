/*
 * Turns bearing records into a report data result. The constructor declares eight typed columns.
 * Create then loads the bearing data set for the current selection unless only the schema is
 * wanted. Each GetRecordData call copies one record's values into FieldData in the declared column
 * order. Create always runs the constructor before ProcessCommand, so columns are declared before
 * data is loaded.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    [CategoryResourceKey("Command_Category_Item")]
    [CommandName("Bearing Details")]
    public class BearingResult : LormeNixDataResult
    {
        #region Fields
        /// <summary>
        /// Starts as an empty list, so a schema-only result, which never reassigns it, yields no
        /// rows.
        /// </summary>
        private IList<BearingData> _data = new List<BearingData>();
        #endregion

        /// <summary>
        /// The constructor is private, so this is the way to obtain an instance; columns are fixed
        /// first and data loaded second.
        /// </summary>
        public static BearingResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new BearingResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        private BearingResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command) : base(dataProvider)
        {
            DefineFields(command);
        }

        public override bool GetRecordData()
        {
            // The index is advanced before it is checked, so the first call reads element 0 only
            // when CurrentRecord starts at -1; every call past the last record returns false.
            CurrentRecord++;
            // A null list is treated as having no rows; the as cast in ProcessCommand produces
            // null when the data set is not an IList<BearingData>.
            if (_data != null && CurrentRecord < _data.Count)
            {
                BearingData item = _data[CurrentRecord];
                FieldData.Clear();
                // Values are appended in the same order as the columns declared in DefineFields,
                // one per column, so a change to either method needs the same change in the other.
                FieldData.Add(item.ItemsId);
                FieldData.Add(item.Reference);
                FieldData.Add(item.MaxVerticalReaction);
                FieldData.Add(item.MinVerticalReaction);
                FieldData.Add(item.InputWidth);
                FieldData.Add(item.LocationX);
                FieldData.Add(item.LocationY);
                FieldData.Add(item.SupportEntity);
                return true;
            }
            return false;
        }
        private void DefineFields(LormeNixOutputCommand command)
        {
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "ItemId", "BearingField_ItemsId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "BearingRef", "BearingField_BearingRef");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(decimal), "ReactionMaxVert", "BearingField_ReactionMaxVert");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(decimal), "ReactionMinVert", "BearingField_ReactionMinVert");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(decimal), "BearingWidthInput", "BearingField_BearingWidthInput");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(decimal), "BearingLocX", "BearingField_BearingLocX");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(decimal), "BearingLocY", "BearingField_BearingLocY");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "SupportEntity", "BearingField_SupportEntity");
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();
            if (!schemaOnly)
            {
                // The as cast turns a result of another type into null instead of throwing.
                _data = DataProviderManagerBC.Instance.GetBearingDataSet(ReportingDataSetsEnum.BearingReport, currentDataSelection) as IList<BearingData>;
            }
        }
    }
}
