/*
 * Moves matrix and constant data between Excel workbooks and the in-memory administration model.
 * On import, the sheets read from a workbook are checked by MatricesImportDataValidationService;
 * any errors come back as broken rules, and on success the matrix is cleared and rebuilt. The
 * rebuild seeds the first row, column and layer directly, adds the remaining headers through
 * MatricesService, then loads the cells and syncs the facility matrix. On export, each matrix
 * layer becomes one DataTable with a header row and one row per row-axis value, or all constants
 * go into one 14-column table, and the tables are saved to a workbook. Selection and entity-type
 * axes are translated between display names and stored ID strings through upper-cased lookup
 * dictionaries.
 */
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.Resources;
using LormeNix.Administration.Services;
using LormeNix.Admin.UI.FacilityConfig.Values;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.EntityTypes;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.OfficeHelpers.ExcelHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LormeNix.Admin.UI.Services
{
    /// <summary>
    /// Contains methods for importing and exporting data.
    /// </summary>
    public class DataImportExportService
    {
        /// <summary>
        /// Returns an empty list when the import succeeded. When validation fails, only the broken
        /// rules are returned and the matrix is never touched, because
        /// ImportValidatedDataIntoMatrix runs only in the success branch.
        /// </summary>
        public static List<BrokenRule> TryImportDataIntoMatrix(Matrix matrix, FacilityMatrix facilityMatrix, List<DataTable> dataTables)
        {
            List<BrokenRule> dataValidationBrokenRules = new List<BrokenRule>();

            // The same tables are given to the validator both raw and wrapped in
            // RawImportMatrixData.
            RawImportMatrixData rawData = new RawImportMatrixData(dataTables);

            HashSet<MatricesDataImportError> validationErrors;
            ValidatedImportMatrixData validatedData;

            // validatedData is read only in the success branch, where the validator reported the
            // data as usable.
            if (!MatricesImportDataValidationService.ValidateDataForImport(dataTables, rawData, matrix, out validationErrors, out validatedData))
            {
                dataValidationBrokenRules.AddRange(GetBrokenRules(validationErrors, matrix));
            }
            else
            {
                ImportValidatedDataIntoMatrix(matrix, facilityMatrix, validatedData);
            }

            return dataValidationBrokenRules;
        }

        /// <summary>
        /// ToList runs inside the using block, so every sheet is read into memory before the helper
        /// is disposed.
        /// </summary>
        public static List<DataTable> GetMatrixDataFromExcelFile(string filename)
        {
            using (LormeNixExcelHelper excelHelper = new LormeNixExcelHelper())
            {
                return excelHelper.GetDataTables(filename, null).ToList();
            }
        }

        /// <summary>
        /// Axes always come from the matrix itself. Cell values come from facilityMatrix when one
        /// is given, otherwise from the matrix, so the same routine exports either the base or the
        /// facility-specific values. A null matrix produces no tables and therefore the no-data
        /// broken rule.
        /// </summary>
        public static List<BrokenRule> SaveMatrixToExcelFile(Matrix matrix, FacilityMatrix facilityMatrix, string filename)
        {
            List<BrokenRule> dataValidationBrokenRules = new List<BrokenRule>();

            using (LormeNixExcelHelper excelHelper = new LormeNixExcelHelper())
            {
                var dtList = new List<DataTable>();
                if (matrix != null)
                {
                    if (matrix.LayerDefinition == null)
                    {
                        // A matrix without a layer axis is written as a single sheet named with
                        // MatricesService.SingleLayerValue.
                        dtList.Add(CreateDataTable(MatricesService.SingleLayerValue.Value, matrix.RowDefinition, matrix.ColumnDefinition, facilityMatrix == null ? matrix.TwoDCellValues : facilityMatrix.TwoDCellValues));
                    }
                    else
                    {
                        // One sheet per layer, in ItemOrder, with each sheet named by the layer's
                        // display name from GetAxisName.
                        foreach (var layer in matrix.LayerDefinition.AxisValues.OrderBy(l => l.ItemOrder))
                        {
                            dtList.Add(CreateDataTable(GetAxisName(matrix.LayerDefinition, layer), matrix.RowDefinition, matrix.ColumnDefinition, facilityMatrix == null ? matrix.ThreeDCellValues[layer.Id] : facilityMatrix.ThreeDCellValues[layer.Id]));
                        }
                    }
                }

                // Nothing is written to the file when there is no table to save.
                if (dtList.Any())
                {
                    excelHelper.SaveDataTables(filename, dtList, false);
                }
                else
                {
                    dataValidationBrokenRules.Add(new BrokenRule(matrix, Resource.MatricesDataExport_NoDataToExport));
                }

            }

            return dataValidationBrokenRules;
        }

        /// <summary>
        /// A null constants sequence yields the no-data broken rule. constantValues is searched
        /// once for each constant during table creation.
        /// </summary>
        public static List<BrokenRule> SaveConstantValuesToExcelFile(IEnumerable<Constant> constants, IEnumerable<ConstantValue> constantValues, string filename)
        {
            List<BrokenRule> dataValidationBrokenRules = new List<BrokenRule>();

            using (LormeNixExcelHelper excelHelper = new LormeNixExcelHelper())
            {
                var dtList = new List<DataTable>();
                if (constants != null)
                {
                    dtList.Add(CreateDataTable(constants, constantValues));
                }

                if (dtList.Any())
                {
                    excelHelper.SaveDataTables(filename, dtList, false);
                }
                else
                {
                    dataValidationBrokenRules.Add(new BrokenRule(Resource.ConstantValuesDataExport_NoDataToExport, null, null));
                }

            }

            return dataValidationBrokenRules;
        }

        /// <summary>
        /// The order matters. The matrix is cleared first, the lookup dictionaries are built, the
        /// first header of each axis is seeded, the remaining headers are added, and only then are
        /// cells and the facility matrix reset against the complete axes.
        /// </summary>
        private static void ImportValidatedDataIntoMatrix(Matrix matrix, FacilityMatrix facilityMatrix, ValidatedImportMatrixData data)
        {
            MatricesService.ClearAxisAndCellValues(matrix);

            Dictionary<string, string> rowSelectionValues = GetSelectionOrEntityValuesKeyedByDisplayValue(matrix.RowDefinition);
            Dictionary<string, string> columnSelectionValues = GetSelectionOrEntityValuesKeyedByDisplayValue(matrix.ColumnDefinition);
            // The layer dictionary stays null for two-dimensional matrices. ImportAxisValues skips
            // the layer axis in that case, so the null is never used.
            Dictionary<string, string> layerSelectionValues = matrix.LayerDefinition == null ? null : GetSelectionOrEntityValuesKeyedByDisplayValue(matrix.LayerDefinition);

            // This must run before ImportAxisValues. It removes the first header from each list in
            // data, so the later loop does not add those headers a second time.
            InitializeFirstRowColumnAndLayer(matrix, data, rowSelectionValues, columnSelectionValues, layerSelectionValues);

            ImportAxisValues(matrix, facilityMatrix, data, rowSelectionValues, columnSelectionValues, layerSelectionValues);

            ImportCellValues(matrix, data);

            UpdateFacilityMatrix(matrix, facilityMatrix);
        }

        /// <summary>
        /// Does nothing when no facility matrix is involved. Otherwise the facility matrix is
        /// rebuilt from the freshly imported matrix.
        /// </summary>
        private static void UpdateFacilityMatrix(Matrix matrix, FacilityMatrix facilityMatrix)
        {
            if (facilityMatrix != null)
            {
                MatricesService.ResetFacilityMatrix(facilityMatrix, matrix);
            }
        }

        /// <summary>
        /// The validated cell values replace whatever the seeding step placed in the matrix.
        /// </summary>
        private static void ImportCellValues(Matrix matrix, ValidatedImportMatrixData data)
        {
            MatricesService.ResetMatrix(matrix, data.CellValues);
        }

        private static void ImportAxisValues(Matrix matrix, FacilityMatrix facilityMatrix, ValidatedImportMatrixData data, Dictionary<string, string> rowSelectionValues, Dictionary<string, string> columnSelectionValues, Dictionary<string, string> layerSelectionValues)
        {
            ImportHeadersAsAxisValues(matrix, facilityMatrix, data.RowHeaders, rowSelectionValues, matrix.RowDefinition);
            ImportHeadersAsAxisValues(matrix, facilityMatrix, data.ColumnHeaders, columnSelectionValues, matrix.ColumnDefinition);

            if (matrix.LayerDefinition != null)
            {
                ImportHeadersAsAxisValues(matrix, facilityMatrix, data.LayerHeaders, layerSelectionValues, matrix.LayerDefinition);
            }
        }

        /// <summary>
        /// The dictionary parameter serves whichever axis is passed, not only rows. Each header
        /// becomes a new axis value added through MatricesService together with the facility
        /// matrix.
        /// </summary>
        private static void ImportHeadersAsAxisValues(Matrix matrix, FacilityMatrix facilityMatrix, List<string> headers, Dictionary<string, string> rowSelectionValues, AxisDefinition axisDefinition)
        {
            foreach (string header in headers)
            {
                MatricesService.AddAxisValueIntoMatrix(GetNewAxisValue(axisDefinition, header, rowSelectionValues), matrix, axisDefinition.AxisType, facilityMatrix);
            }
        }

        /// <summary>
        /// Returns null for a null definition and for Measurement or Numeric axes.
        /// SetValueForAxisValue never reads the dictionary for those types.
        /// </summary>
        private static Dictionary<string, string> GetSelectionOrEntityValuesKeyedByDisplayValue(AxisDefinition axisDefinition)
        {
            Dictionary<string, string> selectionValues = null;

            if (axisDefinition != null && axisDefinition.DataType == AxisDataType.Selection)
            {
                selectionValues = GetSelectionValuesKeyedByDisplayValue(axisDefinition);
            }
            else if (axisDefinition != null && axisDefinition.DataType == AxisDataType.EntityType)
            {
                selectionValues = GetEntityValuesKeyedByDisplayValue(axisDefinition);
            }
            return selectionValues;
        }

        /// <summary>
        /// Keys are upper-cased subgroup names of the axis's entity type group, and values are
        /// their IDs in "D" format. The lookup is case-insensitive because SetValueForAxisValue
        /// upper-cases the header. Two names equal after upper-casing would make Add throw. The
        /// axis must have an EntityTypeGroupID, or .Value throws.
        /// </summary>
        private static Dictionary<string, string> GetEntityValuesKeyedByDisplayValue(AxisDefinition axisDefinition)
        {
            Dictionary<string, string> entityValues = new Dictionary<string, string>();
            var manager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
            var subGroups = manager.GetEntityTypeGroup(axisDefinition.EntityTypeGroupID.Value).SubGroups;
            foreach (var eType in subGroups)
            {
                entityValues.Add(eType.Name.ToUpper(), eType.ID.ToString("D"));
            }
            return entityValues;
        }

        private static Dictionary<string, string> GetSelectionValuesKeyedByDisplayValue(AxisDefinition axisDefinition)
        {
            Dictionary<string, string> selectionValues = new Dictionary<string, string>();

            // Product categories map each upper-cased enum display string to the enum's numeric
            // value as text, because "D" formats an enum as its integer. For example, a member
            // with value 3 is stored as "3".
            if (axisDefinition.SelectionType == AxisSelectionType.ProductCategory)
            {
                foreach (var e in Enum.GetValues(typeof(ProductCategoryEnum)))
                {
                    selectionValues.Add(((Enum)e).ToDisplayString().ToUpper(), ((Enum)e).ToString("D"));
                }
            }
            else if (MatricesService.IsEntityTypeAxis(axisDefinition))
            {
                // Entity-type selection axes start from all defined entity types and are narrowed
                // to containers or locations by the selection type. Selection types matching
                // neither branch above yield an empty dictionary.
                EntityTypeUsageCategory entityTypeCategory = EntityTypeUsageCategory.All;

                if (axisDefinition.SelectionType == AxisSelectionType.ApplicationContainer)
                {
                    entityTypeCategory = EntityTypeUsageCategory.Container;
                }
                else if (axisDefinition.SelectionType == AxisSelectionType.ApplicationLocation)
                {
                    entityTypeCategory = EntityTypeUsageCategory.Location;
                }

                var ettManager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
                var ids = ettManager.GetDefinedEntityTypes(entityTypeCategory).IDs;

                foreach (var item in ids)
                {
                    selectionValues.Add(ettManager.GetEntityTypeName(item).ToUpper(), item.ToString("D"));
                }
            }

            return selectionValues;
        }

        /// <summary>
        /// Precondition: each header list must hold at least one entry, since First() throws on an
        /// empty list. This method mutates the validated data by removing the consumed first
        /// headers. It also creates the matrix's first cell, so the TwoDCellValues and
        /// ThreeDCellValues structures exist before the remaining axis values are added.
        /// </summary>
        private static void InitializeFirstRowColumnAndLayer(Matrix matrix, ValidatedImportMatrixData data, Dictionary<string, string> rowSelectionValues, Dictionary<string, string> columnSelectionValues, Dictionary<string, string> layerSelectionValues)
        {
            var columnValue = GetNewAxisValue(matrix.ColumnDefinition, data.ColumnHeaders.First(), columnSelectionValues);
            var rowValue = GetNewAxisValue(matrix.RowDefinition, data.RowHeaders.First(), rowSelectionValues);
            Guid? layerId = null;

            matrix.ColumnDefinition.GetAxisValues().Add(columnValue);
            matrix.RowDefinition.GetAxisValues().Add(rowValue);
            data.ColumnHeaders.RemoveAt(0);
            data.RowHeaders.RemoveAt(0);

            if (matrix.LayerDefinition != null)
            {
                var layerValue = GetNewAxisValue(matrix.LayerDefinition, data.LayerHeaders.First(), layerSelectionValues);
                layerId = layerValue.Id;
                matrix.LayerDefinition.GetAxisValues().Add(layerValue);
                data.LayerHeaders.RemoveAt(0);
            }

            // The seeded cell starts with the text "0" and has a null layer ID when the matrix has
            // no layer axis.
            CellValue firstCellValue = new CellValue(rowValue.Id, columnValue.Id, layerId) { Value = "0" };
            matrix.GetCellValues().Add(firstCellValue);

            matrix.TwoDCellValues.Add(rowValue.Id, new Dictionary<Guid, CellValue>()
            {
                { columnValue.Id, firstCellValue }
            });

            if (matrix.LayerDefinition != null)
            {
                // The layer key points at the very same TwoDCellValues dictionary instance, not at
                // a copy, so changes through either path are visible through the other.
                matrix.ThreeDCellValues.Add(layerId.Value, matrix.TwoDCellValues);
            }
        }

        /// <summary>
        /// The new axis value inherits the definition's selection type and entity type group ID.
        /// Its Value is then filled according to the axis data type.
        /// </summary>
        private static AxisValue GetNewAxisValue(AxisDefinition axisDefinition, string value, Dictionary<string, string> rowSelectionValues)
        {
            AxisValue axisValue = new AxisValue(axisDefinition.SelectionType, axisDefinition.EntityTypeGroupID);

            SetValueForAxisValue(axisDefinition.DataType, value, axisValue, rowSelectionValues);

            return axisValue;
        }

        /// <summary>
        /// Measurement and Numeric headers are stored as typed. Selection and EntityType headers
        /// are looked up upper-cased to get the stored ID, while the original text is kept for
        /// display. For example, the header "Container A" looks up "CONTAINER A", stores the
        /// matching ID string, and displays "Container A". A name absent from the dictionary throws
        /// KeyNotFoundException. Any other data type leaves Value unset.
        /// </summary>
        private static void SetValueForAxisValue(AxisDataType dataType, string value, AxisValue axisValue, Dictionary<string, string> selectionValues)
        {
            switch (dataType)
            {
                case AxisDataType.Measurement:
                case AxisDataType.Numeric:
                    axisValue.Value = value;
                    break;
                case AxisDataType.Selection:
                case AxisDataType.EntityType:
                    axisValue.Value = selectionValues[value.ToUpper()];
                    axisValue.SelectionTypeDisplayValue = value;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each distinct import error becomes one broken rule carrying the error's display text and
        /// attached to the matrix. The HashSet has already collapsed duplicate errors.
        /// </summary>
        private static List<BrokenRule> GetBrokenRules(HashSet<MatricesDataImportError> dataImportErrors, Matrix matrix)
        {
            return dataImportErrors.Select(error => new BrokenRule(matrix, ((Enum)error).ToDisplayString())).ToList();
        }

        /// <summary>
        /// Layout: row 0 holds the row-axis title followed by the column names, and each later row
        /// holds a row name followed by its cells in the same column order. With 3 column values,
        /// the table has 4 columns. cellValues must contain an entry for every row ID, or the
        /// indexer throws.
        /// </summary>
        private static DataTable CreateDataTable(string tableName, AxisDefinition rowDefinition, AxisDefinition columnDefinition, Dictionary<Guid, Dictionary<Guid, CellValue>> cellValues)
        {
            DataTable dataTable = new DataTable(tableName);
            // BeginLoadData suspends notifications, index maintenance and constraints while rows
            // are added. EndLoadData below turns them back on.
            dataTable.BeginLoadData();

            for (int i = 1; i <= columnDefinition.AxisValues.Count() + 1; i++)
            {
                dataTable.Columns.Add(new DataColumn());
            }

            // The column order is fixed once by ItemOrder, so the header names and every row's
            // cells line up in the same order.
            List<Tuple<Guid, string>> columnIdNamePairs = new List<Tuple<Guid, string>>();
            foreach (var col in columnDefinition.AxisValues.OrderBy(c => c.ItemOrder))
            {
                columnIdNamePairs.Add(new Tuple<Guid, string>(col.Id, GetAxisName(columnDefinition, col)));
            }

            // The header is written as an ordinary data row, not as column names, so it appears as
            // the first line of the sheet.
            var columRow = dataTable.NewRow();
            List<string> referenceList = new List<string>();
            referenceList.Add(rowDefinition.AxisTitle);
            referenceList.AddRange(columnIdNamePairs.Select(col => col.Item2));

            columRow.ItemArray = referenceList.ToArray();
            dataTable.Rows.Add(columRow);

            foreach (var row in rowDefinition.AxisValues.OrderBy(r => r.ItemOrder))
            {
                List<string> rowList = new List<string>();
                rowList.Add(GetAxisName(rowDefinition, row));
                rowList.AddRange(GetCellValues(columnIdNamePairs.Select(col => col.Item1), cellValues[row.Id]));

                var newRow = dataTable.NewRow();
                newRow.ItemArray = rowList.ToArray();
                dataTable.Rows.Add(newRow);
            }

            dataTable.EndLoadData();

            return dataTable;
        }

        /// <summary>
        /// This is the inverse of SetValueForAxisValue. Numeric and Measurement axes show their raw
        /// Value, while Selection and EntityType axes show the stored display text instead of the
        /// ID.
        /// </summary>
        private static string GetAxisName(AxisDefinition axisDefinition, AxisValue axisValue)
        {
            string axisName = axisValue.Value;

            if (axisDefinition.DataType == AxisDataType.Selection || axisDefinition.DataType == AxisDataType.EntityType)
            {
                axisName = axisValue.SelectionTypeDisplayValue;
            }

            return axisName;
        }

        /// <summary>
        /// A column with no stored cell yields an empty string, so every row keeps the same width
        /// as the header row.
        /// </summary>
        private static IEnumerable<string> GetCellValues(IEnumerable<Guid> columnIds, Dictionary<Guid, CellValue> cellValues)
        {
            List<string> values = new List<string>();

            foreach (Guid colId in columnIds)
            {
                if (cellValues.TryGetValue(colId, out CellValue cellValue))
                {
                    values.Add(cellValue.Value);
                }
                else
                {
                    values.Add(string.Empty);
                }
            }

            return values;
        }

        /// <summary>
        /// The 14 columns match the 14 header labels added below one for one. Rows are sorted by
        /// object type and then by name.
        /// </summary>
        private static DataTable CreateDataTable(IEnumerable<Constant> constants, IEnumerable<ConstantValue> constantValues)
        {
            DataTable dataTable = new DataTable(Resource.ConstantValuesDataExport_SheetName);
            dataTable.BeginLoadData();

            for (int i = 0; i < 14; i++)
            {
                dataTable.Columns.Add(new DataColumn());
            }

            // As in the matrix export, the column labels go into the first data row.
            var columRow = dataTable.NewRow();
            List<string> referenceList = new List<string>();
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_Type);
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_Name);
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_Description);
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_Category);
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_DataType);
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_DecimalPlaces);
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_MinRange);
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_MaxRange);
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_FormulaName);
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_SelectionListName);
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_SystemDefaultValue);
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_UseSystemDefault);
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_FacilityDefault);
            referenceList.Add(Resource.ConstantValuesDataExport_ColumnName_ApplyToLevel);

            columRow.ItemArray = referenceList.ToArray();
            dataTable.Rows.Add(columRow);

            foreach (var constant in constants.OrderBy(c => c.ObjectType).ThenBy(c => c.Name))
            {
                List<string> constantList = new List<string>();
                constantList.Add(constant.ObjectType.ToDisplayString());
                constantList.Add(constant.Name);
                // Null descriptions, ranges and formulas become empty strings, so every row fills
                // all 14 columns with text.
                constantList.Add(constant.Description ?? string.Empty);
                constantList.Add(constant.ConstantCategory.Value);
                constantList.Add(constant.DataType.ToDisplayString());
                // A missing decimal-places value is exported as "0".
                constantList.Add(constant.DecimalPlaces == null ? "0" : constant.DecimalPlaces.Value.ToString());
                constantList.Add(constant.MinRange != null ? constant.MinRange : string.Empty);
                constantList.Add(constant.MaxRange != null ? constant.MaxRange : string.Empty);
                constantList.Add(constant.Formula == null ? string.Empty : constant.Formula.Name);

                string selectionListName;
                string systemDefaultValue;

                // Selection-list constants export the category name, found by ID in
                // ApplicationModel, and the default list item's value. Every other constant
                // exports its plain system default. Both fall back to an empty string.
                if (constant.DataType == DataType.SelectionList)
                {
                    selectionListName = ApplicationModel.SelectionListCategories.FirstOrDefault(slc => slc.Id == constant.SelectionListCategoryId)?.CategoryName ?? string.Empty;
                    systemDefaultValue = constant.SelectionListDefaultValue?.Value ?? string.Empty;
                }
                else
                {
                    selectionListName = string.Empty;
                    systemDefaultValue = constant.SystemDefaultValue ?? string.Empty;
                }

                constantList.Add(selectionListName);
                constantList.Add(systemDefaultValue);

                bool useDefault;
                string facilityDefaultValue;
                string applyToLevel;

                // The first facility value belonging to this constant is used, found by a linear
                // scan for each constant.
                var constantValue = constantValues.FirstOrDefault(cv => cv.ConstantId == constant.Id);

                // Global constants, and constants without a stored value, are exported as using
                // the default, with the facility column repeating the system default.
                // Apply-to-level shows None's display text for Facility constants and is empty
                // otherwise.
                if (constant.ObjectType == ObjectType.Global || constantValue == null)
                {
                    useDefault = true;
                    facilityDefaultValue = systemDefaultValue;
                    applyToLevel = constant.ObjectType == ObjectType.Facility ? ApplyToLevel.None.ToDisplayString() : string.Empty;
                }
                else
                {
                    useDefault = constantValue.UseDefault;
                    // Selection-list constants take the chosen list item's value, and all others
                    // take the raw stored value. A null result becomes an empty string on the next
                    // line.
                    facilityDefaultValue = constant.DataType == DataType.SelectionList ? constantValue.SelectionListItem.Value : constantValue.Value;
                    facilityDefaultValue = facilityDefaultValue ?? string.Empty;
                    applyToLevel = constantValue.ApplyToLevel.ToDisplayString();
                }

                // bool.ToString writes "True" or "False".
                constantList.Add(useDefault.ToString());
                constantList.Add(facilityDefaultValue);
                constantList.Add(applyToLevel);

                var newRow = dataTable.NewRow();
                newRow.ItemArray = constantList.ToArray();
                dataTable.Rows.Add(newRow);
            }

            dataTable.EndLoadData();

            return dataTable;
        }
    }
}
