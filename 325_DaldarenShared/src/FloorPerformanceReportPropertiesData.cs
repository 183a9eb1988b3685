namespace Daldaren.Shared
{
    /// <summary>
    /// One row of the floor performance report: a floor system of a level, its modelled and selected
    /// framing and decking with their ratings, and the cost changes as the dialog writes them (part 066
    /// fills it, part 186 reads it).
    /// </summary>
    public class FloorPerformanceReportPropertiesData
    {
        public string LevelName { get; set; }
        public string FloorSystems { get; set; }
        public string ModeledMaterials { get; set; }
        public string ModeledMaterialRating { get; set; }
        public string SelectedMaterial { get; set; }
        public string SelectedMaterialRating { get; set; }
        public string CostChange { get; set; }
        public string PercentChange { get; set; }
        public string ModeledMaterialsDecking { get; set; }
        public string ModeledMaterialRatingDecking { get; set; }
        public string SelectedMaterialsDecking { get; set; }
        public string SelectedMaterialRatingDecking { get; set; }
        public string CostChangeDecking { get; set; }
        public string PercentChangeDecking { get; set; }
        public string TotalCostChange { get; set; }
        public string TotalPercentageChange { get; set; }
    }
}
