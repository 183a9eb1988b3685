/*
 * Holds the size and material of one plate for reports, tagged with a panel id, and decides when
 * two plates count as the same for grouping.
 */
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.ReportEntities
{

	public class PlateInfo
	{

		/// <summary>
		/// Leaves the type and id null and every size zero.
		/// </summary>
		public PlateInfo()
		{

		}

		public PlateInfo(string panelId, string plateType, double plateLength, double plateThickness, double plateWidth)
		{
			this._panelId = panelId;
			this._plateType = plateType;
			this._plateLength = plateLength;
			this._plateThickness = plateThickness;
			this._plateWidth = plateWidth;
		}

		/// <summary>
		/// PlateLength takes the stock length from the plate's report data, while PlateActualLength
		/// keeps the plate's own length. Only this constructor sets the actual length.
		/// </summary>
		public PlateInfo(string panelId, CDTPlate plate)
		{
			this._plateType = plate.ReportData.MaterialName;
			this._plateThickness = plate.ReportData.NominalThickness;
			this._plateWidth = plate.ReportData.NominalWidth;
			this._plateLength = plate.ReportData.StockLength;
			this._plateActualLength = plate.Length;
			this._panelId = panelId;
		}

		private string _plateType;
		private double _plateThickness;
		private double _plateWidth;
		private double _plateLength;
		private double _plateActualLength;
		private string _panelId;

		public string PlateType { get => _plateType; set => _plateType = value; }

		public double PlateThickness { get => _plateThickness; set => _plateThickness = value; }

		public double PlateWidth { get => _plateWidth; set => _plateWidth = value; }

		public double PlateLength { get => _plateLength; set => _plateLength = value; }

		public double PlateActualLength { get => _plateActualLength; set => _plateActualLength = value; }

		public string PanelId { get => _panelId; set => _panelId = value; }

		/// <summary>
		/// Compares the type exactly, and length, thickness and width within Tolerance.Distance.
		/// PanelId and PlateActualLength are ignored, so plates of the same stock size from
		/// different panels match.
		/// </summary>
		public bool IsEqual(PlateInfo plateInfo)
		{
			return this.PlateType == plateInfo.PlateType &&
			NumericComparisonHelper.IsEqual(this.PlateLength, plateInfo.PlateLength, (double) Tolerance.Distance) &&
			NumericComparisonHelper.IsEqual(this.PlateThickness, plateInfo.PlateThickness, (double) Tolerance.Distance) &&
			NumericComparisonHelper.IsEqual(this.PlateWidth, plateInfo.PlateWidth, (double) Tolerance.Distance);
		}
	}
}
