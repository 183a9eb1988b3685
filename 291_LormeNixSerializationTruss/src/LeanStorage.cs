/*
 * Stores a compact result record: an int? analysis result, whether all joints are plated, the name
 * of a selected truss type, and a modeled truss type.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class LeanStorage
	{
		public LeanStorage() { }
		public LeanStorage(int? analysisResult, bool? allJointsPlated, string selectedTypeTruss, TrussTypeEnum modeledTrussType)
		{
			this.AnalysisResult = analysisResult;
			this.AllJointsPlated = allJointsPlated;
			this.SelectedTypeTruss = selectedTypeTruss;
			this.ModeledTrussType = modeledTrussType;
		}

		public int? AnalysisResult { get; set; }
		public bool? AllJointsPlated { get; set; }
		public string SelectedTypeTruss { get; set; }
		/// <summary>
		/// ModeledTrussType is not declared nullable, unlike the other three properties.
		/// </summary>
		public TrussTypeEnum ModeledTrussType { get; set; }
	}
}
