/*
 * Builds a facility's copy of a system matrix. The copy gets new cell values that carry the same
 * row, column and layer ids and the same values. CreateEntityByParent makes a new FacilityMatrix
 * named after the system matrix and fills it. ResetFacilityMatrix empties an existing one and
 * fills it again through the same copy step.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.Resources;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Administration.BusinessLogic.Calculations
{
    /// <summary>
    /// manage to FacilityMatrix entity. 
    /// </summary>
    public class FacilityMatrixBC : RootEntityBC<FacilityMatrix>
    {
        /// <summary>
        /// Create the entity of FacilityMatrix on the based of parent id
        /// </summary>
        public static FacilityMatrix CreateEntityByParent(Facility parent, Matrix matrix)
        {
            // Neither argument is checked for null here, so both must be set.
            FacilityMatrix facilityMatrix = new FacilityMatrix(parent.Id, matrix.Id)
            {
                Name = matrix.Name
            };
            CopyCellValuesFromSystemMatrix(facilityMatrix, matrix);
            return facilityMatrix;
        }

        /// <summary>
        /// Resets the cell values from the system matrix on the facility matrix provided.
        /// </summary>
        public static void ResetFacilityMatrix(FacilityMatrix facilityMatrix, Matrix matrix)
        {
            if(facilityMatrix == null || matrix == null)
            {
                return;
            }
            // Clearing the list first stops the recopy from duplicating cells; the indexes need no
            // clearing because the copy replaces them.
            facilityMatrix.GetCellValues().Clear();
            CopyCellValuesFromSystemMatrix(facilityMatrix, matrix);
        }

        private static void CopyCellValuesFromSystemMatrix(FacilityMatrix facilityMatrix, Matrix matrix)
        {
            // Each index is recreated empty only when the system matrix has that index; otherwise
            // it stays null.
            facilityMatrix.TwoDCellValues = matrix.TwoDCellValues == null ? null : new Dictionary<Guid, Dictionary<Guid, CellValue>>();
            facilityMatrix.ThreeDCellValues = matrix.ThreeDCellValues == null ? null : new Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, CellValue>>>();
            for (int i = 0, count = matrix.CellValues.Count(); i < count; i++)
            {
                CellValue cell = matrix.CellValues.ElementAt(i);
                // A separate CellValue keeps facility edits from changing the system matrix's
                // cells.
                CellValue newCell = new CellValue(cell.RowValueId, cell.ColumnValueId, cell.LayerValueId)
                                        {
                                            Value = cell.Value
                                        };
                facilityMatrix.GetCellValues().Add(newCell);
                // Files the cell by layer, row and column, or by row and column when it has no
                // layer; a repeated row and column pair throws.
                AxisValueBC.FillIndexedCellValue(facilityMatrix, newCell);
            }
        }
    }
}
