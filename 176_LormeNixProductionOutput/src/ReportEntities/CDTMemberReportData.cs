/*
 * Summarises the material and required stock length of a run of pieces, built from either member
 * records or plates. Material name, id and nominal sizes come from the first item. The length is
 * the X span over all items, which CDTHelper turns into a stock length for that material in the
 * given scheme. An empty list leaves every field at its default, with name and id null.
 */
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.ReportEntities
{
	public class CDTMemberReportData
	{

		/// <summary>
		/// The name starts as an empty string here, while MaterialId stays null.
		/// </summary>
		public CDTMemberReportData()
		{
			this._nominalThickness = 0;
			this._nominalWidth = 0;
			this._stockLength = 0;
			this._materialName = string.Empty;
		}

		/// <summary>
		/// Every record must implement IHasPieceMaterial, or the casts below throw
		/// InvalidCastException.
		/// </summary>
		public CDTMemberReportData(List<IOutputMemberRecord> memberRecords, CDTScheme scheme)
		{
			var rec = memberRecords.FirstOrDefault();
			if (rec != null)
			{
				this._materialName = ((IHasPieceMaterial) rec).MaterialName;
				this._materialId = ((IHasPieceMaterial) rec).MaterialId.ToString();
				this._nominalThickness = ((IHasPieceMaterial) rec).NominalThickness;
				this._nominalWidth = ((IHasPieceMaterial) rec).NominalWidth;
				var length = CDTHelper.GetMaxX(memberRecords, true, true) - CDTHelper.GetMinX(memberRecords, true, true);
				this._stockLength = CDTHelper.GetAvailableStockLength(length, this._materialId, scheme);
			}
		}

		public CDTMemberReportData(List<CDTPlate> plates, CDTScheme scheme)
		{
			var plate = plates.FirstOrDefault();
			if (plate != null)
			{
				this._materialName = plate.ReportData.MaterialName;
				this._materialId = plate.ReportData.MaterialId.ToString();
				this._nominalThickness = plate.ReportData.NominalThickness;
				this._nominalWidth = plate.ReportData.NominalWidth;
				// For two plates spanning X 0 to 2400 and 100 to 3600, the length is 3600 minus 0,
				// which is 3600.
				var length = (plates.Max(p => p.MaxX)) - (plates.Min(p => p.MinX));
				this._stockLength = CDTHelper.GetAvailableStockLength(length, this._materialId, scheme);
			}
		}

		private string _materialName;
		private string _materialId;
		private double _nominalThickness;
		private double _nominalWidth;
		private double _stockLength;

		public string MaterialName
		{
			get => this._materialName;
		}

		public string MaterialId
		{
			get => this._materialId;
		}

		public double NominalThickness
		{
			get => this._nominalThickness;
		}

		public double NominalWidth
		{
			get => this._nominalWidth;
		}

		public double StockLength
		{
			get => this._stockLength;
		}
	}
}
