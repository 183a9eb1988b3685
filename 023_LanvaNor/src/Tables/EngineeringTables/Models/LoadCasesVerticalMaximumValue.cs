/*
 * Holds one maximum value with its load combination, compliance row and side, without a span
 * index. The full constructor defaults Side to "Axial"; the parameterless one leaves Side null.
 */
using LanvaNor.Tables.EngineeringTables.Utils;

namespace LanvaNor.Tables.EngineeringTables.Models
{
	public class LoadCasesVerticalMaximumValue
	{
		public int CombinationIndex { get; set; }
		public EngineeringTablesUtils.VerticalComplianceTypeRowIndices ComplianceType { get; set; }
		public double Value { get; set; }
		public string Side { get; set; }

		public LoadCasesVerticalMaximumValue() { }
		public LoadCasesVerticalMaximumValue(int combinationIndex, EngineeringTablesUtils.VerticalComplianceTypeRowIndices complianceType, double value, string side = "Axial")
		{
			CombinationIndex = combinationIndex;
			ComplianceType = complianceType;
			Value = value;
			Side = side;
		}
	}
}
