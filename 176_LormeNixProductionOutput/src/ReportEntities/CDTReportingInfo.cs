/*
 * Gathers report data for a set of panels: bundles with their layers, merged bundle plate totals,
 * and per-panel plates. Panels are grouped by bundle name and walked in bundle-number order. Each
 * named bundle becomes a BundleInfo whose layer plates are merged into Plates, while every group
 * feeds SingleWallPlates. At the end, Plates is sorted by stock length and SingleWallPlates by
 * actual length.
 */
using LormeNix.Production.Output.CDT.Panels;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.ReportEntities
{

	public class CDTReportingInfo
	{

		public CDTReportingInfo()
		{
			this._bundles = new List<BundleInfo>();
			this._plates = new List<PlateInfo>();
			this._singleWallPlates = new List<PlateInfo>();
		}

		public CDTReportingInfo(List<CDTWallPanel> multiwallPanels)
		{
			this._bundles = new List<BundleInfo>();
			this._plates = new List<PlateInfo>();
			this._singleWallPlates = new List<PlateInfo>();

			// Groups are ordered by the digits in their name, so Bundle2 comes before Bundle10. A
			// name without digits, such as Unbundled, sorts as int.MaxValue and lands last.
			var panelGroups = multiwallPanels.GroupBy(p => p.BundleName).OrderBy(m => int.TryParse(new string(m.Key.Where(char.IsDigit).ToArray()), out var bundleNumber) ? bundleNumber : int.MaxValue).ToList();
			foreach (var pg in panelGroups)
			{

				// The Unbundled group gets no BundleInfo and adds nothing to Plates, but its
				// panels still reach SingleWallPlates below.
				if (pg.Key != "Unbundled")
				{
					var b = new BundleInfo(pg.Key, pg.ToList());
					this._bundles.Add(b);
					// Merging runs per bundle and separately for bottom and top plates, so equal
					// plates in different bundles or positions stay separate entries.
					this._plates.AddRange(this.GeneratePlatesInfo(b.Layers.Select(l => l.BottomPlateInfo)));
					this._plates.AddRange(this.GeneratePlatesInfo(b.Layers.Select(l => l.TopPlateInfo)));
				}

				foreach (var panel in pg)
				{
					// A multi-wall panel contributes the plates of each child panel, labelled with
					// the child's name rather than its own.
					if (panel is CDTMultiWallPanel mwPanel)
					{
						foreach (var childPanel in mwPanel.WallPanels)
						{
							// Bottom plates whose first base record is a Centerline member are
							// left out, as are top plates whose first base record is
							// BlockingCenterline.
							this._singleWallPlates.AddRange(childPanel.FramingLayer.BottomPlates.Where(p => p.BaseMemberRecords.First().MemberType != OutputMemberType.Centerline).Select(b => new PlateInfo(childPanel.NameExternal, b)));
							this._singleWallPlates.AddRange(childPanel.FramingLayer.TopPlates.Where(p => p.BaseMemberRecords.First().MemberType != OutputMemberType.BlockingCenterline).Select(b => new PlateInfo(childPanel.NameExternal, b)));
						}
					}
					else
					{
						this._singleWallPlates.AddRange(panel.FramingLayer.BottomPlates.Where(p => p.BaseMemberRecords.First().MemberType != OutputMemberType.Centerline).Select(b => new PlateInfo(panel.NameExternal, b)));
						this._singleWallPlates.AddRange(panel.FramingLayer.TopPlates.Where(p => p.BaseMemberRecords.First().MemberType != OutputMemberType.BlockingCenterline).Select(b => new PlateInfo(panel.NameExternal, b)));
					}
				}
			}

			this._plates = this._plates.OrderBy(p => p.PlateLength).ToList();
			this._singleWallPlates = this._singleWallPlates.OrderBy(p => p.PlateActualLength).ToList();
		}

		private string _jobName;
		private List<BundleInfo> _bundles;
		private List<PlateInfo> _plates;
		private List<PlateInfo> _singleWallPlates;

		public string JobName { get => _jobName; set => _jobName = value; }
		public List<BundleInfo> Bundles { get => _bundles; set => _bundles = value; }
		public List<PlateInfo> Plates { get => _plates; set => _plates = value; }
		public List<PlateInfo> SingleWallPlates { get => _singleWallPlates; set => _singleWallPlates = value; }

		/// <summary>
		/// One entry is emitted per distinct plate, listing the panel ids of all matching plates.
		/// </summary>
		private List<PlateInfo> GeneratePlatesInfo(IEnumerable<PlateInfo> plates)
		{
			List<PlateInfo> platesInfo = new List<PlateInfo>();
			List<PlateInfo> seenPlates = new List<PlateInfo>();
			foreach (var plate in plates)
			{
				if (seenPlates.Any(s => s.IsEqual(plate)))
					continue;
				seenPlates.Add(plate);
				// Take equal plates A and B from panels P1 and P2, plus a longer C from P3. This
				// yields the entries "P1 P2" and "P3", and the new entries carry no actual length.
				var ids = plates.Where(p => p.IsEqual(plate)).Select(p => p.PanelId).ToList();
				platesInfo.Add(new PlateInfo(string.Join(" ", ids), plate.PlateType, plate.PlateLength, plate.PlateThickness, plate.PlateWidth));
			}
			return platesInfo;
		}
	}
}
