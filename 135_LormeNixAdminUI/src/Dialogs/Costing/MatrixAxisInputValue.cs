using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
	/// <summary>
	/// The input chosen for one axis of a matrix: a constant, a variable, another calculation or a
	/// component detail, picked from the lists the dialog offers. The kind is written to the axis
	/// parameter as it is chosen; the chosen id is taken over by the dialog when it closes.
	/// </summary>
	public class MatrixAxisInputValue
	{
		private readonly MatrixParameter _matrixParameter;
		private Guid _axisValueId;

		public MatrixAxisInputValue(MatrixParameter matrixParameter, IEnumerable<Constant> constants, IEnumerable<Constant> variables, IList<LaborCostCalculation> availableCalculations, IList<ComponentDetailMapping> componentDetails, AxisDefinition axisDefinition)
		{
			_matrixParameter = matrixParameter;
			_axisValueId = matrixParameter.AxisValueId;
			Constants = constants;
			Variables = variables;
			Calculations = availableCalculations;
			ComponentDetails = componentDetails;
			AxisDefinition = axisDefinition;
		}

		public MatrixParameter MatrixParameter => _matrixParameter;

		public AxisDefinition AxisDefinition { get; }

		public IEnumerable<Constant> Constants { get; }

		public IEnumerable<Constant> Variables { get; }

		public IList<LaborCostCalculation> Calculations { get; }

		public IList<ComponentDetailMapping> ComponentDetails { get; }

		/// <summary>
		/// The kind of input; a new kind clears the chosen value.
		/// </summary>
		public AxisValueType AxisValueType
		{
			get { return _matrixParameter.AxisValueType; }
			set
			{
				if (_matrixParameter.AxisValueType != value)
				{
					_matrixParameter.AxisValueType = value;
					_axisValueId = Guid.Empty;
				}
			}
		}

		public Guid AxisValueId
		{
			get { return _axisValueId; }
			set { _axisValueId = value; }
		}
	}
}
