/*
 * Imports spreadsheet data into a calculation matrix. The Excel file is read into one DataTable
 * per sheet, and the validation service checks the tables and either returns errors, which become
 * BrokenRules, or returns validated headers and cell values. With valid data the matrix is cleared
 * and rebuilt. Lookups from upper-cased display text to stored IDs are built for selection and
 * entity-type axes, the first row, column and optional layer are seeded with a first cell, the
 * remaining headers become axis values, then cell values and the facility matrix are reset.
 * Seeding removes the first header from each validated list, so it must run before the remaining
 * headers are imported.
 */
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Validation;
using LormeNix.OfficeHelpers.ExcelHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LormeNix.Admin.UI.FacilityConfig.Values;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Admin.UI.Services
{
    public class MatricesImportService
    {
        /// <summary>
        /// Returns an empty list on success. The matrix is rebuilt only in the branch where
        /// validation passed.
        /// </summary>
        public static List<BrokenRule> TryImportDataIntoMatrix(Matrix matrix, FacilityMatrix facilityMatrix, List<DataTable> dataTables)
        {
            var brokenRules = new List<BrokenRule>();

            var data = new RawImportMatrixData(dataTables);
            if (!MatricesImportDataValidationService.ValidateDataForImport(dataTables, data, matrix, out var dataImportErrors, out var validatedData))
            {
                brokenRules.AddRange(GetBrokenRules(dataImportErrors, matrix));
            }
            else
            {
                ImportValidatedDataIntoMatrix(matrix, facilityMatrix, validatedData);
            }
                

            return brokenRules;
        }

        public static List<DataTable> GetMatrixDataFromExcelFile(string filename)
        {
            using (var excelHelper = new LormeNixExcelHelper())
            {
                // ToList forces the tables to be read before the using block disposes the helper.
                return excelHelper.GetDataTables(filename, null).ToList();
            }
        }
        /// <summary>
        /// Runs in a fixed order. Clearing comes first so old axis values don't mix with imported
        /// ones. The lookups are built before seeding because every new axis value needs them.
        /// Cells are imported only after all axis values have been added.
        /// </summary>
        private static void ImportValidatedDataIntoMatrix(Matrix matrix, FacilityMatrix facilityMatrix, ValidatedImportMatrixData data)
        {
            MatricesService.ClearAxisAndCellValues(matrix);

            var rowSelectionValues = GetSelectionOrEntityValuesKeyedByDisplayValue(matrix.RowDefinition);
            var columnSelectionValues = GetSelectionOrEntityValuesKeyedByDisplayValue(matrix.ColumnDefinition);
            // A two-dimensional matrix has no layer, so its lookup stays null.
            var layerSelectionValues = matrix.LayerDefinition == null ? null : GetSelectionOrEntityValuesKeyedByDisplayValue(matrix.LayerDefinition);

            InitializeFirstRowColumnAndLayer(matrix, data, rowSelectionValues, columnSelectionValues, layerSelectionValues);

            ImportAxisValues(matrix, facilityMatrix, data, rowSelectionValues, columnSelectionValues, layerSelectionValues);

            ImportCellValues(matrix, data);

            UpdateFacilityMatrix(matrix, facilityMatrix);
        }

        private static void UpdateFacilityMatrix(Matrix matrix, FacilityMatrix facilityMatrix)
        {
            if (facilityMatrix != null)
                MatricesService.ResetFacilityMatrix(facilityMatrix, matrix);
        }
        private static void ImportCellValues(Matrix matrix, ValidatedImportMatrixData data)
        {
            MatricesService.ResetMatrix(matrix, data.CellValues);
        }

        private static void ImportAxisValues(Matrix matrix, FacilityMatrix facilityMatrix, ValidatedImportMatrixData data, Dictionary<string, string> rowSelectionValues, Dictionary<string, string> columnSelectionValues, Dictionary<string, string> layerSelectionValues)
        {
            ImportHeadersAsAxisValues(matrix, facilityMatrix, data.RowHeaders, rowSelectionValues, matrix.RowDefinition);
            ImportHeadersAsAxisValues(matrix, facilityMatrix, data.ColumnHeaders, columnSelectionValues, matrix.ColumnDefinition);
            if (matrix.LayerDefinition != null)
                ImportHeadersAsAxisValues(matrix, facilityMatrix, data.LayerHeaders, layerSelectionValues, matrix.LayerDefinition);
        }

        /// <summary>
        /// Despite its name, rowSelectionValues is the lookup for whichever axis is passed in.
        /// </summary>
        private static void ImportHeadersAsAxisValues(Matrix matrix, FacilityMatrix facilityMatrix, List<string> headers, Dictionary<string, string> rowSelectionValues, AxisDefinition axisDefinition)
        {
            foreach (var row in headers)
                MatricesService.AddAxisValueIntoMatrix(GetNewAxisValue(axisDefinition, row, rowSelectionValues), matrix, axisDefinition.AxisType, facilityMatrix);
        }

        /// <summary>
        /// Returns null for a null definition or for numeric axes; SetValueForAxisValue never reads
        /// a lookup for those types.
        /// </summary>
        private static Dictionary<string, string> GetSelectionOrEntityValuesKeyedByDisplayValue(AxisDefinition axisDefinition)
        {
            Dictionary<string, string> selectionValues = null;

            if (axisDefinition != null && axisDefinition.DataType == AxisDataType.Selection)
                selectionValues = GetSelectionValuesKeyedByDisplayValue(axisDefinition);
            else if (axisDefinition != null && axisDefinition.DataType == AxisDataType.EntityTypeEntries)
                selectionValues = GetEntityValuesKeyedByDisplayValue(axisDefinition);

            return selectionValues;
        }
        /// <summary>
        /// Keys are subgroup names upper-cased to match the upper-cased lookup in
        /// SetValueForAxisValue. Two subgroups with the
        /// same name throw on Add.
        /// </summary>
        private static Dictionary<string, string> GetEntityValuesKeyedByDisplayValue(AxisDefinition axisDefinition)
        {
            var result = new Dictionary<string, string>();

            var manager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);


            // Requires the axis to have an EntityTypeGroupID; .Value throws when it is null.
            var subGroups = manager.GetEntityTypeGroup(axisDefinition.EntityTypeGroupID.Value).SubGroups;
            foreach (var subGroup in subGroups)
                result.Add(subGroup.Name.ToUpper(), subGroup.ID.ToString("D"));

            return result;
        }
        /// <summary>
        /// Product-category keys are upper-cased here to match the upper-cased lookup in
        /// SetValueForAxisValue. Entity-type names are upper-cased the same way.
        /// </summary>
        private static Dictionary<string, string> GetSelectionValuesKeyedByDisplayValue(AxisDefinition axisDefinition)
        {
            var result = new Dictionary<string, string>();

            // Selection types that are neither product category nor an entity-type axis get an
            // empty lookup, so any header on such an axis fails the lookup later.
            if (axisDefinition.SelectionType == AxisSelectionType.ProductCategory)
            {
                foreach (ProductCategoryEnum productCategory in Enum.GetValues(typeof(ProductCategoryEnum)))
                    result.Add(EnumToDisplayConverter.ToDisplayString(productCategory).ToUpper(), productCategory.ToString("D"));
            }
            else if (MatricesService.IsEntityTypeAxis(axisDefinition))
            {
                // Stays None when an entity-type axis has a selection type other than Post or
                // ProductLine.
                var entityTypeUsageCategory = EntityTypeUsageCategory.None;
                if (axisDefinition.SelectionType == AxisSelectionType.Post)
                    entityTypeUsageCategory = EntityTypeUsageCategory.Post;
                else if (axisDefinition.SelectionType == AxisSelectionType.ProductLine)
                    entityTypeUsageCategory = EntityTypeUsageCategory.ProductLine;

                var manager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);

                var axisValues = manager.GetDefinedEntityTypes(entityTypeUsageCategory).IDs;
                foreach (var axisValue in axisValues)
                {
                    result.Add(manager.GetEntityTypeName(axisValue).ToUpper(), axisValue.ToString("D"));
                }
            }

            return result;
        }

        /// <summary>
        /// The first header of each axis is added straight to the axis value collection, not
        /// through AddAxisValueIntoMatrix, together with one cell set to "0". First() requires
        /// every header list to be non-empty. For example, rows [A, B, C] seed A and leave [B, C]
        /// for ImportAxisValues.
        /// </summary>
        private static void InitializeFirstRowColumnAndLayer(Matrix matrix, ValidatedImportMatrixData data, Dictionary<string, string> rowSelectionValues, Dictionary<string, string> columnSelectionValues, Dictionary<string, string> layerSelectionValues)
        {
            var colAxis = GetNewAxisValue(matrix.ColumnDefinition, data.ColumnHeaders.First(), columnSelectionValues);
            var rowAxis = GetNewAxisValue(matrix.RowDefinition, data.RowHeaders.First(), rowSelectionValues);
            matrix.ColumnDefinition.GetAxisValues().Add(colAxis);
            matrix.RowDefinition.GetAxisValues().Add(rowAxis);
            data.ColumnHeaders.RemoveAt(0);
            data.RowHeaders.RemoveAt(0);
            Guid? layerId = null;
            if (matrix.LayerDefinition != null)
            {
                var layerAxis = GetNewAxisValue(matrix.LayerDefinition, data.LayerHeaders.First(), layerSelectionValues);
                layerId = layerAxis.Id;
                matrix.LayerDefinition.GetAxisValues().Add(layerAxis);
                data.LayerHeaders.RemoveAt(0);
            }
            var firstCell = new CellValue(rowAxis.Id, colAxis.Id, layerId)
            {
                Value = "0"
            };
            matrix.GetCellValues().Add(firstCell);
            // TwoDCellValues is keyed by row ID and then by column ID.
            matrix.TwoDCellValues.Add(rowAxis.Id, new Dictionary<Guid, CellValue>() { { colAxis.Id, firstCell } });
            if (matrix.LayerDefinition != null)
                matrix.ThreeDCellValues.Add(layerId.Value, matrix.TwoDCellValues);
        }


        private static AxisValue GetNewAxisValue(AxisDefinition axisDefinition, string value, Dictionary<string, string> rowSelectionValues)
        {
            var newAxisValue = new AxisValue(axisDefinition.SelectionType, axisDefinition.EntityTypeGroupID);
            SetValueForAxisValue(axisDefinition.DataType, value, newAxisValue, rowSelectionValues);
            return newAxisValue;
        }

        /// <summary>
        /// MenuPrice and Ratio headers are stored as written. Selection and entity-type headers
        /// store the looked-up ID and keep the original text as the display value; for example,
        /// "Dinner" with lookup {"DINNER": "2"} gives Value "2". A header missing from the lookup
        /// throws KeyNotFoundException. Other data types leave Value unset.
        /// </summary>
        private static void SetValueForAxisValue(AxisDataType dataType, string value, AxisValue axisValue, Dictionary<string, string> selectionValues)
        {
            switch (dataType)
            {
                case AxisDataType.MenuPrice:
                case AxisDataType.Ratio:
                    axisValue.Value = value;
                    break;
                case AxisDataType.Selection:
                case AxisDataType.EntityTypeEntries:
                    axisValue.Value = selectionValues[value.ToUpper()];
                    axisValue.SelectionTypeDisplayValue = value;
                    break;
            }
        }
        private static List<BrokenRule> GetBrokenRules(HashSet<MatricesDataImportError> dataImportErrors, Matrix matrix)
        {
            // Each distinct error becomes one BrokenRule on the matrix, carrying the error's
            // display text.
            return dataImportErrors.Select(error => new BrokenRule(matrix, EnumToDisplayConverter.ToDisplayString(error))).ToList();
        }
    }





}
