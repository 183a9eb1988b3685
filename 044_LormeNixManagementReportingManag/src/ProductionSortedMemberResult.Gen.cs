/*
 * Exposes a list of production-sorted member records to the report engine as a flat table of
 * typed, named columns, with one row per record. The static Create method builds the object: the
 * constructor starts with an empty list and declares the columns through DefineFields, and then
 * ProcessCommand loads the records from the DataProviderManagerBC instance unless only the schema
 * was requested. GetRecordData then acts as a forward-only cursor. Each call advances
 * CurrentRecord and, while rows remain, refills FieldData with that row's values. The column
 * declarations and the values written for each row are both positional, so their order must stay
 * identical in the two methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// The two attributes attach a command name string and a category key string to the class as
    /// metadata. Nothing in the class body reads them.
    /// </summary>
    [CommandName("Production Sorted Member")]
    [CategoryResourceKey("Command_Category_Project")]
    public class ProductionSortedMemberResult : LormeNix.Reporting.ReportEngine.DataProvider.LormeNixDataResult
    {
        /// <summary>
        /// Holds the rows the cursor walks. The constructor sets it to an empty list, so a
        /// schema-only result still has a non-null list of zero rows. ProcessCommand replaces it
        /// with the loaded data set. That replacement uses an 'as' cast, so _data becomes null when
        /// the returned object is not an IList of ProductionSortedMemberData. This is why
        /// GetRecordData tests for null before indexing.
        /// </summary>
        private IList<LormeNix.Management.Reporting.Entities.ProductionSortedMemberData> _data;

        /// <summary>
        /// Factory for the result, with construction and loading split into two steps. The private
        /// constructor declares the schema, and ProcessCommand then fills the data, so the column
        /// list exists before any rows are read. Because the constructor is private, code outside
        /// the class cannot create an instance directly, which keeps these two steps in this order.
        /// currentDataSelection is passed unchanged to the data set lookup, and schemaOnly decides
        /// whether that lookup runs at all.
        /// </summary>
        public static ProductionSortedMemberResult Create(ManagementOutputDataProvider dataProvider, LormeNix.Reporting.ReportEngine.DataProvider.LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Running the constructor first fills FieldNames, FieldTypes, FieldDescriptions and
            // FieldDisplayNames before ProcessCommand calls CreateEmptyData or loads any rows.
            ProductionSortedMemberResult result = new ProductionSortedMemberResult(dataProvider, command);
            
            // This call must follow construction because it overwrites _data. With schemaOnly set
            // to true it leaves the constructor's empty list in place, so the result yields zero
            // rows but still carries the full column definition.
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            
            // The result is returned ready for reading. GetRecordData advances CurrentRecord
            // before it reads, so no separate positioning call appears in this class.
            return result;
        }
        
        /// <summary>
        /// Passes only the data provider to the base class, and uses the command solely as an
        /// argument to DefineFields. No rows are loaded here, so the object cannot be read until
        /// ProcessCommand has run, which Create ensures.
        /// </summary>
        private ProductionSortedMemberResult(ManagementOutputDataProvider dataProvider, LormeNix.Reporting.ReportEngine.DataProvider.LormeNixOutputCommand command) : base(dataProvider)
        {
            // Starting with an empty list rather than null gives GetRecordData a valid list of
            // zero rows when ProcessCommand skips loading. For example, in schema-only mode
            // _data.Count is 0, so the bounds test on the first call fails and the call returns
            // false.
            _data = new List<LormeNix.Management.Reporting.Entities.ProductionSortedMemberData>();
            
            // Columns are declared once, here, before any data exists. Every row that
            // GetRecordData later writes is matched against this declaration by position.
            DefineFields(command);
        }

        /// <summary>
        /// Advances to the next row. If that row exists, it loads the row's values into FieldData
        /// and returns true; otherwise it returns false and leaves FieldData as the previous row
        /// left it. Rows are read strictly forward, and nothing in this class moves the cursor
        /// back. The row read is the value of CurrentRecord after the increment, so which row comes
        /// first depends on where the base class starts that counter.
        /// </summary>
        public override bool GetRecordData()
        {
            // The increment happens before the bounds test, so the counter moves even on the call
            // that finds no more rows. For example, if CurrentRecord starts at -1 and _data has 3
            // rows, calls one to three read indices 0, 1 and 2 and return true. The fourth call
            // raises the counter to 3, fails the test 3 < 3 and returns false. Any further call
            // raises it again and still returns false.
            ++CurrentRecord;
            // Both conditions are needed. The null test covers a lookup whose result failed the
            // 'as' cast in ProcessCommand, and the count test stops the cursor at the end. The
            // null test comes first, so Count is never read on a null list, and with a null list
            // every call returns false.
            if (_data != null && CurrentRecord < _data.Count)
            {
                // Only this one row is fetched per call, and the same record reference supplies
                // every value added below.
                LormeNix.Management.Reporting.Entities.ProductionSortedMemberData record = _data[CurrentRecord];

                // FieldData is cleared before each row so it holds exactly this row's values.
                // Without the clear, the Add calls below would extend the previous row's values
                // and put every value after the first row at the wrong position.
                FieldData.Clear();

                // The common integer-id values go in first, mirroring DefineFields, which declares
                // the common integer-id fields before any ProductionSortedMemberData column. The
                // number of values this call adds must equal the number of fields
                // AddCommonIntIdFields declares, or every column below would shift.
                DataProviderManagerBC.Instance.AddCommonIntIdFieldsData(FieldData, record);

                // From here on, each Add supplies one column, in exactly the order DefineFields
                // declares them. The first value after the common ones is ParentId, declared
                // Int64, and the last is UserCamberRadius, declared Double. There are 149 Add
                // calls here and 149 AddField calls there, so adding, removing or moving a column
                // in one method requires the same change at the same position in the other.
                FieldData.Add(record.ParentId);
		        // Positions 2 to 10 after the common fields hold workstation, sort order, the two
		        // labels, parent entity type, member type and its name, material and quantity.
		        // DefineFields declares ProductionSortOrder, MemberType and Quantity as Int32 and
		        // the rest of this run as String.
		        FieldData.Add(record.Workstation);
		        FieldData.Add(record.ProductionSortOrder);
		        FieldData.Add(record.ExternalLabel);
		        FieldData.Add(record.ParentLabel);
		        FieldData.Add(record.ParentEntityType);
		        FieldData.Add(record.MemberType);
		        FieldData.Add(record.MemberTypeName);
		        FieldData.Add(record.Material);
		        FieldData.Add(record.Quantity);
		        // OverallLength through SeatLength are thirteen consecutive values, each declared
		        // Single in DefineFields, and they must stay in the same run order as that block.
		        FieldData.Add(record.OverallLength);
		        FieldData.Add(record.TopSideLength);
		        FieldData.Add(record.BottomSideLength);
		        FieldData.Add(record.LongsideLength);
		        FieldData.Add(record.CenterLength);
		        FieldData.Add(record.L2Length);
		        FieldData.Add(record.ZLength);
		        FieldData.Add(record.CutFromLength);
		        FieldData.Add(record.PickingLength);
		        FieldData.Add(record.PlumbLength);
		        FieldData.Add(record.ButtLength);
		        FieldData.Add(record.ScarfLength);
		        FieldData.Add(record.SeatLength);
		        // The three cut counts, declared Int32, sit between the length block and the
		        // per-cut values.
		        FieldData.Add(record.NumberOfCuts);
		        FieldData.Add(record.NumberOfLeftCuts);
		        FieldData.Add(record.NumberOfRightCuts);
		        // Per-cut values come as two runs of six: all six lengths first, then all six
		        // angles, not a length and angle pair for each cut. Cut1Length is position 27
		        // after the common fields and Cut1Angle is position 33. DefineFields uses the same
		        // two runs, so a seventh cut would need a new entry in each run in both methods.
		        FieldData.Add(record.Cut1Length);
		        FieldData.Add(record.Cut2Length);
		        FieldData.Add(record.Cut3Length);
		        FieldData.Add(record.Cut4Length);
		        FieldData.Add(record.Cut5Length);
		        FieldData.Add(record.Cut6Length);
		        FieldData.Add(record.Cut1Angle);
		        FieldData.Add(record.Cut2Angle);
		        FieldData.Add(record.Cut3Angle);
		        FieldData.Add(record.Cut4Angle);
		        FieldData.Add(record.Cut5Angle);
		        FieldData.Add(record.Cut6Angle);
		        // The left bevel group of six values (type, type text, two angles, two offsets) is
		        // followed by the right group with the same layout. DefineFields declares the
		        // angles and offsets as Single.
		        FieldData.Add(record.BevelLeftType);
		        FieldData.Add(record.BevelLeftTypeText);
		        FieldData.Add(record.BevelLeftAngle1);
		        FieldData.Add(record.BevelLeftAngle2);
		        FieldData.Add(record.BevelLeftOffset1);
		        FieldData.Add(record.BevelLeftOffset2);
		        FieldData.Add(record.BevelRightType);
		        FieldData.Add(record.BevelRightTypeText);
		        FieldData.Add(record.BevelRightAngle1);
		        FieldData.Add(record.BevelRightAngle2);
		        FieldData.Add(record.BevelRightOffset1);
		        FieldData.Add(record.BevelRightOffset2);
		        // CutPolygon is declared String. The four flags after it are declared Boolean, and
		        // TurboWebOverallLength after them is declared Single.
		        FieldData.Add(record.CutPolygon);
		        FieldData.Add(record.UsesTurboWebCutting);
		        FieldData.Add(record.UsesTurboWebStockCutting);
		        FieldData.Add(record.IsRoundedLeft);
		        FieldData.Add(record.IsRoundedRight);
		        FieldData.Add(record.TurboWebOverallLength);
		        // Offsets, extensions, the auto-saw length, and the hold-down, infeed and lumber
		        // stop positions form a run of twelve Single columns, with left before right in
		        // each pair.
		        FieldData.Add(record.TopOffsetLeft);
		        FieldData.Add(record.TopOffsetRight);
		        FieldData.Add(record.SecondOffsetLeft);
		        FieldData.Add(record.SecondOffsetRight);
		        FieldData.Add(record.ExtensionLeft);
		        FieldData.Add(record.ExtensionRight);
		        FieldData.Add(record.LengthAutoSaw);
		        FieldData.Add(record.HolddownPositionLeft);
		        FieldData.Add(record.HolddownPositionRight);
		        FieldData.Add(record.InfeedPositionLeft);
		        FieldData.Add(record.InfeedPositionRight);
		        FieldData.Add(record.LumberStop);
		        // Blade values come as three runs of six: angles, then centerlines, then in-cut
		        // flags, each numbered 1 to 6 within its run. Blade1Angle is position 69 after the
		        // common fields. Angles and centerlines are declared Single and the in-cut flags
		        // Boolean.
		        FieldData.Add(record.Blade1Angle);
		        FieldData.Add(record.Blade2Angle);
		        FieldData.Add(record.Blade3Angle);
		        FieldData.Add(record.Blade4Angle);
		        FieldData.Add(record.Blade5Angle);
		        FieldData.Add(record.Blade6Angle);
		        FieldData.Add(record.Blade1Centerline);
		        FieldData.Add(record.Blade2Centerline);
		        FieldData.Add(record.Blade3Centerline);
		        FieldData.Add(record.Blade4Centerline);
		        FieldData.Add(record.Blade5Centerline);
		        FieldData.Add(record.Blade6Centerline);
		        FieldData.Add(record.IsBlade1InCut);
		        FieldData.Add(record.IsBlade2InCut);
		        FieldData.Add(record.IsBlade3InCut);
		        FieldData.Add(record.IsBlade4InCut);
		        FieldData.Add(record.IsBlade5InCut);
		        FieldData.Add(record.IsBlade6InCut);
		        // The Metracut values are grouped by side rather than by kind: tilt, angle and
		        // bevel type for the left, then the same three for the right. The bevel types are
		        // declared String and the others Single.
		        FieldData.Add(record.MetracutTiltLeft);
		        FieldData.Add(record.MetracutAngleLeft);
		        FieldData.Add(record.MetracutBevelTypeLeft);
		        FieldData.Add(record.MetracutTiltRight);
		        FieldData.Add(record.MetracutAngleRight);
		        FieldData.Add(record.MetracutBevelTypeRight);
		        // The six material values mix types: size, grade, species and treatment are
		        // declared String, while depth and width are declared Single. Swapping two of them
		        // would put a number under a String declaration or the reverse.
		        FieldData.Add(record.MaterialSize);
		        FieldData.Add(record.MaterialGrade);
		        FieldData.Add(record.MaterialSpecies);
		        FieldData.Add(record.MaterialDepth);
		        FieldData.Add(record.MaterialWidth);
		        FieldData.Add(record.MaterialTreatment);
		        // Sort and scheme names are declared String and SortOrderInScheme is declared
		        // Int32. The two member volumes that follow are declared Double, unlike the Single
		        // lengths earlier in the row.
		        FieldData.Add(record.SortName);
		        FieldData.Add(record.SchemeName);
		        FieldData.Add(record.MultiSchemeName);
		        FieldData.Add(record.SortOrderInScheme);
		        FieldData.Add(record.ActualMemberVolume);
		        FieldData.Add(record.NominalMemberVolume);
		        // Location and bow values are declared String, and slope and the two jig extents
		        // Single. PanelOpeningName is String, lintel or jamb location, razer length and
		        // the multi-nail length are Single, and the multi-nail type is String.
		        FieldData.Add(record.MemberLocationInTruss);
		        FieldData.Add(record.LeftEndLocation);
		        FieldData.Add(record.BottomSideLocation);
		        FieldData.Add(record.BowIndicator);
		        FieldData.Add(record.MemberSlope);
		        FieldData.Add(record.JigLocationMinX);
		        FieldData.Add(record.JigLocationMaxX);
		        FieldData.Add(record.PanelOpeningName);
		        FieldData.Add(record.LintelJambLocation);
		        FieldData.Add(record.RazerLength);
		        FieldData.Add(record.MultiNailTypeLengthLength);
		        FieldData.Add(record.MultiNailTypeLengthType);
		        // The three SMI columns are two strings followed by a sequence number declared
		        // Int32.
		        FieldData.Add(record.SMIJigCode);
		        FieldData.Add(record.SMITrussGroup);
		        FieldData.Add(record.SMITrussSequence);
		        // ShowOnCuttingList through SuppressRepeatedTrussMarks are eighteen consecutive
		        // columns that DefineFields declares as Boolean. Because they share one type,
		        // misordering them would not break any declared type; it would only show up as
		        // values under the wrong names.
		        FieldData.Add(record.ShowOnCuttingList);
		        FieldData.Add(record.ShowOnPickingList);
		        FieldData.Add(record.ShowOnCatcherList);
		        FieldData.Add(record.PickingListThisSort);
		        FieldData.Add(record.PickingListWholeJob);
		        FieldData.Add(record.PickingListTrussByTruss);
		        FieldData.Add(record.DrawCutMember);
		        FieldData.Add(record.ShowDividerLines);
		        FieldData.Add(record.UseDittoMarksOnCutting);
		        FieldData.Add(record.CompressionGroupMemberName);
		        FieldData.Add(record.CompressionGroupTrussName);
		        FieldData.Add(record.CompressionGroupJobName);
		        FieldData.Add(record.BringUpLikeMembers);
		        FieldData.Add(record.ShowTForOverallLength);
		        FieldData.Add(record.ShowZForStockLength);
		        FieldData.Add(record.ShowRecordNumbersAtDefaultSpacing);
		        FieldData.Add(record.ShowRecordNumbersEveryTenthRecord);
		        FieldData.Add(record.SuppressRepeatedTrussMarks);
		        // WorkstationType is declared String, followed by the notch count as Int32 and the
		        // notch polygons as String.
		        FieldData.Add(record.WorkstationType);
		        FieldData.Add(record.NotchQuantity);
		        FieldData.Add(record.NotchPolygons);
		        // The job and parent reference string is followed by three parent span values, all
		        // declared Double.
		        FieldData.Add(record.JobAndParentReference);
		        FieldData.Add(record.ParentSpan);
		        FieldData.Add(record.ParentBaseSpan);
		        FieldData.Add(record.ParentMaxSpan);
		        // The final five columns are the structure reference, the user treatment type and
		        // code, the camber flag and the camber radius. UserCamberRadius closes the row at
		        // position 149 after the common fields.
		        FieldData.Add(record.StructureReference);
		        FieldData.Add(record.UserTreatmentType);
		        FieldData.Add(record.UserTreatmentCode);
		        FieldData.Add(record.UserIsCambered);
		        FieldData.Add(record.UserCamberRadius);

                // Tells the caller that FieldData now holds one complete row: the common values
                // followed by the 149 member values.
                return true;
            }

            // Reached when there is no list or the cursor has passed the last row. FieldData is
            // not cleared on this path, so it still holds the previous row's values, and
            // CurrentRecord has already been advanced.
            return false;
        }

        /// <summary>
        /// Declares the schema by passing the same four collections, FieldNames, FieldTypes,
        /// FieldDescriptions and FieldDisplayNames, to every AddField call, together with a CLR
        /// type, a column name and a key string. Every column is declared unconditionally, so the
        /// schema is the same for every instance.
        /// </summary>
        private void DefineFields(LormeNix.Reporting.ReportEngine.DataProvider.LormeNixOutputCommand command)
        {
            // Common integer-id columns are declared first, in step with GetRecordData, which adds
            // their values first through AddCommonIntIdFieldsData.
            DataProviderManagerBC.Instance.AddCommonIntIdFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

            // The column name comes from nameof on the matching property, which the compiler turns
            // into the bare property name, so this call names the column "ParentId" and renaming
            // the property renames the column. The last argument is the prefix
            // ProductionSortedMemberField_ followed by the same property name. Int64 here is the
            // declared type for position 1.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int64), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ParentId), "ProductionSortedMemberField_ParentId");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Workstation), "ProductionSortedMemberField_Workstation");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int32), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ProductionSortOrder), "ProductionSortedMemberField_ProductionSortOrder");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ExternalLabel), "ProductionSortedMemberField_ExternalLabel");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ParentLabel), "ProductionSortedMemberField_ParentLabel");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ParentEntityType), "ProductionSortedMemberField_ParentEntityType");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int32), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MemberType), "ProductionSortedMemberField_MemberType");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MemberTypeName), "ProductionSortedMemberField_MemberTypeName");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Material), "ProductionSortedMemberField_Material");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int32), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Quantity), "ProductionSortedMemberField_Quantity");
	        // Thirteen consecutive Single declarations, OverallLength to SeatLength, matching the
	        // length block in GetRecordData.
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.OverallLength), "ProductionSortedMemberField_OverallLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.TopSideLength), "ProductionSortedMemberField_TopSideLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BottomSideLength), "ProductionSortedMemberField_BottomSideLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.LongsideLength), "ProductionSortedMemberField_LongsideLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.CenterLength), "ProductionSortedMemberField_CenterLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.L2Length), "ProductionSortedMemberField_L2Length");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ZLength), "ProductionSortedMemberField_ZLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.CutFromLength), "ProductionSortedMemberField_CutFromLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.PickingLength), "ProductionSortedMemberField_PickingLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.PlumbLength), "ProductionSortedMemberField_PlumbLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ButtLength), "ProductionSortedMemberField_ButtLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ScarfLength), "ProductionSortedMemberField_ScarfLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.SeatLength), "ProductionSortedMemberField_SeatLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int32), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.NumberOfCuts), "ProductionSortedMemberField_NumberOfCuts");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int32), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.NumberOfLeftCuts), "ProductionSortedMemberField_NumberOfLeftCuts");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int32), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.NumberOfRightCuts), "ProductionSortedMemberField_NumberOfRightCuts");
	        // Cut lengths 1 to 6, then cut angles 1 to 6, all declared Single, in the same two
	        // runs GetRecordData writes.
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Cut1Length), "ProductionSortedMemberField_Cut1Length");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Cut2Length), "ProductionSortedMemberField_Cut2Length");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Cut3Length), "ProductionSortedMemberField_Cut3Length");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Cut4Length), "ProductionSortedMemberField_Cut4Length");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Cut5Length), "ProductionSortedMemberField_Cut5Length");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Cut6Length), "ProductionSortedMemberField_Cut6Length");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Cut1Angle), "ProductionSortedMemberField_Cut1Angle");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Cut2Angle), "ProductionSortedMemberField_Cut2Angle");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Cut3Angle), "ProductionSortedMemberField_Cut3Angle");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Cut4Angle), "ProductionSortedMemberField_Cut4Angle");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Cut5Angle), "ProductionSortedMemberField_Cut5Angle");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Cut6Angle), "ProductionSortedMemberField_Cut6Angle");
	        // Left and then right bevel groups of six, each with two angles and two offsets
	        // declared Single after its type entries.
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int32), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BevelLeftType), "ProductionSortedMemberField_BevelLeftType");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int32), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BevelLeftTypeText), "ProductionSortedMemberField_BevelLeftTypeText");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BevelLeftAngle1), "ProductionSortedMemberField_BevelLeftAngle1");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BevelLeftAngle2), "ProductionSortedMemberField_BevelLeftAngle2");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BevelLeftOffset1), "ProductionSortedMemberField_BevelLeftOffset1");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BevelLeftOffset2), "ProductionSortedMemberField_BevelLeftOffset2");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int32), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BevelRightType), "ProductionSortedMemberField_BevelRightType");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int32), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BevelRightTypeText), "ProductionSortedMemberField_BevelRightTypeText");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BevelRightAngle1), "ProductionSortedMemberField_BevelRightAngle1");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BevelRightAngle2), "ProductionSortedMemberField_BevelRightAngle2");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BevelRightOffset1), "ProductionSortedMemberField_BevelRightOffset1");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BevelRightOffset2), "ProductionSortedMemberField_BevelRightOffset2");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.CutPolygon), "ProductionSortedMemberField_CutPolygon");
	        // Four Boolean flags, then thirteen Single values from TurboWebOverallLength through
	        // LumberStop, which lands at position 68.
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.UsesTurboWebCutting), "ProductionSortedMemberField_UsesTurboWebCutting");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.UsesTurboWebStockCutting), "ProductionSortedMemberField_UsesTurboWebStockCutting");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.IsRoundedLeft), "ProductionSortedMemberField_IsRoundedLeft");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.IsRoundedRight), "ProductionSortedMemberField_IsRoundedRight");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.TurboWebOverallLength), "ProductionSortedMemberField_TurboWebOverallLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.TopOffsetLeft), "ProductionSortedMemberField_TopOffsetLeft");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.TopOffsetRight), "ProductionSortedMemberField_TopOffsetRight");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.SecondOffsetLeft), "ProductionSortedMemberField_SecondOffsetLeft");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.SecondOffsetRight), "ProductionSortedMemberField_SecondOffsetRight");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ExtensionLeft), "ProductionSortedMemberField_ExtensionLeft");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ExtensionRight), "ProductionSortedMemberField_ExtensionRight");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.LengthAutoSaw), "ProductionSortedMemberField_LengthAutoSaw");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.HolddownPositionLeft), "ProductionSortedMemberField_HolddownPositionLeft");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.HolddownPositionRight), "ProductionSortedMemberField_HolddownPositionRight");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.InfeedPositionLeft), "ProductionSortedMemberField_InfeedPositionLeft");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.InfeedPositionRight), "ProductionSortedMemberField_InfeedPositionRight");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.LumberStop), "ProductionSortedMemberField_LumberStop");
	        // Three runs of six for blades 1 to 6: angles and centerlines declared Single and
	        // in-cut flags Boolean, ending at position 86.
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Blade1Angle), "ProductionSortedMemberField_Blade1Angle");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Blade2Angle), "ProductionSortedMemberField_Blade2Angle");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Blade3Angle), "ProductionSortedMemberField_Blade3Angle");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Blade4Angle), "ProductionSortedMemberField_Blade4Angle");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Blade5Angle), "ProductionSortedMemberField_Blade5Angle");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Blade6Angle), "ProductionSortedMemberField_Blade6Angle");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Blade1Centerline), "ProductionSortedMemberField_Blade1Centerline");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Blade2Centerline), "ProductionSortedMemberField_Blade2Centerline");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Blade3Centerline), "ProductionSortedMemberField_Blade3Centerline");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Blade4Centerline), "ProductionSortedMemberField_Blade4Centerline");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Blade5Centerline), "ProductionSortedMemberField_Blade5Centerline");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.Blade6Centerline), "ProductionSortedMemberField_Blade6Centerline");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.IsBlade1InCut), "ProductionSortedMemberField_IsBlade1InCut");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.IsBlade2InCut), "ProductionSortedMemberField_IsBlade2InCut");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.IsBlade3InCut), "ProductionSortedMemberField_IsBlade3InCut");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.IsBlade4InCut), "ProductionSortedMemberField_IsBlade4InCut");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.IsBlade5InCut), "ProductionSortedMemberField_IsBlade5InCut");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.IsBlade6InCut), "ProductionSortedMemberField_IsBlade6InCut");
	        // Metracut values for the left side first, then the right, with tilt and angle
	        // declared Single and bevel type String.
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MetracutTiltLeft), "ProductionSortedMemberField_MetracutTiltLeft");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MetracutAngleLeft), "ProductionSortedMemberField_MetracutAngleLeft");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MetracutBevelTypeLeft), "ProductionSortedMemberField_MetracutBevelTypeLeft");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MetracutTiltRight), "ProductionSortedMemberField_MetracutTiltRight");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MetracutAngleRight), "ProductionSortedMemberField_MetracutAngleRight");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MetracutBevelTypeRight), "ProductionSortedMemberField_MetracutBevelTypeRight");
	        // The material columns are four String declarations and two Single ones for depth and
	        // width, in the same order as their values.
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MaterialSize), "ProductionSortedMemberField_MaterialSize");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MaterialGrade), "ProductionSortedMemberField_MaterialGrade");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MaterialSpecies), "ProductionSortedMemberField_MaterialSpecies");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MaterialDepth), "ProductionSortedMemberField_MaterialDepth");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MaterialWidth), "ProductionSortedMemberField_MaterialWidth");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MaterialTreatment), "ProductionSortedMemberField_MaterialTreatment");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.SortName), "ProductionSortedMemberField_SortName");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.SchemeName), "ProductionSortedMemberField_SchemeName");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MultiSchemeName), "ProductionSortedMemberField_MultiSchemeName");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int32), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.SortOrderInScheme), "ProductionSortedMemberField_SortOrderInScheme");
	        // The two member volumes are declared Double, unlike the Single lengths above.
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Double), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ActualMemberVolume), "ProductionSortedMemberField_ActualMemberVolume");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Double), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.NominalMemberVolume), "ProductionSortedMemberField_NominalMemberVolume");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MemberLocationInTruss), "ProductionSortedMemberField_MemberLocationInTruss");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.LeftEndLocation), "ProductionSortedMemberField_LeftEndLocation");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BottomSideLocation), "ProductionSortedMemberField_BottomSideLocation");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BowIndicator), "ProductionSortedMemberField_BowIndicator");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MemberSlope), "ProductionSortedMemberField_MemberSlope");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.JigLocationMinX), "ProductionSortedMemberField_JigLocationMinX");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.JigLocationMaxX), "ProductionSortedMemberField_JigLocationMaxX");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.PanelOpeningName), "ProductionSortedMemberField_PanelOpeningName");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.LintelJambLocation), "ProductionSortedMemberField_LintelJambLocation");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.RazerLength), "ProductionSortedMemberField_RazerLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Single), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MultiNailTypeLengthLength), "ProductionSortedMemberField_MultiNailTypeLengthLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.MultiNailTypeLengthType), "ProductionSortedMemberField_MultiNailTypeLengthType");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.SMIJigCode), "ProductionSortedMemberField_SMIJigCode");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.SMITrussGroup), "ProductionSortedMemberField_SMITrussGroup");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int32), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.SMITrussSequence), "ProductionSortedMemberField_SMITrussSequence");
	        // Eighteen Boolean declarations through SuppressRepeatedTrussMarks. GetRecordData
	        // writes the matching eighteen values in the same order.
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ShowOnCuttingList), "ProductionSortedMemberField_ShowOnCuttingList");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ShowOnPickingList), "ProductionSortedMemberField_ShowOnPickingList");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ShowOnCatcherList), "ProductionSortedMemberField_ShowOnCatcherList");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.PickingListThisSort), "ProductionSortedMemberField_PickingListThisSort");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.PickingListWholeJob), "ProductionSortedMemberField_PickingListWholeJob");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.PickingListTrussByTruss), "ProductionSortedMemberField_PickingListTrussByTruss");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.DrawCutMember), "ProductionSortedMemberField_DrawCutMember");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ShowDividerLines), "ProductionSortedMemberField_ShowDividerLines");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.UseDittoMarksOnCutting), "ProductionSortedMemberField_UseDittoMarksOnCutting");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.CompressionGroupMemberName), "ProductionSortedMemberField_CompressionGroupMemberName");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.CompressionGroupTrussName), "ProductionSortedMemberField_CompressionGroupTrussName");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.CompressionGroupJobName), "ProductionSortedMemberField_CompressionGroupJobName");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.BringUpLikeMembers), "ProductionSortedMemberField_BringUpLikeMembers");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ShowTForOverallLength), "ProductionSortedMemberField_ShowTForOverallLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ShowZForStockLength), "ProductionSortedMemberField_ShowZForStockLength");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ShowRecordNumbersAtDefaultSpacing), "ProductionSortedMemberField_ShowRecordNumbersAtDefaultSpacing");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ShowRecordNumbersEveryTenthRecord), "ProductionSortedMemberField_ShowRecordNumbersEveryTenthRecord");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.SuppressRepeatedTrussMarks), "ProductionSortedMemberField_SuppressRepeatedTrussMarks");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.WorkstationType), "ProductionSortedMemberField_WorkstationType");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Int32), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.NotchQuantity), "ProductionSortedMemberField_NotchQuantity");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.NotchPolygons), "ProductionSortedMemberField_NotchPolygons");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.JobAndParentReference), "ProductionSortedMemberField_JobAndParentReference");
	        // The three parent spans are declared Double.
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Double), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ParentSpan), "ProductionSortedMemberField_ParentSpan");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Double), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ParentBaseSpan), "ProductionSortedMemberField_ParentBaseSpan");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Double), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.ParentMaxSpan), "ProductionSortedMemberField_ParentMaxSpan");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.StructureReference), "ProductionSortedMemberField_StructureReference");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.UserTreatmentType), "ProductionSortedMemberField_UserTreatmentType");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(String), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.UserTreatmentCode), "ProductionSortedMemberField_UserTreatmentCode");
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Boolean), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.UserIsCambered), "ProductionSortedMemberField_UserIsCambered");
	        // Last declaration, position 149. The last Add in GetRecordData must remain its
	        // counterpart.
	        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Double), nameof(LormeNix.Management.Reporting.Entities.ProductionSortedMemberData.UserCamberRadius), "ProductionSortedMemberField_UserCamberRadius");
        }

        /// <summary>
        /// Runs after the constructor has declared the columns. It first calls CreateEmptyData.
        /// Then, unless only the schema was requested, it replaces _data with the data set looked
        /// up under Reporting_ProductionSortedMemberData for the given selection. With schemaOnly
        /// true no lookup happens, and _data keeps the constructor's empty list.
        /// </summary>
        protected override void ProcessCommand(LormeNix.Reporting.ReportEngine.DataProvider.LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Called before any loading, on both the schema-only path and the full path.
            CreateEmptyData();
            
            // Skipping the lookup is what makes a schema-only request return the declared columns
            // with zero rows.
            if (!schemaOnly)
            {
                // The lookup result is converted with 'as', which yields null instead of throwing
                // when the object is not an IList of ProductionSortedMemberData. In that case
                // _data becomes null in place of the empty list, and the null test in
                // GetRecordData makes every call return false. currentDataSelection is passed
                // through unchanged.
                _data = DataProviderManagerBC.Instance.GetReportingDataSet(LormeNix.Management.Reporting.Entities.ReportingDataSetsEnum.Reporting_ProductionSortedMemberData, currentDataSelection) as IList<LormeNix.Management.Reporting.Entities.ProductionSortedMemberData>;
            }
        }
    }
}
