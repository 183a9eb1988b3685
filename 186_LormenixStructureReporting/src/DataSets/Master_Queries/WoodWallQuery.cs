/*
 * Builds one WoodWall master report row per wood wall found under the supplied parts and adds it
 * to a WoodWallMasterTable. DoQuery first resolves the job, its unit converter and the costing
 * type, and loads the job's junction labels from a shared cache. It then runs the Fill methods on
 * each wall in a fixed order. Those methods share the units and allJunctionLabels fields set at
 * the start of DoQuery, and FillCostingInformation reads WallBoardFoot, which
 * FillGeometricInformation writes earlier. The nested classes hold a wall's model ID and portal
 * for row images and turn material inventory pricing into per-member cost figures.
 */
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Entity;
using Daldaren.Entity.AutoDimension;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
	internal class WoodWallQuery : LormeNix.Structure.Reporting.Utils.BaseQuery
	{
		/// <summary>
		/// Holds the wall entity's ID and the portal it came from. FillGeneralInformation stores an
		/// instance in each row's ImageData, so the row carries what it needs to find its model
		/// again.
		/// </summary>
		private class WallDrawingData
		{
			private readonly Guid modelID;

			private readonly IJobPortalEx portal;

			public IJobPortalEx Portal
			{
				get
				{
					return this.portal;
				}
			}

			public Guid ModelID
			{
				get
				{
					return this.modelID;
				}
			}

			public WallDrawingData(IEntity ent, IJobPortalEx portal)
			{
				this.modelID = ent.ID;
				this.portal = portal;
			}
		}

		/// <summary>
		/// Per-member pricing record. The constructors copy stock length, unit cost and costing
		/// method, and the caller then sets the actual and nominal volumes. GetMemberCost combines
		/// these according to the method.
		/// </summary>
		private class CostInformation
		{
			private float stockLength;

			private float cost;

			private CostMethod costingMethod;

			private float actualVolume;

			private float nominalVolume;

			public float StockLength
			{
				get
				{
					return this.stockLength;
				}
			}

			public float Cost
			{
				get
				{
					return this.cost;
				}
			}

			public CostMethod CostingMethod
			{
				get
				{
					return this.costingMethod;
				}
			}

			public float ActualVolume
			{
				get
				{
					return this.actualVolume;
				}
				set
				{
					this.actualVolume = value;
				}
			}

			public float NominalVolume
			{
				get
				{
					return this.nominalVolume;
				}
				set
				{
					this.nominalVolume = value;
				}
			}

			/// <summary>
			/// Takes stock length, item cost and method straight from the inventory entry. It is
			/// used when the entry is not flagged OverLengthDefault.
			/// </summary>
			public CostInformation(InventoryCost matCost)
			{
				this.stockLength = matCost.StockLength;
				this.cost = matCost.ItemCost;
				this.costingMethod = matCost.Method;
			}

			/// <summary>
			/// Lets the caller supply the stock length. Callers pass the member's own length when
			/// no inventory cost exists (cost 0, StockLength method) or when OverLengthDefault is
			/// set.
			/// </summary>
			public CostInformation(float stockLength, float cost, CostMethod costMethod)
			{
				this.stockLength = stockLength;
				this.cost = cost;
				this.costingMethod = costMethod;
			}

			/// <summary>
			/// Returns 0 for any costing method not listed in the switch.
			/// </summary>
			public float GetMemberCost()
			{
				float result = 0f;
				switch (this.CostingMethod)
				{
				// The *1000 and /1000 cancel, so the result is ActualVolume × Cost ÷
				// TolInchToInternal². For example, with Cost 4, ActualVolume 10 and
				// TolInchToInternal equal to 2, this gives 10 × 4 ÷ 4 = 10.
				case CostMethod.BdFt:
				{
					float num3 = this.Cost * 1000f / (float)Math.Pow((double)Units.TolInchToInternal, 2.0);
					result = this.ActualVolume * (num3 / 1000f);
					break;
				}
				// Linear pricing: stock length converted by TolInchToInternal, times the unit
				// cost. Volume is ignored here.
				case CostMethod.LF:
				case CostMethod.LinBdFt:
					result = this.StockLength * (this.Cost / Units.TolInchToInternal);
					break;
				// A flat price per piece, whatever the length or volume.
				case CostMethod.StockLength:
				case CostMethod.StockUnit:
					result = this.Cost;
					break;
				// Same formula as BdFt but applied to the nominal volume, which callers set from
				// the board-footage helpers.
				case CostMethod.NominalBdFt:
				{
					float num4 = this.Cost * 1000f / (float)Math.Pow((double)Units.TolInchToInternal, 2.0);
					result = this.nominalVolume * (num4 / 1000f);
					break;
				}
				}
				return result;
			}
		}

		/// <summary>
		/// Key the reporting engine uses to identify this master query.
		/// </summary>
		public override string ReportingEngineKey
		{
			get
			{
				return "WoodWall_Master";
			}
		}

		/// <summary>
		/// Only the OFS data context type is offered.
		/// </summary>
		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get
			{
				return new DataContextType[]
				{
					DataContextType.ESDataContext_OFS
				};
			}
		}

		/// <summary>
		/// Every junction label in the job, set by DoQuery from the shared cache.
		/// GetJunctionLabelsOnWall reads it, so it must be assigned before any wall is filled.
		/// </summary>
		private List<IJunctionLabel> allJunctionLabels;

		/// <summary>
		/// The job's unit converter, assigned in DoQuery before any Fill method converts distances.
		/// </summary>
		private Units units;

		public override IReportingTable CreateTable()
		{
			return new WoodWallMasterTable();
		}

		/// <summary>
		/// Produces one row per IWoodWall entity found under allParts. Each wall is paired with its
		/// own portal, which is passed on for the dimension and image data.
		/// </summary>
		protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
		{
			LormeNix.Structure.Reporting.DataSets.DataSet.WoodWallMasterTable woodWallMasterTable = dataTable as LormeNix.Structure.Reporting.DataSets.DataSet.WoodWallMasterTable;
			IJob job;
			string empty;
			IJobPortalEx jobPortal;
			JobUtils.GetJobInfo(out jobPortal, out job, out empty);
			// This must be set before the loop, because every Fill method converts values through
			// this.units.
			this.units = job.UnitConvert;
			Daldaren.Materials.CostingType? costingType = GeneralUtils.GetCostingType(base.Parameters);
			List<Tuple<IEntity, IJobPortalEx>> entitiesFromParent = JobUtils.GetEntitiesFromParent(allParts, new Type[]
			{
				typeof(IWoodWall)
			});
			// The cache key combines the job ID and this query's runtime type. The label scan
			// therefore runs once per job for this query type, and later queries on the same job
			// reuse the stored list from the static OfsQuery.CachedObjects.
			string key = string.Format("{0} {1}", job.ID, base.GetType());
			object value;
			if (!OfsQuery.CachedObjects.TryGetValue(key, out value))
			{
				value = this.GetAllJunctionLabels(job);
				OfsQuery.CachedObjects.Add(key, value);
			}
			// The cast relies on the cached entry under this key having been stored as a
			// List<IJunctionLabel> by the branch above.
			this.allJunctionLabels = (List<IJunctionLabel>)value;
			foreach (Tuple<IEntity, IJobPortalEx> item in entitiesFromParent)
			{
				IWoodWall wall = (IWoodWall)item.Item1;
				WoodWallMasterRow woodWallMasterRow = new WoodWallMasterRow();
				this.FillGeometricInformation(woodWallMasterRow, wall, job, item.Item2, costingType);
				this.FillGeneralInformation(woodWallMasterRow, wall, item.Item2);
				this.FillHoldbackPlateInformation(woodWallMasterRow, wall);
				this.FillStudInformation(woodWallMasterRow, wall);
				this.FillJunctionInformation(woodWallMasterRow, wall);
				this.FillCostingInformation(woodWallMasterRow, wall);
				woodWallMasterTable.Add(woodWallMasterRow);
			}
		}

		/// <summary>
		/// Returns true as soon as any pair of rough openings, gathered from every nested entity
		/// that contains openings, overlaps once the first opening's extents are stretched. Walls
		/// with fewer than two openings return false. Each pair (i, j) with j &gt; i is tested
		/// once.
		/// </summary>
		private bool WallContainsStackedOpenings(IWoodWall panel)
		{
			bool result = false;
			IList<IRoughOpening> list = panel.Entities.Filter<IContainRoughOpenings>(true).SelectMany((IContainRoughOpenings cro) => cro.ContainedRoughOpenings).ToList<IRoughOpening>();
			for (int i = 0; i < list.Count; i++)
			{
				IRoughOpening roughOpening = list[i];
				for (int j = list.Count - 1; j > i; j--)
				{
					IRoughOpening roughOpening2 = list[j];
					Polygon4 polygon = roughOpening.CalcAbsoluteOpeningHoleExtents(panel as Daldaren.Entity.CommonWall);
					Polygon4 poly = roughOpening2.CalcAbsoluteOpeningHoleExtents(panel as Daldaren.Entity.CommonWall);
					// The extents are recalculated for each j, so this stretch by the wall's
					// height (TopHeight − BottomHeight) on the Right side never builds up across
					// iterations.
					polygon.ExtendSide((float)(panel.TopHeight - panel.BottomHeight), Polygon4.SideType.Right);
					if (polygon.Intersects(poly, Daldaren.Shared.Units.ToleranceDistance))
					{
						result = true;
						break;
					}
				}
				if (result)
				{
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Scans wall members for a full-length stud type. It returns the first such member's
		/// length that is greater than 0.
		/// </summary>
		private float GetStudHeight(IWoodWall wall)
		{
			float result = 0f;
			foreach (IWoodWallMember current in wall.Entities.Filter<IWoodWallMember>(true))
			{
				if (WallUtils.IsFullLengthStudType(current.Type))
				{
					// A non-positive length is still assigned, so if no full-length member has a
					// positive length the method returns the last one seen. It returns 0 only when
					// there are none at all.
					result = current.MaterialListEntry.length;
					if (result > 0f)
					{
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Collects the distinct material names of bottom plates that are not loose members.
		/// Duplicates collapse, so materials "A", "A", "B" produce two entries.
		/// </summary>
		private string GetBottomPlateMaterial(IWoodWall wall)
		{
			HashSet<string> hashSet = new HashSet<string>();
			foreach (IWoodWallMember current in wall.Entities.Filter<IWoodWallMember>(true))
			{
				if (current.Type == Daldaren.Member.MemberType.BottomPlate && !current.IsLooseMember)
				{
					string material = current.MaterialListEntry.material;
					hashSet.Add(material);
				}
			}
			// Joins the names with '/' in the set's enumeration order, for example "A/B". It
			// returns an empty string when no bottom plate qualifies.
			StringBuilder stringBuilder = new StringBuilder();
			foreach (string current2 in hashSet)
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append('/');
				}
				stringBuilder.Append(current2);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Fills size and weight, then builds loose-material totals from nailed plate-row members
		/// and strip braces, sheathing totals, wall board-footage figures and the panel diagonal.
		/// WallBoardFoot, set here, is later used by FillCostingInformation.
		/// </summary>
		private void FillGeometricInformation(WoodWallMasterRow row, IWoodWall wall, IJob job, IJobPortalEx jobPortal, Daldaren.Materials.CostingType? costType)
		{
			row.Thickness = ConvertUtils.ConvertDistanceToReportInternal(this.units, wall.Thickness);
			row.Length = ConvertUtils.ConvertDistanceToReportInternal(this.units, wall.WallLength);
			row.Weight = wall.WallWeight;
			row.Height = ConvertUtils.ConvertDistanceToReportInternal(this.units, wall.VerticalLength);
			// Only strip brace members and outer plate rows come back. Anything that is not an
			// OuterPlateRow is treated as a strip brace below.
			EntityCollection allEntitiesInCutlistOfType = wall.GetAllEntitiesInCutlistOfType(true, new Type[]
			{
				typeof(IStripBraceMember),
				typeof(OuterPlateRow)
			});
			float num = 0f;
			float num2 = 0f;
			float num3 = 0f;
			float num4 = 0f;
			bool flag = GeneralUtils.IncludeWasteFactorParam(base.Parameters);
			// The four accumulators are summed actual length (num2), actual volume (num), stock
			// length (num3) and nominal board footage (num4).
			foreach (IEntity current in allEntitiesInCutlistOfType)
			{
				if (current is OuterPlateRow)
				{
					OuterPlateRow outerPlateRow = current as OuterPlateRow;
					foreach (IWoodWallMember current2 in outerPlateRow.Entities)
					{
						if (!current2.IsLooseMember)
						{
							IWoodWall woodWall = outerPlateRow.ParentWall as IWoodWall;
							float num5 = current2.LongestLength();
							float widthReport = 0f;
							float depthReport = 0f;
							float boardFootage = 0f;
							InventoryCost inventoryCost;
							// Among non-loose plate-row members, only nailed VeryBottomPlate and
							// nailed DoubleTopPlate members are counted. Every other member is
							// skipped by the continue in the else branch.
							if (current2.Type == Daldaren.Member.MemberType.VeryBottomPlate && current2.MaterialListEntry.attachment == Attachment.Nail)
							{
								boardFootage = WallUtils.GetMemberBoardFootage(woodWall.Materials.VeryBottomPlateMaterialPicker, num5, out inventoryCost, job, costType);
								widthReport = woodWall.Materials.BottomPlateMaterialPicker.SelectedInstanceMaterial.ActualWidth;
								depthReport = woodWall.Materials.BottomPlateMaterialPicker.SelectedInstanceMaterial.ActualDepth;
							}
							else
							{
								if (current2.Type != Daldaren.Member.MemberType.DoubleTopPlate || current2.MaterialListEntry.attachment != Attachment.Nail)
								{
									continue;
								}
								boardFootage = WallUtils.GetMemberBoardFootage(woodWall.Materials.VeryTopPlateMaterialPicker, num5, out inventoryCost, job, costType);
								widthReport = woodWall.Materials.TopPlateMaterialPicker.SelectedInstanceMaterial.ActualWidth;
								depthReport = woodWall.Materials.TopPlateMaterialPicker.SelectedInstanceMaterial.ActualDepth;
							}
							LormeNix.Structure.Reporting.DataSets.Master_Queries.WoodWallQuery.CostInformation costInformation;
							// Three cases: with no inventory cost, the stock length is the
							// member's length at zero price. With OverLengthDefault, the member's
							// length is used with the inventory price and method. Otherwise the
							// inventory's own stock length is used.
							if (inventoryCost == null)
							{
								costInformation = new LormeNix.Structure.Reporting.DataSets.Master_Queries.WoodWallQuery.CostInformation(num5, 0f, CostMethod.StockLength);
							}
							else if (inventoryCost.OverLengthDefault)
							{
								costInformation = new LormeNix.Structure.Reporting.DataSets.Master_Queries.WoodWallQuery.CostInformation(num5, inventoryCost.ItemCost, inventoryCost.Method);
							}
							else
							{
								costInformation = new LormeNix.Structure.Reporting.DataSets.Master_Queries.WoodWallQuery.CostInformation(inventoryCost);
							}
							// For a width of 2, a depth of 4 and a length of 100, the volume is
							// 800 ÷ TolInchToInternal.
							costInformation.ActualVolume = widthReport * depthReport * num5 / Units.TolInchToInternal;
							costInformation.NominalVolume = boardFootage;
							num2 += num5;
							num += costInformation.ActualVolume;
							num3 += costInformation.StockLength;
							num4 += costInformation.NominalVolume;
						}
					}
					continue;
				}
				// Strip braces are counted only when nailed. They use the same cost-record rules
				// and accumulators as the plate members above.
				IStripBraceMember stripBraceMember = current as IStripBraceMember;
				if (stripBraceMember.Properties.Attachment == Attachment.Nail)
				{
					float stripLength = stripBraceMember.GetStripLength();
					float actualWidth = stripBraceMember.Properties.StripMaterial.ActualWidth;
					float actualDepth = stripBraceMember.Properties.StripMaterial.ActualDepth;
					float memberBoardFootage = WallUtils.GetMemberBoardFootage(stripBraceMember.Properties.StripMaterialSelector, stripLength);
					InventoryCost inventoryCost = WallUtils.GetInventoryCost(stripBraceMember.Properties.StripMaterialSelector, job, costType);
					LormeNix.Structure.Reporting.DataSets.Master_Queries.WoodWallQuery.CostInformation costInformation2;
					if (inventoryCost == null)
					{
						costInformation2 = new LormeNix.Structure.Reporting.DataSets.Master_Queries.WoodWallQuery.CostInformation(stripLength, 0f, CostMethod.StockLength);
					}
					else if (inventoryCost.OverLengthDefault)
					{
						costInformation2 = new LormeNix.Structure.Reporting.DataSets.Master_Queries.WoodWallQuery.CostInformation(stripLength, inventoryCost.ItemCost, inventoryCost.Method);
					}
					else
					{
						costInformation2 = new LormeNix.Structure.Reporting.DataSets.Master_Queries.WoodWallQuery.CostInformation(inventoryCost);
					}
					costInformation2.ActualVolume = actualWidth * actualDepth * stripLength / Units.TolInchToInternal;
					costInformation2.NominalVolume = memberBoardFootage;
					num2 += stripLength;
					num += costInformation2.ActualVolume;
					num3 += costInformation2.StockLength;
					num4 += costInformation2.NominalVolume;
				}
			}
			row.LooseActualLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(this.units, num2);
			row.LooseActualBoardfootage = ConvertUtils.ConvertDistanceToReportInternal(this.units, num);
			row.LooseBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(this.units, num4);
			row.LooseLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(this.units, num3);
			float num6 = 0f;
			float num7 = 0f;
			LengthRoundingSettings roundingSettings = WallUtils.GetRoundingSettings(job);
			// Sheathing totals stay 0 unless the primary or secondary sheet zone attachment is
			// Nail.
			if (wall.Properties.SheathingProps.SheetZoneProps.AttachmentPrimary == Daldaren.Shared.DisplayProperties.Attachment.Nail || wall.Properties.SheathingProps.SheetZoneProps.AttachmentSecondary == Daldaren.Shared.DisplayProperties.Attachment.Nail)
			{
				using (IEnumerator<ISheetMember> enumerator3 = wall.Entities.Filter(true, new Type[]
				{
					typeof(ISheetMember)
				}).Cast<ISheetMember>().GetEnumerator())
				{
					while (enumerator3.MoveNext())
					{
						ISheetMember current3 = enumerator3.Current;
						// Area of the sheet polygon's bounding box, scaled by the material-list
						// quantity. For example, a 48 × 96 extent with quantity 2 gives 9216.
						float num8 = (current3.SheetPolygon.Right() - current3.SheetPolygon.Left()) * (current3.SheetPolygon.Top() - current3.SheetPolygon.Bottom());
						num8 *= (float)current3.MaterialListEntry.quantity;
						// With the waste-factor parameter on, the running total grows by the
						// result of AddSheathingWaste for the full sheet. Otherwise it grows by
						// the plain area. The volume on the next line always uses the plain area.
						num6 += (flag ? WallUtils.AddSheathingWaste(num6, WallUtils.AreaOfFullSheet(current3), roundingSettings) : num8);
						num7 += num8 * current3.Thickness;
					}
				}
			}
			row.LooseSheathingSqFootage = ConvertUtils.ConvertDistanceToReportInternal(this.units, num6);
			row.LooseSheathingBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(this.units, num7);
			row.WallSqLength = ConvertUtils.ConvertDistanceToReportInternal(this.units, wall.SquareLength);
			row.WallBoardFoot = WallUtils.GetWallBoardFootage(wall);
			row.WallBoardFootActualLength = WallUtils.GetWallBoardFootage_ActualLength(wall);
			row.WallBoardFootSheathing = WallUtils.GetWallBoardFootage_Sheathing(wall);
			// The first Diagonal-purpose segment of the wall's auto-dimension profile supplies
			// PanelDiagonal. If there is none, the row's value is left untouched.
			IDimensionManager dimManager = (IDimensionManager)jobPortal.AllManagers.FindManager(typeof(IDimensionManager));
			IAutoDimensionContainer autoDimensionContainer = (object)dimManager.GetCompleteAutoDimensionForEntity((IEntity)wall) as IAutoDimensionContainer;
			foreach (AutoDimensionSegment current4 in autoDimensionContainer.AutoDimProfile)
			{
				if (current4.Purpose == DimensionPurpose.Diagonal)
				{
					row.PanelDiagonal = ConvertUtils.ConvertDistanceToReportInternal(this.units, current4.DimensionSegment.Length());
					break;
				}
			}
		}

		/// <summary>
		/// Board-footage pricing multiplies WallBoardFoot, set earlier by FillGeometricInformation,
		/// by the labor rate. Any other pricing method multiplies WallLength by the rate. For
		/// example, 120 board feet at a rate of 1.5 gives 180.
		/// </summary>
		private void FillCostingInformation(WoodWallMasterRow row, IWoodWall wall)
		{
			if (wall.Properties.PricingMethod == Daldaren.Shared.DisplayProperties.PricingMethod.BoardFootage)
			{
				row.WallTotalCost = row.WallBoardFoot * wall.Properties.Labor;
			}
			else
			{
				row.WallTotalCost = wall.WallLength * wall.Properties.Labor;
			}
			row.WallPricingMethod = ((wall.Properties.PricingMethod == Daldaren.Shared.DisplayProperties.PricingMethod.BoardFootage) ? " per B.F." : " per L.F.");
			row.Labor = wall.Properties.Labor;
		}

		/// <summary>
		/// Copies identity, flags and descriptive properties from the wall. The Contains flags come
		/// from counts of cutlist entities of a single type.
		/// </summary>
		private void FillGeneralInformation(WoodWallMasterRow row, IWoodWall wall, IJobPortalEx jobPortal)
		{
			row.WallName = wall.EntityName;
			// Guid.Empty marks a wall that is not inside a reference unit.
			row.MFRefUnitID = (wall.ContainedInReferenceUnit ? wall.ContainingReferenceUnit.ID : Guid.Empty);
			row.ID = wall.ID;
			row.LevelID = wall.ContainingLevel.ID;
			row.ParentID = (wall.Parent as IEntity).ID;
			LormeNix.Structure.Reporting.DataSets.Master_Queries.WoodWallQuery.WallDrawingData imageData = new LormeNix.Structure.Reporting.DataSets.Master_Queries.WoodWallQuery.WallDrawingData(wall, jobPortal);
			row.ImageData = imageData;
			row.MeasureCrippleFrom = wall.AutoDimensionProps.DimensionFirstCrippleFrom;
			string text;
			float value;
			WallUtils.GetSheathingHoldInformation(wall, false, out text, out value);
			row.SheathingEndModifier = text;
			row.SheathingEndDistance = ConvertUtils.ConvertDistanceToReportInternal(this.units, Math.Abs(value));
			row.IsFieldFramed = wall.IsFieldFramed;
			row.WallIsLoadBearing = wall.IsLoadBearing;
			// True for any sloped or stepped rake segment, with each checked for both the true and
			// false arguments. WallIsStepped below checks stepped segments only.
			row.IsWallRaked = (wall.ContainsSlopedRakeSeg(true) || wall.ContainsSlopedRakeSeg(false) || wall.ContainsSteppedRakeSeg(true) || wall.ContainsSteppedRakeSeg(false));
			row.WallContainsBlocking = (wall.GetAllEntitiesInCutlistOfType(true, new Type[]
			{
				typeof(IBlockingRow)
			}).Count > 0);
			row.WallContainsStripBracing = (wall.GetAllEntitiesInCutlistOfType(true, new Type[]
			{
				typeof(IStripBraceMember)
			}).Count > 0);
			row.WallContainsSheathing = (wall.GetAllEntitiesInCutlistOfType(true, new Type[]
			{
				typeof(ISheetMember)
			}).Count > 0);
			row.WallContainsStackedOpenings = this.WallContainsStackedOpenings(wall);
			row.WallIsStepped = (wall.ContainsSteppedRakeSeg(true) || wall.ContainsSteppedRakeSeg(false));
			row.WallPrimarySheathingMaterial = wall.Properties.SheathingProps.SheetZoneProps.PrimaryMaterialPicker.SelectedMaterialName;
			row.WallSecondarySheathingMaterial = wall.Properties.SheathingProps.SheetZoneProps.SecondaryMaterialPicker.SelectedMaterialName;
			row.WallProductionNotes = wall.Properties.ProductionNotes;
			row.PanelType = wall.Properties.Name;
			row.BlockingStaggerDistance = ConvertUtils.ConvertDistanceToReportInternal(this.units, wall.Properties.BlockingProps.RowProps.StaggerDistance);
			row.WallDesigner = ((IMemberProblemWall)(wall as IExposesMemberProblem).MemberProblem).WallDesigner.FullName;
			row.WallInputBy = ((IMemberProblemWall)(wall as IExposesMemberProblem).MemberProblem).WallInputBy.FullName;
			row.WallContainsComponents = wall.Entities.Filter(true, new Type[]
			{
				typeof(BeamPocket),
				typeof(IJunction),
				typeof(OuterStudAssembly),
				typeof(ManuallyAddedPieces),
				typeof(PitchBreak),
				typeof(CriticalStuds),
				typeof(Subassembly),
				typeof(OpeningAssembly),
				typeof(CustomComponent)
			}).Any<IEntity>();
			row.BotPlatePackerCount = wall.GetAllEntitiesInCutlistOfType(true, new Type[]
			{
				typeof(IBottomPlatePackerMember)
			}).Count;
		}

		/// <summary>
		/// The boolean that GetSheathingHoldbacks returns becomes WallHasSheathing. The four edge
		/// holdbacks are stored as returned, without unit conversion, while the trench depths are
		/// converted.
		/// </summary>
		private void FillHoldbackPlateInformation(WoodWallMasterRow row, IWoodWall wall)
		{
			float value;
			float value2;
			float value3;
			float value4;
			bool sheathingHoldbacks = WallUtils.GetSheathingHoldbacks(wall, out value, out value2, out value3, out value4);
			row.WallHasSheathing = sheathingHoldbacks;
			row.WallLeftEdgeHoldback = value;
			row.WallRightEdgeHoldback = value2;
			row.WallTopEdgeHoldback = value3;
			row.WallBotEdgeHoldback = value4;
			row.WallBottomPlateMaterial = this.GetBottomPlateMaterial(wall);
			row.TopPlateTrenchDepth = ConvertUtils.ConvertDistanceToReportInternal(this.units, wall.Properties.PlateTrenchingProps.TopPlateTrenchDepth);
			row.BotPlateTrenchDepth = ConvertUtils.ConvertDistanceToReportInternal(this.units, wall.Properties.PlateTrenchingProps.BotPlateTrenchDepth);
		}

		/// <summary>
		/// StudCount is the number of internal entities in the common studs component.
		/// </summary>
		private void FillStudInformation(WoodWallMasterRow row, IWoodWall wall)
		{
			row.FirstStudLocation = ConvertUtils.ConvertDistanceToReportInternal(this.units, wall.CommonStudsComponent.FirstStudLocation);
			row.StudCount = wall.CommonStudsComponent.InternalEntities.Count;
			row.StudSpacing = ConvertUtils.ConvertDistanceToReportInternal(this.units, wall.CommonStudsComponent.StudSpacing);
			row.WallStudHeight = ConvertUtils.ConvertDistanceToReportInternal(this.units, this.GetStudHeight(wall));
		}

		/// <summary>
		/// The label closest to the wall's center-segment start point becomes the left junction,
		/// and the farthest becomes the right. For example, with distances of 5, 40 and 120, the
		/// labels at 5 and 120 are chosen.
		/// </summary>
		private void FillJunctionInformation(WoodWallMasterRow row, IWoodWall wall)
		{
			string item = string.Empty;
			string item2 = string.Empty;
			// These start at float's largest negative and positive values, so the first label
			// always sets both. A single label fills both sides, and no labels leave both empty.
			// Ties keep the first label, because the comparisons are strict.
			float num = -3.40282347E+38f;
			float num2 = 3.40282347E+38f;
			IList<IJunctionLabel> junctionLabelsOnWall = this.GetJunctionLabelsOnWall(wall);
			Daldaren.Geometry.FPoint startPoint = wall.CenterSegment.StartPoint;
			foreach (IJunctionLabel current in junctionLabelsOnWall)
			{
				float num3 = startPoint.Distance((Daldaren.Geometry.FPoint)current.DefiningPoint);
				if (num3 < num2)
				{
					num2 = num3;
					item = current.Label.Text;
				}
				if (num3 > num)
				{
					num = num3;
					item2 = current.Label.Text;
				}
			}
			// When the wall starts at its right end, left and right are swapped so the results
			// follow the wall's orientation.
			if (wall.StartsAtRightEnd)
			{
				string text = item2;
				item2 = item;
				item = text;
			}
			row.PrimaryLeftJunction = item;
			row.PrimaryRightJunction = item2;
		}

		/// <summary>
		/// Filters the cached allJunctionLabels to those whose Walls include this wall, keeping
		/// first-seen order and skipping repeats.
		/// </summary>
		private List<IJunctionLabel> GetJunctionLabelsOnWall(IWall wall)
		{
			List<IJunctionLabel> list = new List<IJunctionLabel>();
			foreach (IJunctionLabel current in this.allJunctionLabels)
			{
				if (current.Walls.Contains(wall) && !list.Contains(current))
				{
					list.Add(current);
				}
			}
			return list;
		}

		/// <summary>
		/// Gathers every junction label in the job's entities, dropping repeats and keeping
		/// first-seen order. DoQuery caches the result per job.
		/// </summary>
		private List<IJunctionLabel> GetAllJunctionLabels(IJob job)
		{
			List<IJunctionLabel> list = new List<IJunctionLabel>();
			EntityCollection entities = job.Entities;
			using (IEnumerator<IJunctionLabel> enumerator = entities.Filter<IJunctionLabel>(true).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IJunctionLabel current = enumerator.Current;
					if (!list.Contains(current))
					{
						list.Add(current);
					}
				}
			}
			return list;
		}
	}
}
