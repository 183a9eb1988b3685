/*
 * Holds one maximum value with its load combination, span, compliance row and side. The full
 * constructor sets Side to "DEFAULT" when it is omitted, while the parameterless one leaves every
 * property at its default, with Side null.
 */
using LanvaNor.Tables.EngineeringTables.Utils;

namespace LanvaNor.Tables.EngineeringTables.Models
{
	public class LoadCasesHorizontalMaximumValue
	{
		public int CombinationIndex { get; set; }
		public int SpanIndex { get; set; }
		public EngineeringTablesUtils.ComplianceTypeRowIndices ComplianceType { get; set; }
		public double Value { get; set; }
		public string Side { get; set; }

		public LoadCasesHorizontalMaximumValue() { }
		public LoadCasesHorizontalMaximumValue(int combinationIndex, int spanIndex, EngineeringTablesUtils.ComplianceTypeRowIndices complianceType, double value, string side = "DEFAULT")
		{
			CombinationIndex = combinationIndex;
			SpanIndex = spanIndex;
			ComplianceType = complianceType;
			Value = value;
			Side = side;
		}
	}
}
