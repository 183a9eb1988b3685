using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Administration.BusinessLogic.Calculations
{
    /// <summary>
    /// This class is to manage AxisValueBC entity.
    /// </summary>
    public class AxisValueBC : ChildEntityBC<AxisValue>, ISaveBulkChangesBC
    {
        /// <summary>
        /// Creates an axis value from the given value and adds it to the matrix.
        /// </summary>
        public static AxisValue AddToMatrix(string value, Matrix matrix, AxisType axisType, int insertPosition, FacilityMatrix facilityMatrix)
        {
            // Stays null when no matrix is given, so callers get null rather than an exception.
            AxisValue rtn = null;
            if (matrix != null)
            {
                AxisDefinition axisDef = matrix.GetAxisDefinition(axisType);
                rtn = AddToMatrix(GetAxisValue(value, axisDef), matrix, axisType, insertPosition, facilityMatrix);
            }
            return rtn;
        }

        /// <summary>
        /// Adds the axis value to the matrix and creates the cell values for it.
        /// </summary>
        public static AxisValue AddToMatrix(AxisValue axisValue, Matrix matrix, AxisType axisType, int insertPosition, FacilityMatrix facilityMatrix)
        {
            if (matrix != null)
            {
                AxisDefinition axisDef = matrix.GetAxisDefinition(axisType);
                // The template cells are collected before the new value is inserted, because
                // afterwards the first axis value could be the new one and the query would match
                // the wrong cells.
                IEnumerable<CellValue> cellValuesForNewAxisValue = CreateCellValuesForNewAxisValue(matrix, axisType, axisDef);
                // Insertion happens before the cells are built so the new value already carries
                // its ItemOrder when the cells are created.
                InsertAxisValueIntoAxisDefinition(insertPosition, axisDef, axisValue);
                foreach (CellValue cv in cellValuesForNewAxisValue)
                {
                    CellValue newCv = GetNewCellValue(axisValue, axisDef, cv, string.Empty);
                    // For a layer added to a matrix that has no layers yet, the existing cells are
                    // relabelled in place and no new cell comes back, so nothing is added.
                    if (newCv != null)
                    {
                        AddCellValueToMatrix(matrix, facilityMatrix, newCv);
                    }
                }
            }

            return axisValue;
        }

        /// <summary>
        /// Fills the TwoDCellValues and ThreeDCellValues on the matrix provided with the cell provided.
        /// </summary>
        internal static void FillIndexedCellValue(IMatrix matrix, CellValue cell)
        {
            // Exactly one of these casts is expected to succeed; a matrix that is neither type
            // makes the facility branch throw on null.
            Matrix systemMatrix = matrix as Matrix;
            FacilityMatrix facilityMatrix = matrix as FacilityMatrix;
            var threeDCellValues = systemMatrix != null ? systemMatrix.ThreeDCellValues : facilityMatrix.ThreeDCellValues;
            var twoDCellValues = systemMatrix != null ? systemMatrix.TwoDCellValues : facilityMatrix.TwoDCellValues;

            // Cells with a layer go into the three-level index keyed layer, then row, then column;
            // cells without a layer go into the two-level index keyed row, then column.
            if (cell.LayerValueId != null)
            {
                if (!threeDCellValues.ContainsKey(cell.LayerValueId.Value))
                {
                    // The layer entry is created on first use so the first cell in a new layer has
                    // somewhere to go.
                    threeDCellValues.Add(cell.LayerValueId.Value, new Dictionary<Guid, Dictionary<Guid, CellValue>>());
                }
                AddCellIntoTwoDCellValues(threeDCellValues[cell.LayerValueId.Value], cell);
            }
            else
            {
                AddCellIntoTwoDCellValues(twoDCellValues, cell);
            }
        }

        /// <summary>
        /// Removes the axis value and indexed cell values from the matrix
        /// </summary>
        public static void RemoveFromMatrix(AxisValue axisValue, Matrix matrix, AxisType axisType, FacilityMatrix facilityMatrix)
        {
            // Unlike the add methods, this one does not accept a null system matrix.
            AxisDefinition axisDef = matrix.GetAxisDefinition(axisType);
            // An unknown axis value is ignored, so removing the same value twice is harmless.
            if (axisDef == null || !axisDef.AxisValues.Contains(axisValue))
            {
                return;
            }
            // Sorting by ItemOrder first makes the list position match ItemOrder, so the loop
            // below shifts exactly the values at and after the removed one. Example: removing
            // order 1 from orders 0,1,2 leaves 0,0,1, and the removal then leaves 0,1.
            axisDef.GetAxisValues().Sort();
            for (int i = axisValue.ItemOrder, count = axisDef.AxisValues.Count(); i < count; i++)
            {
                axisDef.GetAxisValues()[i].ItemOrder -= 1;
            }
            axisDef.GetAxisValues().Remove(axisValue);
            // ToList takes a snapshot so that removing from the collection does not change the
            // sequence being enumerated.
            foreach (var value in matrix.CellValues.Where(cv => cv.RowValueId == axisValue.Id ||
                                                                cv.ColumnValueId == axisValue.Id ||
                                                                (cv.LayerValueId != null && cv.LayerValueId == axisValue.Id)).ToList())
            {
                matrix.GetCellValues().Remove(value);
            }

            // The lookup indexes must be pruned as well, or lookups would still find cells that
            // were removed.
            CleanUpIndexedCellValues(matrix, axisValue.Id, axisType);

            // The facility copy keeps its own cells and indexes, so they are pruned separately.
            if (facilityMatrix != null)
            {
                foreach (var value in facilityMatrix.CellValues.Where(cv => cv.RowValueId == axisValue.Id ||
                                                                cv.ColumnValueId == axisValue.Id ||
                                                                (cv.LayerValueId != null && cv.LayerValueId == axisValue.Id)).ToList())
                {
                    facilityMatrix.GetCellValues().Remove(value);
                }
                CleanUpIndexedCellValues(facilityMatrix, axisValue.Id, axisType);
            }
        }
        /// <summary>
        /// Adds a row or column with the given cell values to the matrix.
        /// </summary>
        public static AxisValue AddRowOrColumnWithCellValuesToMatrix(string value, List<Tuple<Guid, string>> cellIdsAndValues,
            Matrix matrix, int insertPosition, FacilityMatrix facilityMatrix, Guid? layerValueId, AxisType axisType)
        {
            AxisValue axisValue = null;
            // Layers are rejected here; the method returns null for a layer axis or for a null
            // matrix.
            if (matrix != null && axisType != AxisType.Layer)
            {
                AxisDefinition axisDef = matrix.GetAxisDefinition(axisType);
                axisValue = GetAxisValue(value, axisDef);
                InsertAxisValueIntoAxisDefinition(insertPosition, axisDef, axisValue);
                // Each tuple holds the id on the other axis (a column id for a new row, a row id
                // for a new column) and the cell text.
                foreach (Tuple<Guid, string> tuple in cellIdsAndValues)
                {
                    CellValue newCv = GetNewCellValue(layerValueId, axisType, axisValue, tuple);
                    AddCellValueToMatrix(matrix, facilityMatrix, newCv);
                }
            }

            return axisValue;
        }

        /// <summary>
        /// Adds cell into total matrix representation
        /// </summary>
        private static void AddCellIntoTwoDCellValues(Dictionary<Guid, Dictionary<Guid, CellValue>> twoDCellValues, CellValue cell)
        {
            if (!twoDCellValues.ContainsKey(cell.RowValueId))
            {
                twoDCellValues.Add(cell.RowValueId,
                    new Dictionary<Guid, CellValue>());
            }
            // Dictionary.Add throws when the row already has a cell for this column, so a
            // duplicate coordinate fails instead of being overwritten.
            twoDCellValues[cell.RowValueId].Add(cell.ColumnValueId, cell);
        }

        /// <summary>
        /// Creates cell values for new axis value
        /// </summary>
        private static IEnumerable<CellValue> CreateCellValuesForNewAxisValue(Matrix matrix, AxisType axisType, AxisDefinition axisDef)
        {
            // The first existing value serves as the template: its cells give every coordinate on
            // the other axes that the new value needs. With no values, Guid.Empty matches no real
            // id.
            AxisValue firstAxisValue = axisDef.AxisValues.FirstOrDefault();
            Guid firstAxisValuesId = firstAxisValue != null ? firstAxisValue.Id : Guid.Empty;
            // When the first layer is added, every cell matches, because each one has to be given
            // that layer.
            return matrix.CellValues.Where(cv => (axisType == AxisType.Layer && !axisDef.AxisValues.Any()) ||
                                                 cv.LayerValueId == firstAxisValuesId ||
                                                 cv.RowValueId == firstAxisValuesId ||
                                                 cv.ColumnValueId == firstAxisValuesId).ToArray();
        }

        /// <summary>
        /// Creates new cell value.
        /// </summary>
        private static CellValue GetNewCellValue(AxisValue axisValue, AxisDefinition axisDef, CellValue cv, string value)
        {
            CellValue newCv = null;
            if (axisDef.AxisType == AxisType.Row)
            {
                newCv = new CellValue(axisValue.Id, cv.ColumnValueId, cv.LayerValueId);
            }
            else if (axisDef.AxisType == AxisType.Column)
            {
                newCv = new CellValue(cv.RowValueId, axisValue.Id, cv.LayerValueId);
            }
            else
            {
                //This is the general case, all values in the matrix will receive an axis value of the default layer type.
                if (cv.LayerValueId == null)
                {
                    // The existing cell is changed in place and null is returned, so no extra cell
                    // is made. The indexes are not updated here.
                    cv.LayerValueId = axisValue.Id;
                }
                else //Adds new axis value of same layer type as the ones already created, which means creates whole new dimension.
                {
                    newCv = new CellValue(cv.RowValueId, cv.ColumnValueId, axisValue.Id);
                }
            }

            if (newCv != null)
            {
                newCv.Value = value;
            }
            return newCv;
        }

        /// <summary>
        /// Creates new axis value.
        /// </summary>
        private static AxisValue GetAxisValue(string value, AxisDefinition axisDef)
        {
            AxisValue av = null;
            if (axisDef != null)
            {
                av = new AxisValue(axisDef.SelectionType, axisDef.EntityTypeGroupID);
                // For a numeric axis, text that does not parse as a decimal is stored as "0".
                if (axisDef.DataType == AxisDataType.Numeric)
                {
                    decimal test;
                    av.Value = decimal.TryParse(value, out test) ? value : "0";
                }
                else
                {
                    av.Value = value;
                }

                return av;
            }
            return av;
        }

        /// <summary>
        /// Removes two and/or three dimensional cell values from the matrix.
        /// </summary>
        private static void CleanUpIndexedCellValues(IMatrix matrix, Guid axisValuesId, AxisType axisType)
        {
            Matrix systemMatrix = matrix as Matrix;
            FacilityMatrix facilityMatrix = matrix as FacilityMatrix;

            var threeDCellValues = systemMatrix != null ? systemMatrix.ThreeDCellValues : facilityMatrix.ThreeDCellValues;
            var twoDCellValues = systemMatrix != null ? systemMatrix.TwoDCellValues : facilityMatrix.TwoDCellValues;

            if (axisType == AxisType.Layer)
            {
                // Removing the layer key drops every cell in that layer at once.
                if (threeDCellValues != null)
                {
                    threeDCellValues.Remove(axisValuesId);
                }
            }
            else if (axisType == AxisType.Row)
            {
                // When a three-level index exists, the row is removed from every layer; the
                // two-level index is not touched in that case.
                if (threeDCellValues != null)
                {
                    foreach (var layerValue in threeDCellValues.Values)
                    {
                        layerValue.Remove(axisValuesId);
                    }
                }
                else
                {
                    twoDCellValues.Remove(axisValuesId);
                }
            }
            else if (axisType == AxisType.Column)
            {
                if (threeDCellValues != null)
                {
                    foreach (var layerValue in threeDCellValues.Values)
                    {
                        foreach (var rowValue in layerValue.Values)
                        {
                            rowValue.Remove(axisValuesId);
                        }
                    }
                }
                else
                {
                    foreach (var rowValue in twoDCellValues.Values)
                    {
                        rowValue.Remove(axisValuesId);
                    }
                }
            }
        }

        /// <summary>
        /// Adds new cell value to given matrix representations
        /// </summary>
        private static void AddCellValueToMatrix(Matrix matrix, FacilityMatrix facilityMatrix, CellValue newCv)
        {
            System.Collections.ObjectModel.Collection<CellValue> collection = matrix.GetCellValues();
            // Added to the collection and the index together so that the two stay in step.
            collection.Add(newCv);
            AxisValueBC.FillIndexedCellValue(matrix, newCv);
            // The facility copy gets its own cell instance with the same coordinates and value,
            // rather than sharing the system cell.
            AddFacilityCellValues(facilityMatrix, newCv, newCv.Value);
        }

        /// <summary>
        /// Creates new cell value.
        /// </summary>
        private static CellValue GetNewCellValue(Guid? layerValueId, AxisType axisType, AxisValue axisValue, Tuple<Guid, string> idAndValue)
        {
            CellValue newCv = axisType == AxisType.Row ? new CellValue(axisValue.Id, idAndValue.Item1, layerValueId) :
                new CellValue(idAndValue.Item1, axisValue.Id, layerValueId);
            newCv.Value = idAndValue.Item2;
            return newCv;
        }

        /// <summary>
        /// Handles adding cell values for facility version of matrix
        /// </summary>
        private static void AddFacilityCellValues(FacilityMatrix facilityMatrix, CellValue newCv, string value)
        {
            if (facilityMatrix != null)
            {
                var newFacilityCv = new CellValue(newCv.RowValueId, newCv.ColumnValueId, newCv.LayerValueId);
                newFacilityCv.Value = value;
                facilityMatrix.GetCellValues().Add(newFacilityCv);
                FillIndexedCellValue(facilityMatrix, newFacilityCv);
            }
        }

        /// <summary>
        /// Inserts axis value into available place in axis definition.
        /// </summary>
        private static void InsertAxisValueIntoAxisDefinition(int insertPosition, AxisDefinition axisDef, AxisValue axisValue)
        {
            int axisValueCount = axisDef.AxisValues.Count();
            // A negative position or one equal to the count appends the value. Example: with 3
            // values, position 3 or -1 gives ItemOrder 3.
            if (insertPosition < 0 || insertPosition == axisValueCount) //if insert position is not available, then add at the end of the queue
            {
                axisValue.ItemOrder = axisValueCount;
                axisDef.GetAxisValues().Add(axisValue);
            }
            else if (insertPosition < axisValueCount) //if insert position is available, insert it and increment the item order of all the other values
            {
                axisValue.ItemOrder = insertPosition;
                // Values from the insert point onward move up by one, so orders stay 0..n with no
                // gaps. Example: inserting at 1 into orders 0,1,2 makes them 0,2,3 and the new
                // value takes 1.
                for (int i = insertPosition; i < axisValueCount; i++)
                {
                    axisDef.AxisValues.ElementAt(i).ItemOrder += 1;
                }
                axisDef.GetAxisValues().Insert(insertPosition, axisValue);
            }
            else
            {
                // A position greater than the count would leave a gap in the ordering, so it is
                // rejected.
                throw new ArgumentException("Insert position is out of queue's length range.");
            }
        }
        #region ISaveBulkChangesBC Members

        /// <summary>
        /// Insert a collection of entities that are a part of a bulk update.
        /// <param name="entities">Bulk changes are a collection of all information that has changed since the last time the server data was retrieved.</param>
        /// </summary>
        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // This is the only insert step with behaviour of its own; the before, after and
            // validate hooks below always report no broken rules.
            IEnumerable<BrokenRule> brokenRule = base.InsertBulkChanges(entities, entityParentInfoCollection);
            return brokenRule;
        }

        /// <summary>
        /// Called before the entities of a bulk update are inserted; reports no broken rules.
        /// </summary>
        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Called after the entities of a bulk update are inserted; reports no broken rules.
        /// </summary>
        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Validates the entities of a bulk insert; reports no broken rules.
        /// </summary>
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Validates the entities of a bulk insert; reports no broken rules.
        /// </summary>
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Update a collection of entities that are a part of a bulk update.  
        /// <param name="entities">Bulk changes are a collection of all information that has changed since the last time the server data was retrieved.</param>
        /// </summary>
        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            // Hands off to the base bulk update without any extra checks.
            IEnumerable<BrokenRule> brokenRuleCollection = this.UpdateBulkChanges(entities);
            return brokenRuleCollection;
        }

        /// <summary>
        /// Called before the entities of a bulk update are updated; reports no broken rules.
        /// </summary>
        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Called after the entities of a bulk update are updated; reports no broken rules.
        /// </summary>
        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Validates the entities of a bulk update; reports no broken rules.
        /// </summary>
       public IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Delete a collection of entities that are a part of a bulk update.
        /// <param name="entities">Bulk changes are a collection of all information that has changed since the last time the server data was retrieved.</param>
        /// </summary>
        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            // Hands off to the base bulk delete; the removed cells and index entries are handled
            // by RemoveFromMatrix, not here.
            IEnumerable<BrokenRule> brokenRuleCollection = this.DeleteBulkChanges(entities);
            return brokenRuleCollection;
        }

        /// <summary>
        /// Called before the entities of a bulk update are deleted; reports no broken rules.
        /// </summary>
        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Called after the entities of a bulk update are deleted; reports no broken rules.
        /// </summary>
        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Validates the entities of a bulk delete; reports no broken rules.
        /// </summary>
       public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }
        #endregion
    }
}
