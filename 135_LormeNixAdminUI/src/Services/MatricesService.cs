using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic.Calculations;
using LormeNix.Administration.BusinessManagers.Calculations;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.EntityTypes;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Converters;

namespace LormeNix.Admin.UI.Services
{
    /// <summary>
    ///     Provides the methods for matrices functionalities.
    /// </summary>
    public sealed class MatricesService
    {
        /// <summary>
        ///    Gets the Axis Data Types enum values excluding none.
        /// </summary>
        /// <returns>the Axis Data Types.</returns>
        public static Array GetAxisDataTypeExcludeNone()
        {
            // The cast relies on Enum.GetValues returning a typed AxisDataType[] array.
            return Array.FindAll(Enum.GetValues(typeof(AxisDataType)) as AxisDataType[], obj => obj != AxisDataType.None);
        }

        /// <summary>
        ///    get defined entity type groups.
        /// </summary>
        /// <returns>the Entity group.</returns>
        public static Array GetEntityGroups()
        {
            return
                EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetDefinedEntityTypeGroups().ToArray();
        }

        /// <summary>
        /// This cache is static and never invalidated, so sub-group entity type names stay as first
        /// read for the lifetime of the process. Dictionary is not thread-safe: concurrent first
        /// calls for the same id can throw on Add.
        /// </summary>
        private static Dictionary<Guid, IEnumerable<string>> _cacheEntityTypesOfSubGroup = new Dictionary<Guid, IEnumerable<string>>();

        /// <summary>
        ///  gets the entity types of sub group as per the parameter passed.
        /// </summary>
        /// <param name="subGroupId">The sub group Id.</param>
        /// <returns>the entity types.</returns>
        public static IEnumerable<string> GetEntityTypesOfSubGroup(Guid subGroupId)
        {
            if (_cacheEntityTypesOfSubGroup.ContainsKey(subGroupId))
            {
                return _cacheEntityTypesOfSubGroup[subGroupId];
            }

            _cacheEntityTypesOfSubGroup.Add(subGroupId, EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityTypeNamesInSubGroup(subGroupId));
            return _cacheEntityTypesOfSubGroup[subGroupId];
        }

        /// <summary>
        ///    clears the Axis and cell values.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        public static void ClearAxisAndCellValues(Matrix matrix)
        {
            // The flat list and the axis values are emptied. The indexes are replaced rather than
            // cleared, so any external reference to the old dictionaries keeps the old cells.
            matrix.GetCellValues().Clear();
            foreach (var axisDef in matrix.GetAxisDefinitions())
            {
                axisDef.GetAxisValues().Clear();
            }

            matrix.TwoDCellValues = new Dictionary<Guid, Dictionary<Guid, CellValue>>();
            // The 3D index exists only when a layer definition is present. The 2D index is always
            // recreated, even for a layered matrix.
            matrix.ThreeDCellValues = matrix.LayerDefinition == null
                                          ? null
                                          : new Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, CellValue>>>();
        }

        /// <summary>
        ///    resets the Axis values.
        /// </summary>
        /// <param name="changedAxis">The changed axis.</param>
        /// <param name="resetDimension">True, if reset dimension. Otherwise false.</param>
        public static void ResetAxisValues(AxisDefinition changedAxis, bool resetDimension = true)
        {
            if (changedAxis == null)
            {
                return;
            }

            // Each data type regenerates its values from its own source. Components use product
            // categories for Total, or entity types for entity-type selection types. Any other
            // Components selection type is left with an empty axis.
            if (changedAxis.DataType == AxisDataType.Components)
            {
                changedAxis.GetAxisValues().Clear();
                if (changedAxis.SelectionType == AxisSelectionType.Total)
                {
                    changedAxis.GetAxisValues().AddRange(PrepareComponentsAxisValues());
                }
                else if (MatricesService.IsEntityTypeAxis(changedAxis))
                {
                    // SelectionType.Value assumes IsEntityTypeAxis returned true only for a
                    // non-null selection type, which it checks.
                    changedAxis.GetAxisValues().AddRange(PrepareEntityTypeAxisValues(changedAxis.SelectionType.Value));
                }
            }
            else if (changedAxis.DataType == AxisDataType.EntityTypes)
            {
                changedAxis.GetAxisValues().Clear();
                var entityTypeManager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
                if (!changedAxis.EntityTypeGroupID.HasValue)
                {
                    // If no group is chosen yet, the first defined entity type group is taken.
                    // This throws if none are defined.
                    changedAxis.EntityTypeGroupID = entityTypeManager.GetDefinedEntityTypeGroups()[0].ID;
                }

                var group = entityTypeManager.GetEntityTypeGroup(changedAxis.EntityTypeGroupID.Value);
                changedAxis.GetAxisValues().AddRange(PrepareEntitySubGroupsAxisValues(group));
            }
            else
            {
                // DataType is Integer or String
                if (resetDimension)
                {
                    changedAxis.GetAxisValues().Clear();
                    changedAxis.GetAxisValues().Add(
                        new AxisValue
                        {
                            Value = changedAxis.DataType == AxisDataType.Integer ? "0" : string.Empty,
                        });
                }
                else
                {
                    // Without a dimension reset, each value takes over its display text and the
                    // display text is emptied. This converts values that were generated from a
                    // selection type into plain values.
                    Array.ForEach(
                        changedAxis.GetAxisValues().ToArray(),
                        av =>
                            {
                                av.Value = av.SelectionTypeDisplayValue;
                                av.SelectionTypeDisplayValue = string.Empty;
                            });
                }
            }
        }

        /// <summary>
        /// Resets the matrix.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <param name="resetCellValues">if set to <c>true</c> [reset cell values].</param>
        public static void ResetMatrix(Matrix matrix, bool resetCellValues = true)
        {
            if (matrix == null || !resetCellValues)
            {
                return;
            }

            // Same order as the overload below: clear the flat list, then rebuild it while the
            // per-layer indexes are filled. A false resetCellValues leaves the matrix untouched.
            matrix.GetCellValues().Clear();
            if (matrix.LayerDefinition != null)
            {
                matrix.ThreeDCellValues = new Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, CellValue>>>();
                foreach (var layer in matrix.LayerDefinition.AxisValues)
                {
                    matrix.ThreeDCellValues.Add(
                        layer.Id,
                        FillCellValuesIntoLayer(layer.Id, matrix));
                }

                // A matrix holds either the 2D or the 3D index, never both. The unused one is set
                // to null.
                matrix.TwoDCellValues = null;
            }
            else
            {
                matrix.TwoDCellValues = FillCellValuesIntoLayer(null, matrix);
                matrix.ThreeDCellValues = null;
            }
        }

        /// <summary>
        /// Reset the two dimensional matrix to three dimensional matrix.
        /// </summary>
        /// <param name="matrix">The matrix that is to be changed.</param>
        /// <param name="layerDef">The matrix layer definition to be applied.</param>
        /// <param name="resetCellValues">Should the cell values be reset to 0?</param>
        public static void Reset2DMatrixTo3D(Matrix matrix, AxisDefinition layerDef, bool resetCellValues)
        {
            // This only converts when no cell has a layer id yet and the definition is a layer
            // axis. A second call on an already layered matrix is a no-op.
            if (matrix.CellValues.Any(cv => cv.LayerValueId.HasValue)
                || layerDef.AxisType != AxisType.Layer)
            {
                return;
            }

            // The layer definition must have at least one axis value, or ElementAt(0) throws. The
            // existing 2D cells are moved into this first layer and keep their values unless
            // resetCellValues is set.
            var layerId = layerDef.AxisValues.ElementAt(0).Id;
            matrix.ThreeDCellValues = new Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, CellValue>>>();
            foreach (var cellValue in matrix.CellValues)
            {
                cellValue.LayerValueId = layerId;
                if (resetCellValues)
                {
                    cellValue.Value = "0";
                }
            }

            // The existing 2D index becomes the first layer as the same dictionary instance,
            // because its cells were just given this layer's id. The remaining layers get fresh
            // zero-filled cells starting at index 1.
            matrix.ThreeDCellValues.Add(layerId, matrix.TwoDCellValues);
            matrix.TwoDCellValues = null;
            // For example, with 3 layer values, layer 0 reuses the old 2D cells and layers 1 and 2
            // get new rows × columns cells valued "0".
            for (var i = 1; i < layerDef.AxisValues.Count(); i++)
            {
                layerId = layerDef.AxisValues.ElementAt(i).Id;
                matrix.ThreeDCellValues.Add(layerId, FillCellValuesIntoLayer(layerId, matrix));
            }
        }

        /// <summary>
        ///    resets the facility matrix.
        /// </summary>
        /// <param name="facilityMatrix">The facility matrix.</param>
        /// <param name="matrix">The matrix.</param>
        public static void ResetFacilityMatrix(FacilityMatrix facilityMatrix, Matrix matrix)
        {
            FacilityMatrixBC.ResetFacilityMatrix(facilityMatrix, matrix);
        }

        /// <summary>
        ///    Generates new empty matrix.
        /// </summary>
        /// <returns>the matrix.</returns>
        public static Matrix GenerateNewEmptyMatrix()
        {
            return MatrixBC.CreateEntityByParent();
        }

        /// <summary>
        ///    Generates new facility matrix.
        /// </summary>
        /// <param name="f">The Facility.</param>
        /// <param name="m">The matrix.</param>
        /// <returns>the Facility matrix.</returns>
        public static FacilityMatrix GenerateNewFacilityMatrix(Facility f, Matrix m)
        {
            return FacilityMatrixBC.CreateEntityByParent(f, m);
        }

        /// <summary>
        ///    Adds the Axis value into the matrix.
        /// </summary>
        /// <param name="value">The value in string format.</param>
        /// <param name="matrix">The matrix.</param>
        /// <param name="axisType">The axis type that to be added.</param>
        /// <param name="insertPosition">The insert position.</param>
        /// <param name="facilityMatrix">The facility matrix.</param>
        /// <returns>the Axis value.</returns>
        public static AxisValue AddAxisValueIntoMatrix(
            string value,
            Matrix matrix,
            AxisType axisType,
            int insertPosition,
            FacilityMatrix facilityMatrix)
        {
            return AxisValueBC.AddToMatrix(value, matrix, axisType, insertPosition, facilityMatrix);
        }

        /// <summary>
        ///    Adds the Axis value into the matrix.
        /// </summary>
        /// <param name="axisValue">The axis value.</param>
        /// <param name="matrix">The matrix.</param>
        /// <param name="axisType">The axis type that to be added.</param>
        /// <param name="facilityMatrix">The facility matrix.</param>
        /// <returns>the Axis value.</returns>
        public static AxisValue AddAxisValueIntoMatrix(
            AxisValue axisValue,
            Matrix matrix,
            AxisType axisType,
            FacilityMatrix facilityMatrix)
        {
            // Position -1 is passed as the insert position when none is given. Its meaning is
            // decided by AxisValueBC.
            return AxisValueBC.AddToMatrix(axisValue, matrix, axisType, -1, facilityMatrix);
        }

        /// <summary>
        ///    Adds the Axis value into the matrix.
        /// </summary>
        /// <param name="value">The value in string format.</param>
        /// <param name="matrix">The matrix.</param>
        /// <param name="axisType">The axis type that to be added.</param>
        /// <param name="facilityMatrix">The facility matrix.</param>
        /// <returns>the Axis value.</returns>
        public static AxisValue AddAxisValueIntoMatrix(
            string value,
            Matrix matrix,
            AxisType axisType,
            FacilityMatrix facilityMatrix)
        {
            return AddAxisValueIntoMatrix(value, matrix, axisType, -1, facilityMatrix);
        }

        /// <summary>
        ///    Removes the Axis value from the matrix.
        /// </summary>
        /// <param name="axisValue">The value in string format.</param>
        /// <param name="matrix">The matrix.</param>
        /// <param name="axisType">The axis type that to be added.</param>
        /// <param name="facilityMatrix">The facility matrix.</param>
        public static void RemoveAxisValueFromMatrix(AxisValue axisValue, Matrix matrix, AxisType axisType, FacilityMatrix facilityMatrix)
        {
            AxisValueBC.RemoveFromMatrix(axisValue, matrix, axisType, facilityMatrix);
        }

        /// <summary>
        ///    An Axis definition and layer data type.
        /// </summary>
        /// <param name="dataType">The axis definition and layer data type.</param>
        /// <param name="matrix">The Axis definition and layer matrix.</param>
        /// <returns>the axis definition.</returns>
        public static AxisDefinition CreateLayerDefinition(AxisDataType dataType, Matrix matrix)
        {
            var layerDef = new AxisDefinition(AxisType.Layer, matrix) { DataType = dataType };
            // A new layer starts with the default values for its data type, reset with a dimension
            // reset.
            ResetAxisValues(layerDef);
            return layerDef;
        }

        /// <summary>
        ///    gets the Facility matrix.
        /// </summary>
        /// <param name="matrix">The Axis definition and layer matrix.</param>
        /// <param name="facility">The axis definition and layer Facility.</param>
        /// <returns>the Facility matrix.</returns>
        public static FacilityMatrix GetFacilityMatrix(Matrix matrix, Facility facility)
        {
            FacilityMatrix facilityMatrix = null;
            if (matrix != null && facility != null)
            {
                List<FacilityMatrix> item = new List<FacilityMatrix>();
                ManagerBCMapper.Instance.GetManagerBC<FacilityMatrixManagerBC, FacilityMatrix>().GetByParent(facility, item);
                // Of the facility's matrices, only the first one referencing this matrix id is
                // returned. The result is null when either argument is null or nothing matches.
                facilityMatrix = item.FirstOrDefault(fm => fm.MatrixId.Equals(matrix.Id));
            }

            return facilityMatrix;
        }

        /// <summary>
        ///    clones the Facility matrix.
        /// </summary>
        /// <param name="facilityMatrix">The Facility matrix.</param>
        /// <returns>the cloned Facility matrix.</returns>
        public static FacilityMatrix CloneFacilityMatrix(FacilityMatrix facilityMatrix)
        {
            // Clone does not produce the indexed dictionaries, so they are rebuilt from the cloned
            // flat cell list.
            FacilityMatrix cloned = (FacilityMatrix)facilityMatrix.Clone();
            FillIndexedCellValues(cloned, cloned.CellValues.ToArray());
            return cloned;
        }

        /// <summary>
        /// Gets the Axis matrices according to the organization.
        /// </summary>
        /// <param name="facility">The facility.</param>
        /// <returns>the facility matrices.</returns>
        public static IList GetAllFacilityMatrices(Facility facility)
        {
            return ManagerBCMapper.Instance.GetManagerBC<FacilityMatrixManagerBC, FacilityMatrix>()
                .GetAllItems(typeof(Facility), facility.Id, null);
        }

        /// <summary>
        ///    Gets the cloned matrices.
        /// </summary>
        /// <returns>the matrices.</returns>
        public static IList<Matrix> GetClonedMatrices()
        {
            IList<Matrix> matrices = new List<Matrix>();
            ManagerBCMapper.Instance.GetManagerBC<MatrixManagerBC, Matrix>().GetByParent(
                ApplicationModel.OperatingCompany,
                matrices);

            IList<Matrix> cloned = new List<Matrix>();
            foreach (var matrix in matrices)
            {
                // Each clone gets its own indexes rebuilt from its own cells, so edits to a clone
                // do not touch the loaded matrices.
                Matrix clone = (Matrix)matrix.Clone();
                cloned.Add(clone);
                FillIndexedCellValues(clone, clone.CellValues.ToArray());
            }

            return cloned;
        }

        /// <summary>
        ///    reclones the matrix.
        /// </summary>
        /// <param name="matrices">The Axis matrices according to the organization.</param>
        /// <param name="source">The source matrix.</param>
        /// <returns>the matrix.</returns>
        public static Matrix RecloneMatrix(IList<Matrix> matrices, Matrix source)
        {
            if (matrices == null || source == null)
            {
                return null;
            }

            // The matrix is reloaded by id and cloned, and the clone replaces the source in the
            // list by position. If the source is not in the list, the clone is still returned but
            // the list is unchanged.
            var actualMatrix = ManagerBCMapper.Instance.GetManagerBC<MatrixManagerBC, Matrix>().Get(source.Id);
            Matrix cloned = (Matrix)actualMatrix.Clone();
            FillIndexedCellValues(cloned, cloned.CellValues.ToArray());
            var index = matrices.IndexOf(source);
            if (index >= 0)
            {
                matrices[index] = cloned;
            }

            return cloned;
        }

        /// <summary>
        ///    removes the facility matrix.
        /// </summary>
        /// <param name="facilityMatrix">The facility matrix.</param>
        public static void RemoveFacilityMatrix(FacilityMatrix facilityMatrix)
        {
            if (facilityMatrix != null)
            {
                ManagerBCMapper.Instance.GetManagerBC<FacilityMatrixManagerBC, FacilityMatrix>().Delete(facilityMatrix);
            }
        }

        /// <summary>
        /// Gets the changes of the axis definition the matrix had, if the selection type changed.
        /// </summary>
        /// <param name="matrix">The matrix to retrieve the axis definition changes from.</param>
        /// <returns>A <c>Dictionary{AxisDefinition, Tuple{IEnumerable{Tuple{AxisValue, int}}, IEnumerable{AxisValue}}}</c>
        /// containing all changes done to the matrix's axis definition as a <c>Tuple{IEnumerable{Tuple{AxisValue, int}},
        /// IEnumerable{AxisValue}}</c>. The first entry contains the newly added axis values with the position they should
        /// be inserted at and the second entry contains the removed axis values. If the matrix is <c>null</c>, <c>null</c> is
        /// returned.
        /// </returns>
        public static Dictionary<AxisDefinition, Tuple<IEnumerable<Tuple<AxisValue, int>>, IEnumerable<AxisValue>>>
            GetSelectionTypeAxisValueChanges(Matrix matrix)
        {
            if (matrix == null)
            {
                return null;
            }

            Dictionary<AxisDefinition, Tuple<IEnumerable<Tuple<AxisValue, int>>, IEnumerable<AxisValue>>> changes =
                new Dictionary<AxisDefinition, Tuple<IEnumerable<Tuple<AxisValue, int>>, IEnumerable<AxisValue>>>();
            IList<Tuple<AxisValue, int>> newAdded;
            IList<AxisValue> removed;
            // The layer, row and column axes are checked in that order. Only axes with differences
            // get an entry, so an empty dictionary means no changes.
            if (GetSelectionTypeOrSubGroupChanges(matrix.LayerDefinition, out newAdded, out removed))
            {
                changes.Add(
                    matrix.LayerDefinition,
                    new Tuple<IEnumerable<Tuple<AxisValue, int>>, IEnumerable<AxisValue>>(newAdded, removed));
            }

            if (GetSelectionTypeOrSubGroupChanges(matrix.RowDefinition, out newAdded, out removed))
            {
                changes.Add(
                    matrix.RowDefinition,
                    new Tuple<IEnumerable<Tuple<AxisValue, int>>, IEnumerable<AxisValue>>(newAdded, removed));
            }

            if (GetSelectionTypeOrSubGroupChanges(matrix.ColumnDefinition, out newAdded, out removed))
            {
                changes.Add(
                    matrix.ColumnDefinition,
                    new Tuple<IEnumerable<Tuple<AxisValue, int>>, IEnumerable<AxisValue>>(newAdded, removed));
            }

            return changes;
        }

        /// <summary>
        /// Determine whether an <see cref="AxisDefinition"/> displays entity type or component values.
        /// </summary>
        /// <param name="axisDef">The <see cref="AxisDefinition"/> to be checked.</param>
        /// <returns><c>true</c> if the given <see cref="AxisDefinition"/> contains entity type or entity sub group values.</returns>
        /// <remarks>Necessary to determine in order to react to register entity entry changes.</remarks>
        public static bool IsEntityTypeAxis(AxisDefinition axisDef)
        {
            if(axisDef != null && axisDef.SelectionType != null)
            {
                return AxisDefinitionManagerBC.IsEntityTypeAxis(axisDef.SelectionType.Value);
            }

            return false;
        }

        /// <summary>
        ///    adds the row to the matrix.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="columnIdsAndValues">The column IDs and values.</param>
        /// <param name="matrix">The matrix.</param>
        /// <param name="facilityMatrix">The facility matrix.</param>
        /// <param name="layerValueId">The layer value ID.</param>
        /// <returns>the added axis value.</returns>
        public static AxisValue AddRowToMatrix(
            string value,
            List<Tuple<Guid, string>> columnIdsAndValues,
            Matrix matrix,
            FacilityMatrix facilityMatrix,
            Guid? layerValueId)
        {
            // Position -1 is passed as the insert position. Rows and columns differ only in the
            // axis type passed along.
            return AxisValueBC.AddRowOrColumnWithCellValuesToMatrix(
                value,
                columnIdsAndValues,
                matrix,
                -1,
                facilityMatrix,
                layerValueId,
                AxisType.Row);
        }

        /// <summary>
        ///    adds the column to the matrix.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="columnIdsAndValues">The column IDs and values.</param>
        /// <param name="matrix">The matrix.</param>
        /// <param name="facilityMatrix">The facility matrix.</param>
        /// <param name="layerValueId">The layer value ID.</param>
        /// <returns>the added axis value.</returns>
        public static AxisValue AddColumnToMatrix(
            string value,
            List<Tuple<Guid, string>> columnIdsAndValues,
            Matrix matrix,
            FacilityMatrix facilityMatrix,
            Guid? layerValueId)
        {
            return AxisValueBC.AddRowOrColumnWithCellValuesToMatrix(
                value,
                columnIdsAndValues,
                matrix,
                -1,
                facilityMatrix,
                layerValueId,
                AxisType.Column);
        }

        /// <summary>
        ///    resets the matrix.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <param name="cellValues">The cell values.</param>
        public static void ResetMatrix(Matrix matrix, Dictionary<int, Dictionary<int, Dictionary<int, string>>> cellValues)
        {
            if (matrix == null)
            {
                return;
            }

            // The flat cell list is cleared first because FillCellValuesIntoLayer appends every
            // new cell to it. Without the clear, old and new cells would both remain.
            matrix.GetCellValues().Clear();
            if (matrix.LayerDefinition != null)
            {
                matrix.ThreeDCellValues = new Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, CellValue>>>();
                var layerIndex = 0;
                foreach (var layer in matrix.LayerDefinition.AxisValues)
                {
                    // cellValues is keyed by layer position starting at 0, in the order of
                    // LayerDefinition.AxisValues. Without a layer definition, only key 0 is used.
                    matrix.ThreeDCellValues.Add(
                        layer.Id,
                        FillCellValuesIntoLayer(layer.Id, matrix, cellValues[layerIndex]));
                    layerIndex++;
                }

                matrix.TwoDCellValues = null;
            }
            else
            {
                matrix.TwoDCellValues = FillCellValuesIntoLayer(null, matrix, cellValues[0]);
                matrix.ThreeDCellValues = null;
            }
        }

        /// <summary>
        ///    prepares the component Axis values.
        /// </summary>
        /// <returns>the Axis values.</returns>
        private static IEnumerable<AxisValue> PrepareComponentsAxisValues()
        {
            var axisValues = new List<AxisValue>();
            var index = 0;
            foreach (
                var productCategory in
                    Enum.GetValues(typeof(ProductCategoryEnum)).OfType<ProductCategoryEnum>())
            {
                // The value is the numeric form of the category ("D" format). ItemOrder follows
                // the enum declaration order, starting at 0.
                axisValues.Add(
                    new AxisValue(AxisSelectionType.Total)
                        {
                            Value = productCategory.ToString("D"),
                            ItemOrder = index++,
                            SelectionTypeDisplayValue =
                                EnumToDisplayConverter.ToDisplayString(productCategory),
                        });
            }

            return axisValues;
        }

        /// <summary>
        ///    prepares the entity type Axis values.
        /// </summary>
        /// <param name="selectionType">The selection type.</param>
        /// <returns>the Axis values.</returns>
        private static IEnumerable<AxisValue> PrepareEntityTypeAxisValues(AxisSelectionType selectionType)
        {
            // Selection types other than the library and register entries fall back to the None
            // usage category.
            var category = EntityTypeUsageCategory.None;
            if (selectionType == AxisSelectionType.LIBRARYENTRIES)
            {
                category = EntityTypeUsageCategory.UsageProject;
            }
            else if (selectionType == AxisSelectionType.REGISTERENTRIES)
            {
                category = EntityTypeUsageCategory.UsageRegister;
            }

            var axisValues = new List<AxisValue>();
            var enityTypeManager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
            var entityTypeIds = enityTypeManager.GetDefinedEntityTypes(category).IDs;
            // Value holds the entity type id in "D" Guid format. ItemOrder is the position in the
            // returned list.
            for (var i = 0; i < entityTypeIds.Count(); i++)
            {
                axisValues.Add(
                    new AxisValue(selectionType)
                        {
                            Value = entityTypeIds.ElementAt(i).ToString("D"),
                            ItemOrder = i,
                            SelectionTypeDisplayValue =
                                enityTypeManager.GetEntityTypeName(entityTypeIds.ElementAt(i)),
                        });
            }

            return axisValues;
        }

        /// <summary>
        /// Prepares the entity sub group axis values.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>the axis values.</returns>
        private static IEnumerable<AxisValue> PrepareEntitySubGroupsAxisValues(EntityTypeGroup group)
        {
            var axisValues = new List<AxisValue>();
            for (var i = 0; i < group.SubGroups.Count(); i++)
            {
                // Each value carries the sub-group id both as the Guid argument and as its "D"
                // string Value. ItemOrder follows the group's sub-group order.
                axisValues.Add(
                    new AxisValue(null, group.SubGroups[i].ID)
                        {
                            Value = group.SubGroups[i].ID.ToString("D"),
                            ItemOrder = i,
                            SelectionTypeDisplayValue = group.SubGroups[i].Name
                        });
            }

            return axisValues;
        }

        /// <summary>
        /// cellValues is indexed by row position, then by column position, in the order of the axis
        /// values. A missing index throws KeyNotFoundException rather than defaulting.
        /// </summary>
        private static Dictionary<Guid, Dictionary<Guid, CellValue>> FillCellValuesIntoLayer(Guid? layerValuesId, Matrix matrix, Dictionary<int, Dictionary<int, string>> cellValues)
        {
            var rowIndex = 0;
            var cellValuesPerRow = new Dictionary<Guid, Dictionary<Guid, CellValue>>();
            foreach (var row in matrix.RowDefinition.AxisValues)
            {
                var cellValuesPerRowAndColumn = new Dictionary<Guid, CellValue>();
                var colIndex = 0;
                foreach (var column in matrix.ColumnDefinition.AxisValues)
                {
                    var cell = new CellValue(
                        row.Id,
                        column.Id,
                        layerValuesId)
                    {
                        Value = cellValues[rowIndex][colIndex]
                    };
                    matrix.GetCellValues().Add(cell);
                    cellValuesPerRowAndColumn.Add(column.Id, cell);
                    colIndex++;
                }

                cellValuesPerRow.Add(row.Id, cellValuesPerRowAndColumn);
                rowIndex++;
            }

            return cellValuesPerRow;
        }

        /// <summary>
        /// This produces one row-id → column-id → cell map for a single layer, or for the whole
        /// matrix when layerValuesId is null.
        /// </summary>
        private static Dictionary<Guid, Dictionary<Guid, CellValue>> FillCellValuesIntoLayer(Guid? layerValuesId, Matrix matrix)
        {
            var cellValuesPerRow = new Dictionary<Guid, Dictionary<Guid, CellValue>>();
            foreach (var row in matrix.RowDefinition.AxisValues)
            {
                var cellValuesPerRowAndColumn = new Dictionary<Guid, CellValue>();
                foreach (var column in matrix.ColumnDefinition.AxisValues)
                {
                    // New cells are always created with the value "0". Each cell goes both into
                    // the flat cell list and into the row/column index, so the two stay
                    // consistent.
                    var cell = new CellValue(row.Id, column.Id, layerValuesId) { Value = "0" };
                    matrix.GetCellValues().Add(cell);
                    cellValuesPerRowAndColumn.Add(column.Id, cell);
                }

                cellValuesPerRow.Add(row.Id, cellValuesPerRowAndColumn);
            }

            return cellValuesPerRow;
        }

        /// <summary>
        /// Gets the changes the <see cref="AxisDefinition"/> had and where the selection type or sub group changed, if any.
        /// </summary>
        /// <param name="axisDef">The <see cref="AxisDefinition"/> to retrieve the axis value changes from.</param>
        /// <param name="newAdded">The newly added axis values with its positions.</param>
        /// <param name="removed">The removed axis values.</param>
        /// <returns>true, if the selection type or sub group changed. False, if not.</returns>
        private static bool GetSelectionTypeOrSubGroupChanges(
            AxisDefinition axisDef,
            out IList<Tuple<AxisValue, int>> newAdded,
            out IList<AxisValue> removed)
        {
            newAdded = new List<Tuple<AxisValue, int>>();
            removed = new List<AxisValue>();
            if (axisDef == null || (axisDef.SelectionType == null && axisDef.EntityTypeGroupID == null))
            {
                return false;
            }

            // Regeneration is done on a clone so the live axis is not modified. The values are
            // then compared by their Value string, not by identity or id.
            AxisDefinition testAxisDef = (AxisDefinition)axisDef.Clone();
            ResetAxisValues(testAxisDef);
            var changedAxisValues = testAxisDef.AxisValues;
            foreach (var newValue in changedAxisValues)
            {
                if (!axisDef.AxisValues.Any(av => av.Value.Equals(newValue.Value)))
                {
                    // Added values carry their ItemOrder from the regenerated axis as the position
                    // to insert at.
                    newAdded.Add(new Tuple<AxisValue, int>(newValue, newValue.ItemOrder));
                }
            }

            foreach (var oldValue in axisDef.AxisValues)
            {
                if (!changedAxisValues.Any(av => av.Value.Equals(oldValue.Value)))
                {
                    removed.Add(oldValue);
                }
            }

            // An axis that has neither a selection type nor an entity type group is skipped, so
            // plain Integer and String axes never report changes.
            return newAdded.Any() || removed.Any();
        }

        /// <summary>
        /// Fills the indexed cell values into layer for the given object.
        /// </summary>
        /// <param name="entity">The <see cref="IMatrix"/> entity to fill the cell values for.</param>
        /// <param name="cellValues">The cell values to fill into the entity.</param>
        private static void FillIndexedCellValues(IMatrix entity, CellValue[] cellValues)
        {
            if (cellValues == null)
            {
                return;
            }

            // Exactly one of the two indexes is built: a three-level layer/row/column index when
            // any cell carries a layer id, otherwise a two-level row/column index. A mix of
            // layered and unlayered cells is not expected here.
            Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, CellValue>>> cellValueHierarchy = null;
            Dictionary<Guid, Dictionary<Guid, CellValue>> cellValuesA = null;
            // The index dictionaries are assigned to the entity before they are filled, so the
            // entity's properties and the local references are the same objects being populated
            // below.
            if (cellValues.Any(cell => cell.LayerValueId != null))
            {
                cellValueHierarchy = new Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, CellValue>>>();
            }
            else
            {
                cellValuesA = new Dictionary<Guid, Dictionary<Guid, CellValue>>();
            }

            Matrix concreteMatrix = entity as Matrix;
            FacilityMatrix concreteFacilityMatrix = entity as FacilityMatrix;
            // The entity is expected to be either a Matrix or a FacilityMatrix. Any other IMatrix
            // falls into the else branch with a null reference.
            if (concreteMatrix != null)
            {
                concreteMatrix.ThreeDCellValues = cellValueHierarchy;
                concreteMatrix.TwoDCellValues = cellValuesA;
            }
            else
            {
                concreteFacilityMatrix.ThreeDCellValues = cellValueHierarchy;
                concreteFacilityMatrix.TwoDCellValues = cellValuesA;
            }

            // cellValuesB starts as the 2D index and is reassigned per cell to that cell's layer
            // index in the 3D case. If cells are layered, cellValuesA is null, so every cell must
            // carry a layer id, or the lookup below dereferences null.
            var cellValuesB = cellValuesA;
            Dictionary<Guid, CellValue> cellValuesC;
            foreach (var cell in cellValues)
            {
                if (cell.LayerValueId != null)
                {
                    if (!cellValueHierarchy.ContainsKey(cell.LayerValueId.Value))
                    {
                        cellValuesB = new Dictionary<Guid, Dictionary<Guid, CellValue>>();
                        cellValueHierarchy.Add(cell.LayerValueId.Value, cellValuesB);
                    }
                    else
                    {
                        cellValuesB = cellValueHierarchy[cell.LayerValueId.Value];
                    }
                }

                if (cellValuesB.ContainsKey(cell.RowValueId))
                {
                    cellValuesC = cellValuesB[cell.RowValueId];
                }
                else
                {
                    cellValuesC = new Dictionary<Guid, CellValue>();
                    cellValuesB.Add(cell.RowValueId, cellValuesC);
                }

                // Dictionary.Add throws on a duplicate column id within a row and layer, so two
                // cells with the same layer, row and column ids make the clone fail.
                cellValuesC.Add(cell.ColumnValueId, cell);
            }
        }

        /// <summary>
        ///    The single layer value.
        /// </summary>
        internal static AxisValue SingleLayerValue = new AxisValue() { Value = Resource.Matrix_DefaultLayerName };
    }
}
