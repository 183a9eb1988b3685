/*
 * Builds one axis input value for the row, the column and, when the matrix defines a layer, the
 * layer of a labor cost calculation's matrix. Each input value is seeded with the matrix parameter
 * that the calculation already stores for that axis, or with a new one when none exists. Each one
 * also gets the shared constants, variables, calculations and component details, plus the matrix's
 * definition for that axis.
 */
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
	public class MatrixAxis
	{
		private MatrixAxisInputValue _row;
		private MatrixAxisInputValue _column;
		/// <summary>
		/// Stays null when the matrix has no LayerDefinition, so Layer returns null for
		/// two-dimensional matrices.
		/// </summary>
		private MatrixAxisInputValue _layer;

		public MatrixAxisInputValue Row
		{
			get
			{
				return _row;
			}
		}

		public MatrixAxisInputValue Column
		{
			get
			{
				return _column;
			}
		}

		public MatrixAxisInputValue Layer
		{
			get
			{
				return _layer;
			}
		}

		public MatrixAxis(Matrix matrix, IEnumerable<Constant> constants, IEnumerable<Constant> variables, IList<LaborCostCalculation> availableCalculations, IList<ComponentDetailMapping> componentDetails, LaborCostCalculation laborCostCalculation)
		{
			_row = new MatrixAxisInputValue(GetMatrixParameter(laborCostCalculation, AxisType.Row), constants, variables, availableCalculations, componentDetails, matrix.RowDefinition);
			_column = new MatrixAxisInputValue(GetMatrixParameter(laborCostCalculation, AxisType.Column), constants, variables, availableCalculations, componentDetails, matrix.ColumnDefinition);
            if (matrix.LayerDefinition != null)
			{
				_layer = new MatrixAxisInputValue(GetMatrixParameter(laborCostCalculation, AxisType.Layer), constants, variables, availableCalculations, componentDetails, matrix.LayerDefinition);
			}
		}

		/// <summary>
		/// Takes the calculation's stored parameter for the axis. When none exists, it returns a
		/// new MatrixParameter keyed by the calculation Id and the axis, which is not added to
		/// MatrixParametersCollection here.
		/// </summary>
		private MatrixParameter GetMatrixParameter(LaborCostCalculation laborCostCalculation, AxisType axisType)
		{
			// If several parameters share an axis, the first one in the collection wins.
			var matrixParameter = laborCostCalculation.MatrixParametersCollection.FirstOrDefault(p => p.AxisType == axisType);

			if (matrixParameter == null)
			{
				matrixParameter = new MatrixParameter(laborCostCalculation.Id, axisType);
			}

			return matrixParameter;
		}
	}
}
