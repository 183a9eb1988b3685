/*
 * Checks raw data read from an imported spreadsheet against a matrix definition before the matrix
 * is built from it. ValidateDataForImport is the entry point: it runs the layer checks first, then
 * row headers, then column headers, and every check adds codes to one shared error set. Several
 * later checks read that set to skip work an earlier failure made pointless. For example, the
 * uniqueness check on a numeric axis is skipped once its format check has failed. Names for
 * selection and entity-group axes are looked up through the entity type manager on the default
 * data context.
 */
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Admin.UI.FacilityConfig.Values;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.EntityTypes;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

#nullable enable
namespace LormeNix.Admin.UI.Services
{
    /// <summary>Service for validating matrices model from imported excel file.</summary>
    public partial class MatricesImportDataValidationService
    {
        /// <summary>
        /// Returns true and a ValidatedImportMatrixData only when no error code was recorded. On a
        /// null or empty table list, the only error is NoData and validData is null. Because errors
        /// is a HashSet, a problem found more than once is still reported as one code.
        /// </summary>
        public static bool ValidateDataForImport(
            List<DataTable> dataTables,
            RawImportMatrixData rawData,
            Matrix matrix,
            out HashSet<MatricesDataImportError> errors,
            out ValidatedImportMatrixData? validData)
        {
            errors = new HashSet<MatricesDataImportError>();
            bool flag;
            if (dataTables == null || !dataTables.Any<DataTable>())
            {
                errors.Add(MatricesDataImportError.NoData);
                validData = (ValidatedImportMatrixData)null;
                flag = false;
            }
            else
            {
                // The full check runs only when at least one table exists, so the checks below may
                // rely on dataTables[0] being present.
                flag = MatricesImportDataValidationService.ValidateAll(dataTables, rawData, matrix, errors);
                validData = flag ? new ValidatedImportMatrixData(rawData, matrix) : (ValidatedImportMatrixData)null;
            }
            return flag;
        }

        /// <summary>
        /// The order is fixed: layers first, then row headers before column headers, then cell
        /// values. Later checks test errors.Contains for codes added by earlier ones. Success means
        /// the shared set is still empty after all of them.
        /// </summary>
        private static bool ValidateAll(
            List<DataTable> dataTables,
            RawImportMatrixData rawData,
            Matrix matrix,
            HashSet<MatricesDataImportError> errors)
        {
            MatricesImportDataValidationService.ValidateLayers(dataTables, matrix, errors, rawData);
            MatricesImportDataValidationService.ValidateColumnAndRowHeaders(matrix, rawData, errors);
            MatricesImportDataValidationService.ValidateCellValues(rawData.AllCellValues, errors);
            return !errors.Any<MatricesDataImportError>();
        }

        /// <summary>
        /// ValidateLayerCount always runs. The per-layer comparisons run only when the matrix
        /// defines layers and more than one table was supplied. Columns are compared before rows,
        /// and layer headers are checked last.
        /// </summary>
        private static void ValidateLayers(
            List<DataTable> dataTables,
            Matrix matrix,
            HashSet<MatricesDataImportError> errors,
            RawImportMatrixData rawData)
        {
            MatricesImportDataValidationService.ValidateLayerCount(dataTables, matrix, errors);
            if (matrix.LayerDefinition == null || dataTables.Count <= 1)
                return;
            MatricesImportDataValidationService.ValidateLayerColumns(dataTables, errors, rawData);
            MatricesImportDataValidationService.ValidateLayerRows(dataTables, errors, rawData);
            MatricesImportDataValidationService.ValidateLayerHeaders(matrix, errors, rawData);
        }

        private static void ValidateColumnAndRowHeaders(
            Matrix matrix,
            RawImportMatrixData rawData,
            HashSet<MatricesDataImportError> errors)
        {
            MatricesImportDataValidationService.ValidateRowHeaders(matrix, rawData, errors);
            MatricesImportDataValidationService.ValidateColumnHeaders(matrix, rawData, errors);
        }

        private static void ValidateCellValues(
            Dictionary<int, Dictionary<int, Dictionary<int, string>>> allCellValues,
            HashSet<MatricesDataImportError> errors)
        {
            IEnumerable<string> list = allCellValues.Values.SelectMany<Dictionary<int, Dictionary<int, string>>, Dictionary<int, string>>((Func<Dictionary<int, Dictionary<int, string>>, IEnumerable<Dictionary<int, string>>>)(x => x.Values))
                .SelectMany<Dictionary<int, string>, string>((Func<Dictionary<int, string>, IEnumerable<string>>)(x => x.Values))
                .ToList<string>();
        }

        /// <summary>
        /// The format check must run before the uniqueness check. ValidateHeadersUnique parses
        /// numeric headers with double.Parse, which is reached only when
        /// ColumnHeaderIncorrectFormat was not recorded.
        /// </summary>
        private static void ValidateColumnHeaders(
            Matrix matrix,
            RawImportMatrixData rawData,
            HashSet<MatricesDataImportError> errors)
        {
            MatricesImportDataValidationService.ValidateHeadersCorrectType(rawData.AllColumnHeaders, matrix.ColumnDefinition, errors, MatricesDataImportError.ColumnHeaderIncorrectFormat);
            MatricesImportDataValidationService.ValidateColumnHeadersForEntityGroupOrSelection(matrix, rawData, errors);
            // The return skips only the uniqueness check. The selection-completeness check on the
            // line above has already run.
            if (matrix.ColumnDefinition.DataType == AxisDataType.Numeric && errors.Contains(MatricesDataImportError.ColumnHeaderIncorrectFormat))
                return;
            MatricesImportDataValidationService.ValidateHeadersUnique(rawData.AllColumnHeaders, matrix.ColumnDefinition.DataType, errors, MatricesDataImportError.ColumnHeadersNotUnique);
        }

        /// <summary>
        /// Mirrors ValidateColumnHeaders for the row axis. The early return for numeric rows keeps
        /// non-numeric text away from double.Parse in the uniqueness check.
        /// </summary>
        private static void ValidateRowHeaders(
            Matrix matrix,
            RawImportMatrixData rawData,
            HashSet<MatricesDataImportError> errors)
        {
            MatricesImportDataValidationService.ValidateHeadersCorrectType(rawData.AllRowHeaders, matrix.RowDefinition, errors, MatricesDataImportError.RowHeaderIncorrectFormat);
            MatricesImportDataValidationService.ValidateRowHeadersForEntityGroupOrSelection(matrix, rawData, errors);
            if (matrix.RowDefinition.DataType == AxisDataType.Numeric && errors.Contains(MatricesDataImportError.RowHeaderIncorrectFormat))
                return;
            MatricesImportDataValidationService.ValidateHeadersUnique(rawData.AllRowHeaders, matrix.RowDefinition.DataType, errors, MatricesDataImportError.RowHeadersNotUnique);
        }

        /// <summary>
        /// Only selection columns get an extra check, and it uses only the first list in
        /// AllColumnHeaders. Order does not matter here, unlike for rows.
        /// </summary>
        private static void ValidateColumnHeadersForEntityGroupOrSelection(
            Matrix matrix,
            RawImportMatrixData rawData,
            HashSet<MatricesDataImportError> errors)
        {
            if (matrix.ColumnDefinition.DataType != AxisDataType.Selection)
                return;
            MatricesImportDataValidationService.ValidateSelectionHeadersCompleteIgnoringOrder(rawData.AllColumnHeaders.First<List<string>>(), matrix.ColumnDefinition, errors, MatricesDataImportError.ColumnHeaderSelectionNamesNotComplete);
        }

        /// <summary>
        /// Entity-type rows must follow the group's sub-group order, and selection rows must list
        /// every selection name in order. Both checks read only the first list in AllRowHeaders.
        /// </summary>
        private static void ValidateRowHeadersForEntityGroupOrSelection(
            Matrix matrix,
            RawImportMatrixData rawData,
            HashSet<MatricesDataImportError> errors)
        {
            if (matrix.RowDefinition.DataType == AxisDataType.EntityType)
                MatricesImportDataValidationService.ValidateEntityGroupHeadersInOrder(rawData.AllRowHeaders.First<List<string>>(), matrix.RowDefinition, errors, MatricesDataImportError.RowHeaderEntityGroupsOutOfOrder);
            if (matrix.RowDefinition.DataType != AxisDataType.Selection)
                return;
            MatricesImportDataValidationService.ValidateSelectionHeadersCompleteAndInOrder(rawData.AllRowHeaders.First<List<string>>(), matrix.RowDefinition, errors, MatricesDataImportError.RowHeaderSelectionNamesNotCompleteAndInOrder);
        }

        /// <summary>
        /// The comparison ignores case but not position or count. With expected names Red, Green,
        /// the headers "green","red" or "Red" alone add the error, while "RED","green" pass.
        /// </summary>
        private static void ValidateSelectionHeadersCompleteAndInOrder(
            List<string> headers,
            AxisDefinition axisDefinition,
            HashSet<MatricesDataImportError> errors,
            MatricesDataImportError error)
        {
            List<string> stringList = MatricesImportDataValidationService.GetSelectionTypeNames(axisDefinition).Select<string, string>((Func<string, string>)(n => n.ToUpper())).ToList<string>();
            if (!headers.Select<string, string>((Func<string, string>)(h => h.ToUpper())).ToList<string>().SequenceEqual<string>((IEnumerable<string>)stringList))
                errors.Add(error);
        }

        /// <summary>
        /// Both sides are upper-cased and sorted before comparing, so order is ignored but each
        /// name's count still matters. With expected Red, Green, the headers "green","RED" pass,
        /// while "Red","Red","Green" fail.
        /// </summary>
        private static void ValidateSelectionHeadersCompleteIgnoringOrder(
            List<string> headers,
            AxisDefinition axisDefinition,
            HashSet<MatricesDataImportError> errors,
            MatricesDataImportError error)
        {
            List<string> list = MatricesImportDataValidationService.GetSelectionTypeNames(axisDefinition).Select<string, string>((Func<string, string>)(n => n.ToUpper())).OrderBy<string, string>((Func<string, string>)(n => n)).ToList<string>();
            if (!headers.Select<string, string>((Func<string, string>)(h => h.ToUpper())).OrderBy<string, string>((Func<string, string>)(h => h)).ToList<string>().SequenceEqual<string>((IEnumerable<string>)list))
                errors.Add(error);
        }

        /// <summary>
        /// Blank headers are dropped and the rest are upper-cased. The expected list is the group's
        /// sub-group names in group order, kept only if they appear among the headers. The two
        /// lists must then match exactly. With sub-groups A, B, C, the headers "c","a" give [C,A]
        /// against [A,C], which is an error. The headers "a","x" give [A,X] against [A], also an
        /// error. No check runs when the axis has no entity type group ID.
        /// </summary>
        private static void ValidateEntityGroupHeadersInOrder(
            List<string> headers,
            AxisDefinition axisDefinition,
            HashSet<MatricesDataImportError> errors,
            MatricesDataImportError error)
        {
            if (!axisDefinition.EntityTypeGroupID.HasValue)
                return;
            EntityTypeGroup entityTypeGroup = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityTypeGroup(axisDefinition.EntityTypeGroupID.Value);
            List<string> list1 = headers.Where<string>((Func<string, bool>)(h => !string.IsNullOrWhiteSpace(h))).Select<string, string>((Func<string, string>)(h => h.ToUpper())).ToList<string>();
            List<string> list2 = entityTypeGroup.SubGroups.Select<EntityTypeSubGroup, string>((Func<EntityTypeSubGroup, string>)(sg => sg.Name.ToUpper())).Where<string>((Func<string, bool>)(n => list1.Contains(n))).ToList<string>();
            if (!list1.SequenceEqual<string>((IEnumerable<string>)list2))
                errors.Add(error);
        }

        /// <summary>
        /// Layer headers form a single list, wrapped so the shared header checks can take it. A
        /// numeric layer axis that failed its format check skips the uniqueness check, which would
        /// otherwise call double.Parse on text that is not a number.
        /// </summary>
        private static void ValidateLayerHeaders(
            Matrix matrix,
            HashSet<MatricesDataImportError> errors,
            RawImportMatrixData rawData)
        {
            MatricesImportDataValidationService.ValidateHeadersCorrectType(new List<List<string>>()
            {
        rawData.LayerHeaders
            }, matrix.LayerDefinition, errors, MatricesDataImportError.LayerHeaderIncorrectFormat);
            if (matrix.LayerDefinition.DataType == AxisDataType.Numeric && errors.Contains(MatricesDataImportError.LayerHeaderIncorrectFormat))
                return;
            MatricesImportDataValidationService.ValidateHeadersUnique(new List<List<string>>()
            {
        rawData.LayerHeaders
            }, matrix.LayerDefinition.DataType, errors, MatricesDataImportError.LayerHeadersNotUnique);
        }

        /// <summary>
        /// Header sequences are compared only when the row counts agree. A count mismatch alone
        /// already explains the difference.
        /// </summary>
        private static void ValidateLayerRows(
            List<DataTable> dataTables,
            HashSet<MatricesDataImportError> errors,
            RawImportMatrixData rawData)
        {
            MatricesImportDataValidationService.ValidateLayersHaveMatchingRowCounts(dataTables, errors);
            if (errors.Contains(MatricesDataImportError.LayersNotAllSameRowCount))
                return;
            MatricesImportDataValidationService.ValidateLayersHaveMatchingHeaders(rawData.AllRowHeaders, errors, MatricesDataImportError.LayersNotAllSameRowHeaders);
        }

        /// <summary>
        /// Same pattern as ValidateLayerRows, but for columns. A width mismatch suppresses the
        /// column-header comparison.
        /// </summary>
        private static void ValidateLayerColumns(
            List<DataTable> dataTables,
            HashSet<MatricesDataImportError> errors,
            RawImportMatrixData rawData)
        {
            MatricesImportDataValidationService.ValidateLayersHaveMatchingColumnCounts(dataTables, errors);
            if (errors.Contains(MatricesDataImportError.LayersNotAllSameColumnCount))
                return;
            MatricesImportDataValidationService.ValidateLayersHaveMatchingHeaders(rawData.AllColumnHeaders, errors, MatricesDataImportError.LayersNotAllSameColumnHeaders);
        }

        /// <summary>
        /// Adds the error once if any value fails double.TryParse, which uses the current culture.
        /// Empty strings and whitespace fail the parse, so blank headers count as non-numeric.
        /// </summary>
        private static void ValidateAllValuesAreNumeric(
            List<string> allValues,
            HashSet<MatricesDataImportError> errors,
            MatricesDataImportError errorToAdd)
        {
            double result;
            if (!allValues.Any<string>((Func<string, bool>)(cellValue => !double.TryParse(cellValue, out result)))
                )
                return;
            errors.Add(errorToAdd);
        }

        /// <summary>
        /// The headers of all lists are checked together. Numeric headers are flattened into one
        /// list first. Data types other than Numeric, Selection and EntityType get no format check.
        /// </summary>
        private static void ValidateHeadersCorrectType(
            List<List<string>> allHeaders,
            AxisDefinition axisDefinition,
            HashSet<MatricesDataImportError> errors,
            MatricesDataImportError errorToAdd)
        {
            switch (axisDefinition.DataType)
            {
                case AxisDataType.Numeric:
                    MatricesImportDataValidationService.ValidateAllValuesAreNumeric(allHeaders.SelectMany<List<string>, string>((Func<List<string>, IEnumerable<string>>)(x => (IEnumerable<string>)x)).ToList<string>(), errors, errorToAdd);
                    break;
                case AxisDataType.Selection:
                    MatricesImportDataValidationService.ValidateAllValuesAreSelection(allHeaders, axisDefinition, errors, errorToAdd);
                    break;
                case AxisDataType.EntityType:
                    MatricesImportDataValidationService.ValidateAllValuesAreEntityGroup(allHeaders, axisDefinition, errors, errorToAdd);
                    break;
            }
        }

        /// <summary>
        /// Accepts any header that matches some sub-group name of the axis's entity type group,
        /// ignoring case. Sorting the names does not change the result, because
        /// AllHeadersMatchExpectedList only tests membership. No check runs without a group ID.
        /// </summary>
        private static void ValidateAllValuesAreEntityGroup(
            List<List<string>> allColumnHeaders,
            AxisDefinition axisDefinition,
            HashSet<MatricesDataImportError> errors,
            MatricesDataImportError errorToAdd)
        {
            if (!axisDefinition.EntityTypeGroupID.HasValue)
                return;
            List<string> list = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityTypeGroup(axisDefinition.EntityTypeGroupID.Value).SubGroups.Select<EntityTypeSubGroup, string>((Func<EntityTypeSubGroup, string>)(sg => sg.Name.ToUpper())).OrderBy<string, string>((Func<string, string>)(name => name)).ToList<string>();
            if (MatricesImportDataValidationService.AllHeadersMatchExpectedList(allColumnHeaders, list))
                return;
            errors.Add(errorToAdd);
        }

        /// <summary>
        /// Tests membership only, ignoring case. Every header in every list must appear in
        /// expected, but expected names may be missing and headers may repeat. With expected [Red,
        /// Green], the lists ["red"] and ["GREEN","green"] pass, while ["Blue"] makes the result
        /// false.
        /// </summary>
        private static bool AllHeadersMatchExpectedList(
            List<List<string>> allHeaderLists,
            List<string> expected)
        {
            bool flag = true;
            IEnumerable<string> expectedUpper = expected.Select<string, string>((Func<string, string>)(e => e.ToUpper()));
            foreach (List<string> allHeaderList in allHeaderLists)
            {
                if (allHeaderList.Select<string, string>((Func<string, string>)(h => h.ToUpper())).Any<string>((Func<string, bool>)(h => !expectedUpper.Contains<string>(h))))
                    flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Format check for selection axes. Each header must be one of the names returned by
        /// GetSelectionTypeNames for the axis's selection type.
        /// </summary>
        private static void ValidateAllValuesAreSelection(
            List<List<string>> allHeaders,
            AxisDefinition axisDefinition,
            HashSet<MatricesDataImportError> errors,
            MatricesDataImportError errorToAdd)
        {
            List<string> selectionTypeNames = MatricesImportDataValidationService.GetSelectionTypeNames(axisDefinition);
            if (MatricesImportDataValidationService.AllHeadersMatchExpectedList(allHeaders, selectionTypeNames))
                return;
            errors.Add(errorToAdd);
        }

        /// <summary>
        /// Colour uses the display strings of every ProductCategoryEnum value. CustomEntity, Sort
        /// and Grade use the entity type names defined for the Business, Sort and Grade usage
        /// categories. The result is null when the axis has no selection type or the type is none
        /// of these four.
        /// </summary>
        private static List<string>? GetSelectionTypeNames(AxisDefinition axisDefinition)
        {
            List<string> stringList = (List<string>)null;
            AxisSelectionType? selectionType = axisDefinition.SelectionType;
            if (selectionType.HasValue)
            {
                selectionType = axisDefinition.SelectionType;
                if (selectionType.HasValue)
                {
                    switch (selectionType.GetValueOrDefault())
                    {
                        case AxisSelectionType.Colour:
                            stringList = new List<string>(((IEnumerable)Enum.GetValues(typeof(ProductCategoryEnum))).Cast<ProductCategoryEnum>().Select<ProductCategoryEnum, string>((Func<ProductCategoryEnum, string>)(pce => EnumToDisplayConverter.ToDisplayString((Enum)pce))));
                            break;
                        case AxisSelectionType.CustomEntity:
                            stringList = MatricesImportDataValidationService.GetEntityTypeNames(EntityTypeUsageCategory.Business);
                            break;
                        case AxisSelectionType.Sort:
                            stringList = MatricesImportDataValidationService.GetEntityTypeNames(EntityTypeUsageCategory.Sort);
                            break;
                        case AxisSelectionType.Grade:
                            stringList = MatricesImportDataValidationService.GetEntityTypeNames(EntityTypeUsageCategory.Grade);
                            break;
                    }
                }
            }
            return stringList;
        }

        /// <summary>
        /// Each list must equal the first one element by element, and case does matter here. With
        /// fewer than two lists there is nothing to compare, so no error is added.
        /// </summary>
        private static void ValidateLayersHaveMatchingHeaders(
            List<List<string>> headers,
            HashSet<MatricesDataImportError> errors,
            MatricesDataImportError errorToAdd)
        {
            if (headers.Count <= 1 || !headers.Any<List<string>>((Func<List<string>, bool>)(rh => !rh.SequenceEqual<string>((IEnumerable<string>)headers[0]))))
                return;
            errors.Add(errorToAdd);
        }

        /// <summary>
        /// Row counts of all tables are compared with the first table's count. The first table
        /// matches itself, so one table alone always passes.
        /// </summary>
        private static void ValidateLayersHaveMatchingRowCounts(
            List<DataTable> dataTables,
            HashSet<MatricesDataImportError> errors)
        {
            if (!dataTables.Any<DataTable>((Func<DataTable, bool>)(dt => dt.Rows.Count != dataTables[0].Rows.Count)))
                return;
            errors.Add(MatricesDataImportError.LayersNotAllSameRowCount);
        }

        /// <summary>
        /// Width is taken from the first row of each table, and each width is compared with the
        /// first table's width.
        /// </summary>
        private static void ValidateLayersHaveMatchingColumnCounts(
            List<DataTable> dataTables,
            HashSet<MatricesDataImportError> errors)
        {
            if (!dataTables.Any<DataTable>((Func<DataTable, bool>)(dt => dt.Rows[0].ItemArray.Length != dataTables[0].Rows[0].ItemArray.Length)))
                return;
            errors.Add(MatricesDataImportError.LayersNotAllSameColumnCount);
        }

        /// <summary>
        /// Several tables are allowed only when the matrix has a layer definition. Without one, two
        /// or more tables add MoreThanOneLayer. A single table passes either way.
        /// </summary>
        private static void ValidateLayerCount(
            List<DataTable> dataTables,
            Matrix matrix,
            HashSet<MatricesDataImportError> errors)
        {
            if (matrix.LayerDefinition != null || dataTables.Count <= 1)
                return;
            errors.Add(MatricesDataImportError.MoreThanOneLayer);
        }

        /// <summary>
        /// Numeric axes compare parsed values, so "1" and "1.0" count as duplicates. Other axes
        /// compare the strings exactly.
        /// </summary>
        private static void ValidateHeadersUnique(
            List<List<string>> headers,
            AxisDataType dataType,
            HashSet<MatricesDataImportError> errors,
            MatricesDataImportError errorToAdd)
        {
            if (dataType == AxisDataType.Numeric)
            {
                MatricesImportDataValidationService.ValidateHeaderUniqueForNumericHeaders(headers, errors, errorToAdd);
            }
            else
            {
                MatricesImportDataValidationService.ValidateHeadersUniqueForNonNumericHeaders(headers, errors, errorToAdd);
            }
        }

        /// <summary>
        /// Skipped when the matching format error is already recorded. Otherwise each list is
        /// checked on its own with ordinal, case-sensitive Distinct, and the first list with a
        /// repeat adds the error. For example, ["A","B","A"] has 3 items but only 2 distinct ones.
        /// </summary>
        private static void ValidateHeadersUniqueForNonNumericHeaders(
            List<List<string>> headers,
            HashSet<MatricesDataImportError> errors,
            MatricesDataImportError errorToAdd)
        {
            if (!MatricesImportDataValidationService.HeadersAreValidatedAsNumeric(errors, errorToAdd))
                return;
            foreach (List<string> header in headers)
            {
                if (header.Count > header.Distinct<string>().Count<string>())
                {
                    errors.Add(errorToAdd);
                    break;
                }
            }
        }

        /// <summary>
        /// Maps a not-unique code to its matching incorrect-format code and returns false if that
        /// code is already recorded. Any other code returns true. Despite the name, this applies to
        /// non-numeric axes too.
        /// </summary>
        private static bool HeadersAreValidatedAsNumeric(
            HashSet<MatricesDataImportError> errors,
            MatricesDataImportError errorToAdd)
        {
            bool flag = true;
            switch (errorToAdd)
            {
                case MatricesDataImportError.ColumnHeadersNotUnique:
                    flag = !errors.Contains(MatricesDataImportError.ColumnHeaderIncorrectFormat);
                    break;
                case MatricesDataImportError.RowHeadersNotUnique:
                    flag = !errors.Contains(MatricesDataImportError.RowHeaderIncorrectFormat);
                    break;
                case MatricesDataImportError.LayerHeadersNotUnique:
                    flag = !errors.Contains(MatricesDataImportError.LayerHeaderIncorrectFormat);
                    break;
            }
            return flag;
        }

        /// <summary>
        /// Duplicates are found within each list by comparing the Distinct count of parsed doubles
        /// with the list length. For example, ["2","2.0","3"] gives [2,3], so 3 &gt; 2 adds the
        /// error and the loop stops. Callers reach this only when every header parsed as a number.
        /// </summary>
        private static void ValidateHeaderUniqueForNumericHeaders(
            List<List<string>> headers,
            HashSet<MatricesDataImportError> errors,
            MatricesDataImportError errorToAdd)
        {
            foreach (List<string> header1 in headers)
            {
                List<double> list = header1.Select<string, double>(new Func<string, double>(double.Parse)).Distinct<double>().ToList<double>();
                if (header1.Count > list.Count)
                {
                    errors.Add(errorToAdd);
                    break;
                }
            }
        }

        // The names an axis of this usage category accepts as headers.
        private static List<string> GetEntityTypeNames(EntityTypeUsageCategory usage)
        {
            // Asks the entity type manager on the default data context for the names of entity
            // types defined for this usage category. Each call makes a new lookup.
            return EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetDefinedEntityTypeNames(usage);
        }
    }
}
