/*
 * Builds the elevation report for wood walls: one wall-level row per wall, followed by rows for
 * framing members, sheets, strip braces, stud ties, shear panels, portals, holdowns, ledgers, gang
 * boxes, manual nailing regions and attached walls. DoQuery collects the walls and fills a wall
 * row through PopulateWallInfo. Each Add...Rows method then gets its rows from CreateRow, which
 * copies that wall row, so every part row starts out with the wall's fields. Distances are
 * converted from model units to report units through one shared Units instance, and polygons
 * become point arrays for the elevation and bottom-plate views. The fields labelList,
 * haveOneRebateYet and includeLaborWorkTypesParam carry state between these calls, across each
 * wall and across the whole query.
 */
using System.Collections.ObjectModel;
using Daldaren.Geometry;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.General.Utils;
using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Utilities;
using LormeNix.Structure.Reporting.DataSets;
using Daldaren.Entity;
using Daldaren.Entity.SheetZones;
using Daldaren.Shared;
using Daldaren.Materials;
using System.Linq;
using Daldaren.Member;
using Daldaren.Interfaces;
using Daldaren.Woodwall.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace LormeNix.Structure.Reporting.Panel.Elevation
{
	public class ElevationQuery : BasePanelQuery
	{
		/// <summary>
		/// Shared conversion context for every distance and mass written to a row. It is also
		/// passed to GetBundleInfo and to label geometry lookups.
		/// </summary>
		Units units = UnitsFactory.DefaultInstance;
		/// <summary>
		/// Labels that have already received label geometry for the current wall. DoQuery clears it
		/// per wall, so within a wall only the first row carrying a given label gets
		/// LabelLineSegment and LabelLocation from the consolidated material list.
		/// </summary>
		System.Collections.ObjectModel.Collection<string> labelList = new System.Collections.ObjectModel.Collection<string>();
		/// <summary>
		/// True once some wall in the current query has written a positive RebateDistance. DoQuery
		/// resets it per query, not per wall, so at most one wall row per run carries the rebate.
		/// </summary>
		bool haveOneRebateYet = false;
		/// <summary>
		/// Set from the parameters at the start of DoQuery. CreateRow reads it to decide whether
		/// labor columns are copied into each new row.
		/// </summary>
		bool includeLaborWorkTypesParam = false;

        public override string ReportingEngineKey
        {
            get { return "Elevation"; }
        }

        /// <summary>
        /// The wall GUID, panel ID and bundle ID are excluded from comparison. Every other field
        /// name returns true, whatever the value of newJob.
        /// </summary>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            var row = new ElevationRow();

            if (fieldName == "WallGUID" || fieldName == "PanelUniqueID" || fieldName == "BundleUniqueID")
                return false;

            return true;
        }

        // Setup the DataContext parts we want to iterate over in this query.
        protected override IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextType> PreferredReportingType => new[] { LormeNix.Reporting.ReportEngine.DataContext.DataContextType.ElevationViews };

        /// <summary>
        /// Labor columns are added only when the labor parameter is set. DoQuery reads the same
        /// parameter, so the table's columns and the rows' labor values stay in step.
        /// </summary>
        public override IReportingTable CreateTable()
		{
			var elevationTable = new ElevationTable();

			if (GeneralUtils.IncludeLaborWorkTypesParam(Parameters))
			{
				ManagementDataProvider.AddLaborColumns(elevationTable);
			}

			return elevationTable;
		}

		/// <summary>
		/// Runs once per report. It resolves the parameters and job information, gathers the wood
		/// walls, optionally fetches labor data for all of them at once, and then processes each
		/// wall in turn. The part-row methods run in a fixed order after the wall row is filled.
		/// </summary>
		protected override void DoQuery(IReportingTable dataTable, IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> allParts)
		{
			// The table comes from CreateTable, which always builds an ElevationTable.
			var elevationDataTable = dataTable as ElevationTable;
            // The sort order is derived from the selected bundle order and is used only when
            // bundle name and position are resolved in PopulateWallInfo.
            var panelOrder = WallUtils.GetPanelSortOrder(GeneralUtils.BundleOrderSelectedParam(Parameters));
            var wallType = GeneralUtils.WallTypeSelectedParam(Parameters);
            includeLaborWorkTypesParam = GeneralUtils.IncludeLaborWorkTypesParam(Parameters);

            //Job Portal Info
            IJobPortalEx jobPortal; IJob job; string jobName;
            JobUtils.GetJobInfo(out jobPortal, out job, out jobName);

            // GetEntitiesFromParent yields tuples limited to the selected wall type and to
            // IWoodWall. Only each tuple's first item, the entity, is kept.
            var children = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, wallType, typeof(IWoodWall)).Select(e => e.Item1));

			// Reset per run so that exactly the first qualifying wall of this query can record a
			// rebate.
			haveOneRebateYet = false;

			Dictionary<Guid, List<object>> laborObjectLookup = null;

			if (includeLaborWorkTypesParam)
			{
				// A single lookup keyed by entity Guid, built for all walls. PopulateLaborColumns
				// later indexes it with each wall's ID.
				laborObjectLookup = ManagementDataProvider.GetLaborDataForEntities(children);
			}

			foreach (IWoodWall wall in children)
			{
				// Refreshes the wall's material list items, because PopulatePartLabelInfo matches
				// labels against wall.MaterialListItems.
				wall.UpdateMaterialListItems();
				// Per-wall reset, so a label reused on another wall gets its own label geometry
				// again.
				labelList.Clear();
				// Starts empty. AddWoodWallMemberRows grows it by reference with bottom-plate
				// points in model units, and AddConnectingWallRows uses its center.
				Rect bottomPlateViewBoundingRect = Rect.Empty;
				ElevationRow wallRow = new ElevationRow();

				// Must run before any part rows are made, since CreateRow copies wallRow as it
				// stands at that moment.
				PopulateWallInfo(wallRow, wall, jobPortal, jobName, panelOrder);

				if (includeLaborWorkTypesParam)
				{
					// Fills the wall row's labor columns before the child rows copy it.
					ManagementDataProvider.PopulateLaborColumns(wallRow, wall.ID, laborObjectLookup);
				}

				// Must come before AddConnectingWallRows, because it is the only step that fills
				// bottomPlateViewBoundingRect.
				AddWoodWallMemberRows(elevationDataTable, wallRow, wall, ref bottomPlateViewBoundingRect);
				AddSheetMemberRows(elevationDataTable, wallRow, wall);
				AddStripBracingMemberRows(elevationDataTable, wallRow, wall);
				AddStudTieMemberRows(elevationDataTable, wallRow, wall);
				AddShearPanelRows(elevationDataTable, wallRow, wall);
				AddPortalRows(elevationDataTable, wallRow, wall);
				AddHoldownRows(elevationDataTable, wallRow, wall);
				AddLedgerRows(elevationDataTable, wallRow, wall);
				AddReceptacleRows(elevationDataTable, wallRow, wall);
				AddNailingRegionRows(elevationDataTable, wallRow, wall);
				AddConnectingWallRows(elevationDataTable, wallRow, wall, bottomPlateViewBoundingRect);

				// Set only after every part row has been copied from wallRow.
				wallRow.PartPhantom = "true";
				WallUtils.AddSheathingFastenerGeneralInfo(wall, wallRow, elevationDataTable);
			}
		}

		/// <summary>
		/// Adds one row per non-loose wood wall member in the cut list. Each row gets notch, rip,
		/// layer, blocking or VTP, pitch, material and label data plus elevation and bottom-plate
		/// points. The method also widens bottomPlateRect with each member's bottom-plate polygon
		/// in unconverted model coordinates.
		/// </summary>
		private void AddWoodWallMemberRows(ElevationTable table, ElevationRow wallRow, IWoodWall wall, ref Rect bottomPlateRect)
		{
			Collection<IWoodWallMember> topPlateMembers, bottomPlateMembers;
			// The plates are gathered once per wall and reused in every member's touch tests
			// below.
			GetPlateMembers(wall, out topPlateMembers, out bottomPlateMembers);

			float bpvBottom;
			float bpvStart;
			// Minimum X and minimum Y of the bottom-plate points. They act as origins for the
			// block and VTP offsets in PopulateBlockingOrVtpInfo.
			GetBottomPlateViewExtents(wall, out bpvStart, out bpvBottom);

			List<Daldaren.ServiceInterfaces.WallNotching.NotchData> wallNotches;
			// When notch gathering fails, an empty list is used, so CreateNotchRows still runs and
			// finds no notches.
			if (!Daldaren.ServiceInterfaces.WallNotching.WallNotchingGenerator.GatherAllNotchData(wall, out wallNotches))
			{
				wallNotches = new List<Daldaren.ServiceInterfaces.WallNotching.NotchData>();
			}


			// cripples, studs, blocks, jacks, anything that has geometry needs to get its necessary info here..
			foreach (IWoodWallMember wallMember in wall.GetAllEntitiesInCutlistOfType(true, typeof(IWoodWallMember)))
			{
				// Loose members get no row at all.
				if (!wallMember.IsLooseMember)
				{
					ElevationRow memberRow = CreateRow(table, wallRow);

					WallUtils.CreateNotchRows(wallNotches, wallMember, memberRow, table, wall);
					WallUtils.AddRippedStudInfo(wallMember, memberRow);
					
					// Layer data applies only when the member's parent is a material layer. In
					// that case the holdbacks copied from the wall row are replaced with the
					// layer's strapping holdbacks; otherwise the wall's sheet-zone holdbacks
					// remain.
					IMaterialLayer layer = wallMember.Parent as Daldaren.Entity.IMaterialLayer;
					if (layer != null)
					{
						memberRow.IsPrimaryLayer = layer.IsPrimaryLayer;
						memberRow.LayerNumber = layer.LayerNumber;
						memberRow.IsStrapping = layer.GetLayerProperties().IsStrapping;
						memberRow.LayerNote = layer.ProductionNotes;
						memberRow.LayerName = layer.EntityName;

						StrappingStruct strappingStruct = layer.Properties.StrappingProperties.GetStrappingStruct();
						memberRow.WallTopEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, strappingStruct.TopStrappingHoldBack);
						memberRow.WallBotEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, strappingStruct.BottomStrappingHoldBack);
						memberRow.WallRightEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, strappingStruct.RightStrappingHoldBack);
						memberRow.WallLeftEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, strappingStruct.LeftStrappingHoldBack);
					}

					memberRow.IsElevationHatched = wallMember.AddHatchingInElevationView;
					memberRow.MemberIsVertical = wallMember.IsVertical;

					PopulateBlockingOrVtpInfo(memberRow, wallMember, wall, bpvBottom, bpvStart);
					PopulatePitchInfo(memberRow, wallMember, wall);
					PopulateMaterialListInfo(memberRow, wallMember.MaterialListEntry);
					PopulatePartLabelInfo(memberRow, wallMember, wall);

					// Only the first elevation polygon is used, both for the row's points and for
					// the plate touch tests.
					PolygonN[] elevPolys = (PolygonN[])wallMember.GetElevationPolys(true).ToArray(typeof(PolygonN));
					memberRow.ElevationPoints = ConvertUtils.ConvertPolygonToPoints(elevPolys[0], units);

					PolygonN bpPoly = wallMember.BottomPlateViewPolygon;

					// Normalizes winding with the same call used on the other polygons in this
					// file before the points are emitted.
					bpPoly.MakeClockwiseOrAntiClockwise(true);

					// Each vertex is unioned into the shared rect without unit conversion. For
					// example, vertices at x 0 and 1.5 give a rect starting at 0 with width 1.5.
					for (int i = 0; i < bpPoly.NumPoints; i++)
					{
						var newPoint = new Point((double)bpPoly[i].X, (double)bpPoly[i].Y);
						bottomPlateRect = Rect.Union(bottomPlateRect, newPoint);
					}

					memberRow.BottomPoints = ConvertUtils.ConvertPolygonToPoints(bpPoly, units);
					memberRow.IsTopPlateConnected = false;

					foreach (IWoodWallMember topplateMember in bottomPlateMembers)
					{
						PolygonN[] polyArray = (PolygonN[])topplateMember.GetElevationPolys(true).ToArray(typeof(PolygonN));

						// Stops at the first touching plate. Each test compares only the first
						// elevation polygon of each member.
						if (WallUtils.PolygonsTouch(elevPolys[0], polyArray[0]))
						{
							memberRow.IsTopPlateConnected = true;
							break;
						}
					}

					memberRow.IsBottomPlateConnected = false;

					foreach (IWoodWallMember botPlateMember in topPlateMembers)
					{
						PolygonN[] polyArray = (PolygonN[])botPlateMember.GetElevationPolys(true).ToArray(typeof(PolygonN));

						if (WallUtils.PolygonsTouch(elevPolys[0], polyArray[0]))
						{
							memberRow.IsBottomPlateConnected = true;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds one row per sheet member in the cut list, with no loose-member filter. Each row
		/// carries sheathing geometry, holdbacks adjusted for attached outer plates, and layer
		/// data.
		/// </summary>
		private void AddSheetMemberRows(ElevationTable table, ElevationRow wallRow, IWoodWall wall)
		{
			foreach (ISheetMember sheetMember in wall.GetAllEntitiesInCutlistOfType(true, typeof(ISheetMember)))
			{
				ElevationRow panelRow = CreateRow(table, wallRow);

				#region  Bottom Plate Point
				PolygonN bpPoly = sheetMember.BottomPlateViewPolygon;
				panelRow.BottomPoints = ConvertUtils.ConvertPolygonToPoints(bpPoly, units);
				#endregion

				PopulatePartLabelInfo(panelRow, sheetMember, wall);
				PopulateMaterialListInfo(panelRow, sheetMember.MaterialListEntry);

				#region Sheet Elevation Points

				// A new polygon built from the sheet's elevation polygon. It feeds both the
				// elevation points and the bounds below.
				PolygonN aeOfSheet = new PolygonN(sheetMember.ElevationViewPolygon);
				panelRow.ElevationPoints = ConvertUtils.ConvertPolygonToPoints(aeOfSheet, units);

				#endregion

				#region Sheathing Info

				panelRow.RowContainsSheathingInfo = true;

				float mnX, mnY, mxX, mxY;
				// Outputs come in the order min X, max X, min Y, max Y. The four values are each
				// converted and then turned into a Rect of origin and size. For example, bounds
				// 0..48 by 0..96 give Rect(0, 0, 48, 96) in report units.
				aeOfSheet.CalcBounds(out mnX, out mxX, out mnY, out mxY);
				mnX = ConvertUtils.ConvertDistanceToReportInternal(units, mnX); mxY = ConvertUtils.ConvertDistanceToReportInternal(units, mxY);
				mxX = ConvertUtils.ConvertDistanceToReportInternal(units, mxX); mnY = ConvertUtils.ConvertDistanceToReportInternal(units, mnY);
				panelRow.SheathingRect = new Rect(mnX, mnY, (mxX - mnX), (mxY - mnY));
				panelRow.SheathingSheetFull = sheetMember.IsFullSheet;
				panelRow.SheathingWidth = ConvertUtils.ConvertDistanceToReportInternal(units, sheetMember.MaterialListEntry.width);

                // Uses the auto sheet zone's edge holdbacks when the zone and its properties
                // exist, and converted zero otherwise.
                if (wall.AutoSheetZone != null && wall.AutoSheetZone.AutoSheetZoneProps != null)
                {
	                panelRow.WallRightEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, wall.AutoSheetZone.AutoSheetZoneProps.RightEdgePanelHoldback);
	                panelRow.WallLeftEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, wall.AutoSheetZone.AutoSheetZoneProps.LeftEdgePanelHoldback);
	                panelRow.WallTopEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, wall.AutoSheetZone.AutoSheetZoneProps.TopEdgePanelHoldback);
	                panelRow.WallBotEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, wall.AutoSheetZone.AutoSheetZoneProps.BottomEdgePanelHoldback);
                }
                else
                {
                    panelRow.WallRightEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, 0);
	                panelRow.WallLeftEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, 0);
	                panelRow.WallTopEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, 0);
	                panelRow.WallBotEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, 0);
                }

				// An attached very-top plate adds its material's actual width to the top holdback.
				// For example, a holdback of 0.5 plus a width of 1.5 gives 2.0 after conversion.
				if (wall.Properties.TopPlateProps.OuterPlateProps.Type == OuterPlateProperties.OPType.Attached)
				{
					panelRow.WallTopEdgeHoldback += ConvertUtils.ConvertDistanceToReportInternal(units, wall.Properties.MaterialProperties.VeryTopPlateMaterialPicker.SelectedInstanceMaterial.ActualWidth);
				}

				if (wall.Properties.BottomPlateProps.OuterPlateProps.Type == OuterPlateProperties.OPType.Attached)
				{
					panelRow.WallBotEdgeHoldback += ConvertUtils.ConvertDistanceToReportInternal(units, wall.Properties.MaterialProperties.VeryBottomPlateMaterialPicker.SelectedInstanceMaterial.ActualWidth);
				}

				// Only two values are produced: 1 when the sheet's offset is below the distance
				// tolerance, and 2 for any larger offset.
				panelRow.SheathingLayer = sheetMember.Offset < Units.ToleranceDistance ? 1 : 2;

				// The sheet's layer fields are copied, but unlike framing members its holdbacks
				// are not replaced by strapping values.
				IMaterialLayer layer = sheetMember.Parent as IMaterialLayer;

				if (layer != null)
				{
					panelRow.IsPrimaryLayer = layer.IsPrimaryLayer;
					panelRow.LayerNumber = layer.LayerNumber;
					panelRow.IsStrapping = layer.GetLayerProperties().IsStrapping;
					panelRow.LayerNote = layer.ProductionNotes;
					panelRow.LayerName = layer.EntityName;
				}
				#endregion
			}
		}

		/// <summary>
		/// Adds one row per strip brace in the cut list. The row carries material, label and FTAO
		/// info, the strip polygon as elevation points, and a four-point rectangle for the
		/// bottom-plate view.
		/// </summary>
		private void AddStripBracingMemberRows(ElevationTable table, ElevationRow wallRow, IWoodWall wall)
		{
			foreach (IStripBraceMember stripBraceMember in wall.GetAllEntitiesInCutlistOfType(true, typeof(IStripBraceMember)))
			{
				ElevationRow stripBraceMemberRow = CreateRow(table, wallRow);

				PopulateMaterialListInfo(stripBraceMemberRow, stripBraceMember.MaterialListEntry);
				PopulatePartLabelInfo(stripBraceMemberRow, stripBraceMember, wall);
				WallUtils.AddFTAOMemberInfo(stripBraceMember, stripBraceMemberRow);

				PolygonN stripPoly = stripBraceMember.StripPolygon;

				// When the parent wall starts at its right end, the strip polygon is mirrored so
				// the elevation points match the wall's drawn direction.
				if (((IElevationViewCommonWall)stripBraceMember.ParentWall).StartsAtRightEnd)
					stripPoly = ((IElevationViewCommonWall)stripBraceMember.ParentWall).MirrorElevation(stripPoly);

				stripBraceMemberRow.ElevationPoints = ConvertUtils.ConvertPolygonToPoints(stripPoly, units);

				// Winding is normalized after the elevation points are taken, so it affects only
				// the bounds used below.
				stripPoly.MakeClockwiseOrAntiClockwise(true);

				float bpvStart;
				float bpvEnd;
				float bpvBottom;
				float bpvTop;

				// Only the X extents, start and end, are used for the bottom-plate rectangle.
				stripPoly.CalcBounds(out bpvStart, out bpvEnd, out bpvBottom, out bpvTop);

				float brHeight = stripBraceMember.Thickness;
				float wallThickness = wall.Thickness;

				// The rectangle runs from start to end in X, and in Y from the wall thickness down
				// to the wall thickness minus the brace thickness. With a wall of 3.5 and a brace
				// of 0.05, the points are (start,3.5), (start,3.45), (end,3.45), (end,3.5).
				stripBraceMemberRow.BottomPoints = new Point[4];
				float bpvXReport = ConvertUtils.ConvertDistanceToReportInternal(units, bpvStart);
				float wallThicknessReport = ConvertUtils.ConvertDistanceToReportInternal(units, wallThickness);
				stripBraceMemberRow.BottomPoints[0] = new Point((double)bpvXReport, (double)wallThicknessReport);

				bpvXReport = ConvertUtils.ConvertDistanceToReportInternal(units, bpvStart);
				wallThicknessReport = ConvertUtils.ConvertDistanceToReportInternal(units, -brHeight + wallThickness);
				stripBraceMemberRow.BottomPoints[1] = new Point((double)bpvXReport, (double)wallThicknessReport);

				bpvXReport = ConvertUtils.ConvertDistanceToReportInternal(units, bpvEnd);
				wallThicknessReport = ConvertUtils.ConvertDistanceToReportInternal(units, -brHeight + wallThickness);
				stripBraceMemberRow.BottomPoints[2] = new Point((double)bpvXReport, (double)wallThicknessReport);

				bpvXReport = ConvertUtils.ConvertDistanceToReportInternal(units, bpvEnd);
				wallThicknessReport = ConvertUtils.ConvertDistanceToReportInternal(units, wallThickness);
				stripBraceMemberRow.BottomPoints[3] = new Point((double)bpvXReport, (double)wallThicknessReport);
			}
		}

		/// <summary>
		/// Adds rows for shear panel components and bare shear members. It skips any whose parent
		/// is a portal component and any that do not implement IDisplayInWallCutList, and it makes
		/// no row when the material list entry is null.
		/// </summary>
		void AddShearPanelRows(ElevationTable table, ElevationRow wallRow, IWoodWall wall)
		{
			foreach (IEntity shear in wall.GetAllEntitiesInCutlistOfType(true, typeof(IShearPanelWoodComponent), typeof(IShearMember)))
			{
				if (!(shear.Parent is IPortalComponent) && shear is IDisplayInWallCutList)
				{
					IDisplayInWallCutList wallCutList = shear as IDisplayInWallCutList;
					MaterialListItem matItem = wallCutList.MaterialListEntry;

					if (matItem != null)
					{
						ElevationRow shearPanelRow = CreateRow(table, wallRow);

						PopulateMaterialListInfo(shearPanelRow, matItem);
						PopulatePartLabelInfo(shearPanelRow, wallCutList, wall);
						shearPanelRow.MemberIsVertical = true;

						// Create Bottom Points row
						PolygonN bpStuff;

						IShearPanelWoodComponent panelComponent = shear as IShearPanelWoodComponent;
						IShearMember shearMember = shear as IShearMember;
						// An empty polygon is the fallback when neither branch below finds a shear
						// member.
						bpStuff = new PolygonN(0);

						if (shearMember != null)
						{
							bpStuff = new PolygonN(shearMember.MemberPolygon);
						}
						else if (panelComponent != null)
						{
							// For a panel component, only the first shear member inside it
							// supplies the geometry.
							foreach (IShearMember shearMemInPanel in panelComponent.Entities.Filter(true, typeof(IShearMember)))
							{
								bpStuff = new PolygonN(shearMemInPanel.MemberPolygon);
								break;
							}
						}

						// The wall reorients the plan-view polygon into bottom-plate view
						// coordinates before conversion.
						bpStuff = wall.OrientPlanPolygonForBottomPlateView(bpStuff);

						shearPanelRow.BottomPoints = ConvertUtils.ConvertPolygonToPoints(bpStuff, units);

						// Create Elevation Points row
						PolygonN aeStuff;
						aeStuff = new PolygonN(0);

						if (shearMember != null)
						{
							aeStuff = new PolygonN(shearMember.ElevationPolygon(true));
						}
						else if (panelComponent != null)
						{
							// Same selection rule as the bottom points: a member's own polygon, or
							// the first member inside a panel.
							foreach (IShearMember shearMemInPanel in panelComponent.Entities.Filter(true, typeof(IShearMember)))
							{
								aeStuff = new PolygonN(shearMemInPanel.ElevationPolygon(true));
								break;
							}
						}

						shearPanelRow.ElevationPoints = ConvertUtils.ConvertPolygonToPoints(aeStuff, units);

						// Add shear panel info
						if (panelComponent != null)
						{
							shearPanelRow.ShearComponentType = EnumDataExtractor.ExtractDisplayName(panelComponent.Properties.HFPanelTypeSelection);
							shearPanelRow.ShearModel = panelComponent.Properties.PanelSelection.SelectedMaterialName;
							shearPanelRow.ShearPlacementType = EnumDataExtractor.ExtractDisplayName(panelComponent.Properties.Placement);
							shearPanelRow.ShearFabricationType = EnumDataExtractor.ExtractDisplayName(panelComponent.Properties.PanelMaterialFabricationType);
							shearPanelRow.ShearStrappingAttachment = EnumDataExtractor.ExtractDisplayName(panelComponent.Properties.StrappingAttachment);
							shearPanelRow.ShearStrappingMaterial = panelComponent.Properties.StrappingMaterial.SelectedMaterialName;
							shearPanelRow.ShearCavityDirection = EnumDataExtractor.ExtractDisplayName(panelComponent.Properties.CavityJustification);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds one row per portal component. The row holds fabrication, wall side, component types
		/// and placements, header data and label, but no geometry or material list info.
		/// </summary>
		void AddPortalRows(ElevationTable table, ElevationRow wallRow, IWoodWall wall)
		{
			var portals = wall.GetAllEntitiesInCutlistOfType(false, typeof(IPortalComponent));

			foreach (IPortalComponent portal in portals)
			{
				ElevationRow portalRow = CreateRow(table, wallRow);

				portalRow.PortalFabricationType = EnumDataExtractor.ExtractDisplayName(portal.Properties.PanelMaterialFabricationType);
				portalRow.PortalWallSide = EnumDataExtractor.ExtractDisplayName(portal.Properties.WallSide);
				portalRow.PortalLeftComponent = EnumDataExtractor.ExtractDisplayName(portal.Properties.LeftProperties.Component);
				portalRow.PortalLeftComponentPlacementType = EnumDataExtractor.ExtractDisplayName(portal.Properties.LeftProperties.Placement);
				portalRow.PortalRightComponent = EnumDataExtractor.ExtractDisplayName(portal.Properties.RightProperties.Component);
				portalRow.PortalRightComponentPlacementType = EnumDataExtractor.ExtractDisplayName(portal.Properties.RightProperties.Placement);
				portalRow.PortalHeaderMaterial = portal.Properties.HeaderSelection.SelectedMaterialName;
				// Header plies are cast to int for the row.
				portalRow.PortalHeaderMaterialPly = (int)portal.Properties.HeaderPlies;
				portalRow.PortalHeaderHeight = portal.Properties.HeaderHeight;
				portalRow.PortalLabel = portal.Label.Text;

				// Each side is tested as a panel, then a post, then a beam pocket. Only the first
				// matching type writes its fields; the others remain as copied from the wall row.
				PortalChildPanelProperties leftPanel = portal.Properties.LeftProperties as PortalChildPanelProperties;
				if (leftPanel != null)
				{
					portalRow.PortalLeftPanelModel = leftPanel.ComponentSelection.SelectedMaterialName;
					portalRow.PortalLeftPanelStrappingAttachment = EnumDataExtractor.ExtractDisplayName(leftPanel.CompStrappingAttachment);
					portalRow.PortalLeftPanelStrappingMaterial = leftPanel.CompStrappingMaterial.SelectedMaterialName;
				}
				else
				{
					PortalChildPostProperties leftPost = portal.Properties.LeftProperties as PortalChildPostProperties;
					if (leftPost != null)
					{
						portalRow.PortalLeftPostModel = leftPost.ComponentSelection.SelectedMaterialName;
						portalRow.PortalLeftPostPlies = leftPost.ComponentSelection.SelectedMaterialPly;
					}
					else
					{
						PortalChildBeamPocketProperties leftBeamPocket = portal.Properties.LeftProperties as PortalChildBeamPocketProperties;
						if (leftBeamPocket != null)
						{
							portalRow.PortalLeftBeamPocketTemplateName = leftBeamPocket.TemplateName;
						}
					}
				}

				PortalChildPanelProperties rightPanel = portal.Properties.RightProperties as PortalChildPanelProperties;
				if (rightPanel != null)
				{
					portalRow.PortalRightPanelModel = rightPanel.ComponentSelection.SelectedMaterialName;
					portalRow.PortalRightPanelStrappingAttachment = EnumDataExtractor.ExtractDisplayName(rightPanel.CompStrappingAttachment);
					portalRow.PortalRightPanelStrappingMaterial = rightPanel.CompStrappingMaterial.SelectedMaterialName;
				}
				else
				{
					PortalChildPostProperties rightPost = portal.Properties.RightProperties as PortalChildPostProperties;
					if (rightPost != null)
					{
						portalRow.PortalRightPostModel = rightPost.ComponentSelection.SelectedMaterialName;
						portalRow.PortalRightPostPlies = rightPost.ComponentSelection.SelectedMaterialPly;
					}
					else
					{
						PortalChildBeamPocketProperties rightBeamPocket = portal.Properties.RightProperties as PortalChildBeamPocketProperties;
						if (rightBeamPocket != null)
						{
							portalRow.PortalRightBeamPocketTemplateName = rightBeamPocket.TemplateName;
						}
					}
				}

				// Add beampocket support properties
				if (portal.Properties.IsLeftSupported)
				{
					portalRow.PortalLeftBeamPocketSupportTemplateName = portal.Properties.LeftSupportProperties.TemplateName;
				}
				if (portal.Properties.IsRightSupported)
				{
					portalRow.PortalRightBeamPocketSupportTemplateName = portal.Properties.RightSupportProperties.TemplateName;
				}
			}
		}

		/// <summary>
		/// Only components that implement IHoldownExternalComponent contribute. Each holdown entity
		/// inside such a component gets its own row, and all of them share the component's
		/// properties.
		/// </summary>
		void AddHoldownRows(ElevationTable table, ElevationRow wallRow, IWoodWall wall)
		{
			// Loop over all holddowns
			var mWoodWallComponents = wall.Entities.Filter(false, typeof(IWoodWallComponent));
			foreach (IWoodWallComponent component in mWoodWallComponents)
			{
				if (component is IHoldownExternalComponent extComponent)
				{
					var panelProperties = extComponent.HoldownExternalComponentProperties;

					var holdowns = component.Entities.Filter(true, typeof(IHoldownEntity));
					foreach (IHoldownEntity holdown in holdowns)
					{
						var ohProperties = holdown.Properties;

						ElevationRow subRow = CreateRow(table, wallRow);

						WallUtils.AddHoldownInfo(panelProperties, ohProperties, subRow, null, holdown, null);
					}
				}
			}
		}

		/// <summary>
		/// Adds rows only for ledgers attached to the exterior. Ledger rows take their dimensions
		/// from the ledger's material and reference edge rather than from a material list entry.
		/// </summary>
		void AddLedgerRows(ElevationTable table, ElevationRow wallRow, IWoodWall wall)
		{
			// Loop over all ledgers
			var mLedgers = wall.Entities.Filter(false, typeof(ILedgerEx));
			foreach (ILedgerEx ledger in mLedgers)
			{
				if (ledger.AttachmentType == Attachment.Exterior)
				{
					// The row is created before the material-entity check, so an exterior ledger
					// that is not an IMaterialEntity still yields a row carrying only wall data.
					ElevationRow subRow = CreateRow(table, wallRow);

					if (ledger is IMaterialEntity matEntity)
					{
						IMaterial mat = ledger.GetMaterial();

						subRow.PartTypeEnum = ledger.StructureType;
						subRow.PartTypeName = ledger.StructureType.ToString();
						subRow.PartTypeDisplayName = ledger.EntityTypeName;

						subRow.PartMaterial = mat.ProductName;
						// Length comes from the reference edge. Depth and width come from the
						// material.
						subRow.PartLength = ConvertUtils.ConvertDistanceToReportInternal(units, ledger.ReferenceEdge.Length());
						subRow.PartDepth = ConvertUtils.ConvertDistanceToReportInternal(units, mat.ActualDepth);
						subRow.PartWidth = ConvertUtils.ConvertDistanceToReportInternal(units, mat.ActualWidth);
						subRow.PartLabel = ledger.GetLabel();
						// Empty label arrays mean no label geometry is drawn for ledgers.
						subRow.LabelLineSegment = new Point[0];
						subRow.LabelLocation = new Point[0];
						subRow.IsThinned = false;
						subRow.IsElevationHatched = false;
						subRow.MemberIsVertical = ledger.ReferenceEdge.IsVertical();

						// Bevel and miter angles are filled only when the ledger reports as a
						// linear takeoff.
						if (ledger is IReportInMaterialTakeoffLinear takeoffWoodData)
						{
							subRow.PartStartBevelAngle = takeoffWoodData.LeftBevel;
							subRow.PartEndBevelAngle = takeoffWoodData.RightBevel;
							subRow.PartStartMiterAngle = takeoffWoodData.LeftMiter;
							subRow.PartEndMiterAngle = takeoffWoodData.RightMiter;
						}

						bool fitsOnWall = false;
						// The ledger's elevation points are converted to FPoint so they can build
						// a PolygonN.
						var points = ledger.GetLedgerElevationPolygon(out fitsOnWall).Select(pt => new Daldaren.Geometry.FPoint(pt));
						var elevationPoly = new Daldaren.Geometry.PolygonN(points.ToArray());

						subRow.ElevationPoints = ConvertUtils.ConvertPolygonToPoints(elevationPoly, units);
						// Ledger rows always mark both plate connections as true.
						subRow.IsTopPlateConnected = true;
						subRow.IsBottomPlateConnected = true;
					}
				}
			}
		}

		/// <summary>
		/// Adds one row per gang box component. The part label comes from the component's first
		/// child entity; if there are no children, the label copied from the wall row is kept.
		/// </summary>
		void AddReceptacleRows(ElevationTable table, ElevationRow wallRow, IWoodWall wall)
		{
			var gangs = wall.Entities.Filter(false, typeof(IGangBoxComponent));
			foreach (IGangBoxComponent component in gangs)
			{
				var gangBox = (IGangBox)component.Entities.FirstOrDefault();

				ElevationRow subRow = CreateRow(table, wallRow);

				if (gangBox != null)
				{
					subRow.PartLabel = wall.GetCutListMemberLabel((IDisplayInWallCutList)gangBox);
				}

				WallUtils.AddReceptacleInfo(component, subRow, null);
			}
		}

		/// <summary>
		/// Only walls that provide nailing regions contribute. Hatching properties are assigned
		/// across the whole region collection before any rows are made, and rows are added only for
		/// manual regions.
		/// </summary>
		void AddNailingRegionRows(ElevationTable table, ElevationRow wallRow, IWoodWall wall)
		{
			if (wall is IProvideNailingRegionComponents nailable)
			{
				var nailingRegions = new NailingRegionCollection(nailable);

				var labels = WallUtils.GetNailingRegionLabelStrings();
				var prefix = WallUtils.GetNailingRegionLabelPrefix(ReportEnvironmentService);
				var useColor = WallUtils.GetNailingRegionLegendUseColor(ReportEnvironmentService);

				// Runs once per wall with the label strings, prefix and color choice from the
				// report environment, before the regions are iterated.
				nailingRegions.CreateUniqueHatchingPropertiesList(labels, prefix, useColor);

				foreach (INailingRegion region in nailingRegions)
				{
					if (region.IsManualRegion)
					{
						var subRow = CreateRow(table, wallRow);

						WallUtils.AddNailingRegionInfo(region.Properties, subRow);
					}
				}
			}
		}

		/// <summary>
		/// Makes two passes. The first gives every stud tie member a row with material, label and
		/// geometry. The second adds summary rows for system-generated components at the top and at
		/// the bottom.
		/// </summary>
		void AddStudTieMemberRows(ElevationTable table, ElevationRow wallRow, IWoodWall wall)
		{
			// First, process 'normal' stud ties that are located in the middle of the wall, 
			// and are component of StudTieComponent type..
			// Loop over all studtie (they all are contained in a StudTieComponent root, even if 
			// there's only one of them). 
			var plainWallStudies = wall.Entities.Filter(true, typeof(IStudTieMember));

			// Every stud tie member gets a row here, whatever its parent. Manual stud tie info is
			// added only when the parent is a component that is not system generated.
			foreach (IStudTieMember studTieMember in plainWallStudies)
			{
				ElevationRow subRow = CreateRow(table, wallRow);

				IStudTieComponent stComponent = studTieMember.Parent as IStudTieComponent;
				if (stComponent != null && stComponent.SystemGenerated == false)
				{
					WallUtils.AddManualStudTieInfo(studTieMember.Properties, subRow, null, null, studTieMember.ElevationViewPolygon);
				}

				PopulateMaterialListInfo(subRow, studTieMember.MaterialListEntry);
				PopulatePartLabelInfo(subRow, studTieMember, wall);
				// The stud tie label mirrors the part label just resolved.
				subRow.StudTieLabel = subRow.PartLabel;

				PolygonN aeOfStudTie = studTieMember.ElevationViewPolygon;
				subRow.ElevationPoints = ConvertUtils.ConvertPolygonToPoints(aeOfStudTie, units);

				aeOfStudTie.MakeClockwiseOrAntiClockwise(true);
				// The rectangle spans min X to max X of the stud tie, and the full wall depth in
				// Y. With a wall of 3.5, the points are (mnX,3.5), (mnX,0), (mxX,0), (mxX,3.5)
				// before conversion.
				subRow.BottomPoints = new Point[4];
				float wallThickness = wall.Thickness;

				float mnX, mnY, mxX, mxY;
				aeOfStudTie.CalcBounds(out mnX, out mxX, out mnY, out mxY);
				float bpRectXMnReport = ConvertUtils.ConvertDistanceToReportInternal(units, mnX);
				float wallThicknessReport = ConvertUtils.ConvertDistanceToReportInternal(units, wallThickness);
				subRow.BottomPoints[0] = new Point((double)bpRectXMnReport, (double)wallThicknessReport);

				bpRectXMnReport = ConvertUtils.ConvertDistanceToReportInternal(units, mnX);
				wallThicknessReport = ConvertUtils.ConvertDistanceToReportInternal(units, 0);
				subRow.BottomPoints[1] = new Point((double)bpRectXMnReport, (double)wallThicknessReport);

				float bpRectXMxReport = ConvertUtils.ConvertDistanceToReportInternal(units, mxX);
				wallThicknessReport = ConvertUtils.ConvertDistanceToReportInternal(units, 0);
				subRow.BottomPoints[2] = new Point((double)bpRectXMxReport, (double)wallThicknessReport);

				bpRectXMxReport = ConvertUtils.ConvertDistanceToReportInternal(units, mxX);
				wallThicknessReport = ConvertUtils.ConvertDistanceToReportInternal(units, wallThickness);
				subRow.BottomPoints[3] = new Point((double)bpRectXMxReport, (double)wallThicknessReport);
			}

			// Next, we handle the stud ties at the wall ends, which are automatically placed there
			// by our wood wall code.
			var endsWallStudies = wall.Entities.Filter(false, typeof(IStudTieComponent));

			foreach (IStudTieComponent stComponent in endsWallStudies)
			{
				if (stComponent.SystemGenerated && stComponent.Entities.Any()) // only care about StudTieComponent which contain an ST member
				{
					// wall wide settings are extracted from Auto Stud Ties panel,
					// member settings are extracted from selected members
					WallUtils.GetTopBottomStudTieCountsByName(stComponent.Entities, out var topWallCount, out var bottomWallCount, out var topStudTieName, out var bottomStudTieName);
					AddTopOrBottomAutoStudTies(table, wallRow, wall, stComponent, StudTieProperties.ZLocationReference.Top, topWallCount, bottomStudTieName);
					AddTopOrBottomAutoStudTies(table, wallRow, wall, stComponent, StudTieProperties.ZLocationReference.BottomOfStud, bottomWallCount, topStudTieName);
				}
			}
		}

		/// <summary>
		/// Adds one summary row for one end of the wall, and only when the count is positive. The
		/// row's stud tie label is taken from the first member at the matching elevation location
		/// whose label is not null.
		/// </summary>
		private void AddTopOrBottomAutoStudTies(ElevationTable table, ElevationRow wallRow, IWoodWall wall, IStudTieComponent component, StudTieProperties.ZLocationReference topOrBottom, int topOrBottomCount, string replaceStudTieMaterialName = null)
		{
			if (topOrBottomCount > 0)
			{
				ElevationRow subRow = CreateRow(table, wallRow);
				WallUtils.AddAutoStudTieInfo(wall.Properties.AutoStudTieProps, topOrBottomCount, topOrBottom, subRow, null, null, replaceStudTieMaterialName);

				foreach (IStudTieMember member in component.Entities.Filter(false, typeof(IStudTieMember)))
				{
					if (member.Properties.ElevationLocation == topOrBottom)
					{
						var ternOut = wall.GetCutListMemberLabel(member);
						if (ternOut != null)
						{
							subRow.StudTieLabel = ternOut;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds a bottom-plate-view row for each wall joined through a planar or voluminous
		/// connection that is not parallel to this wall. The row's label is placed relative to the
		/// center of this wall's bottom-plate rect.
		/// </summary>
		void AddConnectingWallRows(ElevationTable table, ElevationRow wallRow, IWoodWall wall, Rect bottomPlateRect)
		{
			// The center in model units of the rect built from this wall's member bottom polygons.
			// For example, a rect spanning 0..120 by 0..3.5 gives (60, 1.75).
			FPoint wallCenterPt = new FPoint((float)((bottomPlateRect.Left + bottomPlateRect.Right) / 2), (float)((bottomPlateRect.Top + bottomPlateRect.Bottom) / 2));

			foreach (ConnectionObject connObj in wall.ConnectionObjects)
			{
				// A connection links a supporter and a supported entity; the other wall is
				// whichever side is not this one.
				IStructural otherWall = (connObj.Supporter == wall) ? connObj.Supported : connObj.Supporter;

				if (connObj.IsPlanar() || connObj.IsVoluminous())
				{
					if (otherWall is CommonWall && !((CommonWall)otherWall).RefSegment.IsParallel(wall.RefSegment))
					{
						CommonWall conWall = otherWall as CommonWall;

						PolygonN connWallBotView = wall.GetFullyOrientedConnectingWallBottomViewPoly(conWall);

						ElevationRow cwRow = CreateRow(table, wallRow);
						// These rows hold a wall name and label position instead of part data.
						// Part fields are set to zero or empty so no values from the wall row show
						// up as part data.
						cwRow.BottomPlateWallLabelLocation = ShowBottomPlateViewHelper.GetConnectingWallBtmPlateLabelLocation(conWall, connWallBotView, wallCenterPt);
						cwRow.BottomPlateWallLabel = conWall.EntityName;
						cwRow.PartLength = 0;
						cwRow.PartDepth = 0;
						cwRow.PartWidth = 0;
						cwRow.IsThinned = false;
						cwRow.PartLabel = "";
						cwRow.PartStartBevelAngle = "";
						cwRow.PartEndBevelAngle = "";
						cwRow.PartStartMiterAngle = "";
						cwRow.PartEndMiterAngle = "";
						cwRow.PartMaterial = "";
						cwRow.PartTypeName = "AttachedWall";
						cwRow.PartTypeDisplayName = "AttachedWall";
						cwRow.PartTypeEnum = (MemberType)63; // hmm this could conceivably conflict at some point....
						cwRow.PartPhantom = "true";
						cwRow.LabelLineSegment = new Point[0];
						cwRow.LabelLocation = new Point[0];
						cwRow.BottomPoints = ConvertUtils.ConvertPolygonToPoints(connWallBotView, units);
						// With empty elevation points, the attached wall appears only in the
						// bottom-plate view.
						cwRow.ElevationPoints = new Point[0];
					}
				}
			}
		}

		/// <summary>
		/// Returns the material-list length of the first non-loose full-length stud found, or 0 if
		/// none is found. Opening assemblies sort after the other candidate components, because
		/// OrderBy places false before true.
		/// </summary>
		float GetStudHeight(IWoodWall wall)
		{
			float retval = 0.0f;

			var possibleMembers = wall.Entities.Filter(false, typeof(CommonStuds), typeof(OuterStudAssembly), typeof(CriticalStuds), typeof(IJunction), typeof(IOpeningAssembly)).OrderBy((component) => component is IOpeningAssembly);
			foreach (IEntity component in possibleMembers)
			{
				foreach (IWoodWallMember wwm in ((IWoodWallComponent)component).Entities.Filter(true, typeof(IWoodWallMember)))
				{
					if (wwm.IsLooseMember == false && WallUtils.IsFullLengthStudType(wwm.Type))
					{
						retval = wwm.MaterialListEntry.length;

						break;
					}
				}

				// Leaves the outer loop as soon as a stud length has been found.
				if (retval > 0.0)
				{
					break;
				}
			}

			return retval;
		}

		/// <summary>
		/// Splits the wall's non-loose members into bottom plates and top plates by type. Members
		/// of any other type are ignored.
		/// </summary>
		void GetPlateMembers(IWoodWall wall, out Collection<IWoodWallMember> topPlateMembers, out Collection<IWoodWallMember> bottomPlateMembers)
		{
			bottomPlateMembers = new Collection<IWoodWallMember>();
			topPlateMembers = new Collection<IWoodWallMember>();

			foreach (IWoodWallMember j in from p in wall.Entities.Filter(true, typeof(IWoodWallMember))
							  where !((IWoodWallMember)p).IsLooseMember
							  select p)
			{
				if (j.Type == MemberType.BottomPlate)
				{
					bottomPlateMembers.Add(j);
				}
				if (j.Type == MemberType.TopPlate)
				{
					topPlateMembers.Add(j);
				}
			}
		}

		/// <summary>
		/// Returns the smallest X and the smallest Y over all endpoints of the bottom-plate
		/// segments. Both start at 9999, so a wall with no segments outputs 9999 for each. For
		/// example, segments (0,0)-(120,0) and (0,3.5)-(120,3.5) give a start of 0 and a bottom of
		/// 0.
		/// </summary>
		void GetBottomPlateViewExtents(IWoodWall wall, out float bpvStart, out float bpvBottom)
		{
			bpvBottom = 9999.0f; bpvStart = 9999.0f;

			foreach (LineSeg bpPt in (wall as CommonWall).BottomPlatePoints)
			{
				if (bpvBottom > bpPt.EndPoint.Y) { bpvBottom = bpPt.EndPoint.Y; }
				if (bpvBottom > bpPt.StartPoint.Y) { bpvBottom = bpPt.StartPoint.Y; }
				if (bpvStart > bpPt.EndPoint.X) { bpvStart = bpPt.EndPoint.X; }
				if (bpvStart > bpPt.StartPoint.X) { bpvStart = bpPt.StartPoint.X; }
			}
		}

		/// <summary>
		/// Copies a material list item into the part columns, converting the distances. IsThinned
		/// is true when the Thinned flag bit is present in the reductions mask.
		/// </summary>
		void PopulateMaterialListInfo(ElevationRow row, MaterialListItem matItem)
		{
			row.PartTypeEnum = matItem.type;
			row.PartTypeName = matItem.type.ToString();
			row.PartTypeDisplayName = WoodWallUtilities.MemberTypeDisplayName(matItem.type, matItem.reductions);
			row.PartMaterial = matItem.DisplayName;
			row.PartLength = ConvertUtils.ConvertDistanceToReportInternal(units, matItem.length);
			row.PartDepth = ConvertUtils.ConvertDistanceToReportInternal(units, matItem.depth);
			row.PartWidth = ConvertUtils.ConvertDistanceToReportInternal(units, matItem.width); //Linear
			row.IsThinned = ((matItem.reductions & MemberReduction.Thinned) != 0);
			row.PartStartBevelAngle = matItem.startBevelCuts;
			row.PartEndBevelAngle = matItem.endBevelCuts;
			row.PartStartMiterAngle = matItem.startAngleCuts;
			row.PartEndMiterAngle = matItem.endAngleCuts;
		}

		// populates slope/pitch and y intersections of the ends
		void PopulatePitchInfo(ElevationRow row, IWoodWallMember member, IWoodWall wall)
		{
			// Defaults are pitch "0" and zero end heights. Loose members and members that are not
			// plates keep these defaults.
			row.PartPitchAng = String.Format("{0:0.##}", 0);
			row.PartTopLeftY = row.PartTopRightY = 0;

			if (member.IsLooseMember) return;

			// calculate top/btm pitch
			if (member.Type == MemberType.TopPlate || member.Type == MemberType.BottomPlate)
			{
				LineEq useLineEq;
				LineEq lineEqLeft = member.LeftLine;
				LineEq lineEqRight = member.RightLine;

				// The plate's left or right line is chosen by comparing the wall's LeftLine.C with
				// its RightLine.C. The chosen line then receives the projected center segment.
				if (wall.LeftLine.C > wall.RightLine.C)
					useLineEq = lineEqLeft;
				else
					useLineEq = lineEqRight;

				LineSeg topPlatePitchPt = new LineSeg(useLineEq.Project(member.CenterSegment[0]),
					useLineEq.Project(member.CenterSegment[1]));
				// The angle of the projected segment is converted from radians to degrees. For
				// example, 0.3927 rad becomes 22.5, which is formatted as "22.5" with at most two
				// decimals.
				float pitch = (float)(topPlatePitchPt.FindAngleToHorizontal() * 180.0 / Math.PI);

				float top_left_y = topPlatePitchPt[0].Y;
				float top_right_y = topPlatePitchPt[1].Y;

				row.PartPitchAng = String.Format("{0:0.##}", pitch);

				// End heights are written only for pitches of at least 0.01 degrees; flatter
				// plates keep zero.
				if (Math.Abs(pitch) >= 0.01f)
				{
					row.PartTopLeftY = ConvertUtils.ConvertDistanceToReportInternal(units, top_left_y);
					row.PartTopRightY = ConvertUtils.ConvertDistanceToReportInternal(units, top_right_y);
				}
			}
		}

		/// <summary>
		/// Sets PartLabel to "N/A" when there is no member, and otherwise to the wall's label for
		/// it, which may be null. Label geometry is attached only the first time a label is seen in
		/// the current wall; later rows with that label get empty arrays.
		/// </summary>
		void PopulatePartLabelInfo(ElevationRow row, IDisplayInWallCutList wallMember, IWoodWall wall)
		{
			row.PartLabel = "N/A";

			if (wallMember != null)
			{
				var useLabel = wall.GetCutListMemberLabel(wallMember);
				row.PartLabel = useLabel;
				row.LabelLineSegment = new Point[0];
				row.LabelLocation = new Point[0];

				// A label enters labelList even when no consolidated item matches it below, so a
				// later row with that label also gets no geometry.
				if (useLabel != null && !labelList.Contains(useLabel))
				{
					labelList.Add(useLabel);

					foreach (ConsolidatedMaterialListItem cmlItem in wall.MaterialListItems)
					{
						// Matching is case-insensitive, by comparing upper-cased text.
						if (useLabel.ToUpper() == cmlItem.Label.Text.ToUpper())
						{
							AddLabelInfo(row, cmlItem.Label, units); // added for label support
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Resolves label leader and location points in report units through WallUtils and stores
		/// them on any elevation-view row.
		/// </summary>
		public static void AddLabelInfo(IElevationViewDataRow row, ILabel label, Daldaren.Shared.Units units)
		{
			Point[] labelLineSegment; Point[] labelLocation;
			WallUtils.GetLabelInfo(label, units, out labelLineSegment, out labelLocation);

			row.LabelLineSegment = labelLineSegment;
			row.LabelLocation = labelLocation;
		}

		/// <summary>
		/// Uses the bounds of the first elevation polygon. Blocking types store their min Y
		/// relative to the wall's bottom-plate bottom, and VT plates store their min X relative to
		/// the bottom-plate start. Other types set neither value. For example, mnY 48 with a wall
		/// bottom of 0 gives 48.
		/// </summary>
		void PopulateBlockingOrVtpInfo(ElevationRow row, IWoodWallMember member, IWoodWall wall, float wBotHeight, float wBotStart)
		{
			if (member.IsLooseMember) return;

			PolygonN[] elevationPolys = (PolygonN[])member.GetElevationPolys(true).ToArray(typeof(PolygonN));
			elevationPolys[0].MakeClockwiseOrAntiClockwise(true);

			float mnX, mxX, mnY, mxY;
			elevationPolys[0].CalcBounds(out mnX, out mxX, out mnY, out mxY);

			switch (member.Type)
			{
				case MemberType.PlateBlocking:
				case MemberType.HdrBlocking2:
				case MemberType.SpanningBlock:
				case MemberType.NoggingBlock1:
				case MemberType.NoggingBlock2:
					row.PartBlockCenter = ConvertUtils.ConvertDistanceToReportInternal(units, mnY - wBotHeight);
					break;

				case MemberType.VTplate:
					row.PartVtpOffset = ConvertUtils.ConvertDistanceToReportInternal(units, mnX - wBotStart);
					break;
			}
		}

		/// <summary>
		/// Fills the wall-level row that CreateRow later copies into every part row. It covers job
		/// and level names, IDs, bundle info, holdbacks, stud data, dimensions, board footage,
		/// trenching, weight, nog heights and, for at most one wall per query, the rebate.
		/// </summary>
		void PopulateWallInfo(ElevationRow row, IWoodWall wall, IJobPortalEx jobPortal, string jobName, PanelSortOrder panelOrder)
		{
			row.Portal = jobPortal;
			row.JobName = jobName;
			row.LevelName = ((IEntity)wall.ContainingLevel).EntityName;
			row.WallName = ((IEntity)wall).EntityName;
			row.WallObj = wall;
			row.PanelUniqueID = wall.ID.ToString();
			row.MFBaseUnit = WallUtils.MFBaseUnitName(wall);
			row.MFRefUnit = WallUtils.MFReferenceUnitName(wall);

			string bundleName;
			string bundlePosition;
			string bundleUniqueID;

			// Bundle name, position and unique ID come back together. The position depends on the
			// panel sort order chosen in DoQuery.
			WallUtils.GetBundleInfo(wall, out bundleName, out bundlePosition, panelOrder, units, out bundleUniqueID);
			row.BundleUniqueID = bundleUniqueID;
			row.BundleName = bundleName;
			row.BundleMemberNumber = bundlePosition;

			row.WallHasSheathing = wall.Properties.SheathingProps.AutoSheathingActive;

			// Same rule as for sheets: zone holdbacks when present, and converted zero otherwise.
			if (wall.AutoSheetZone != null && wall.AutoSheetZone.AutoSheetZoneProps != null)
			{
				row.WallRightEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, wall.AutoSheetZone.AutoSheetZoneProps.RightEdgePanelHoldback);
				row.WallLeftEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, wall.AutoSheetZone.AutoSheetZoneProps.LeftEdgePanelHoldback);
				row.WallTopEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, wall.AutoSheetZone.AutoSheetZoneProps.TopEdgePanelHoldback);
				row.WallBotEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, wall.AutoSheetZone.AutoSheetZoneProps.BottomEdgePanelHoldback);
			}
			else
			{
				row.WallRightEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, 0);
				row.WallLeftEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, 0);
				row.WallTopEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, 0);
				row.WallBotEdgeHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, 0);
			}

			// Set remaining Wall Level info
			row.Stud1stStudLoc = ConvertUtils.ConvertDistanceToReportInternal(units, wall.CommonStudsComponent.FirstStudLocation);
			// The stud height comes from the first full-length stud found by GetStudHeight; it is
			// 0 when there is none.
			row.StudHeight = ConvertUtils.ConvertDistanceToReportInternal(units, GetStudHeight(wall));
			row.StudMaterial = wall.Properties.MaterialProperties.StudMaterialPicker.SelectedMaterialName;
			row.StudSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, wall.CommonStudsComponent.StudSpacing);
			row.IsFieldFramed = wall.IsFieldFramed;
			row.WallGUID = wall.ID.ToString();
			row.WallHeight = ConvertUtils.ConvertDistanceToReportInternal(units, (wall as Daldaren.Entity.IWall).VerticalLength);
			var cw = wall as Daldaren.Entity.CommonWall;
			row.WallLength = ConvertUtils.ConvertDistanceToReportInternal(units, cw.WallLength);
			row.WallProductionNotes = wall.Properties.ProductionNotes;
			row.WallSqrLength = ConvertUtils.ConvertDistanceToReportInternal(units, wall.SquareLength);
			row.WallThickNess = ConvertUtils.ConvertDistanceToReportInternal(units, wall.Thickness);
			row.WallBoardFoot = WallUtils.GetWallBoardFootage(wall);
			row.WallBoardFootActualLength = WallUtils.GetWallBoardFootage_ActualLength(wall);
			row.WallBoardFootSheathing = WallUtils.GetWallBoardFootage_Sheathing(wall);
			row.MeasureCrippleFrom = wall.AutoDimensionProps.DimensionFirstCrippleFrom;

			// Plate Trenching
			row.IsTrenched = wall.Properties.PlateTrenchingProps.EnableTrenching;
			row.TopPlateTrenchDepth = ConvertUtils.ConvertDistanceToReportInternal(units, wall.Properties.PlateTrenchingProps.TopPlateTrenchDepth);
			row.BotPlateTrenchDepth = ConvertUtils.ConvertDistanceToReportInternal(units, wall.Properties.PlateTrenchingProps.BotPlateTrenchDepth);

			// Shipping weight goes through mass conversion rather than distance conversion.
			row.Weight = ConvertUtils.ConvertMassToReportInternal(units, wall.TotalShippingWeight());

			// NOG Heights
			PopulateNogHeights(row, wall);

			// Rebate
			if (!haveOneRebateYet)
			{
				float rebateThickness = WallUtils.GetRebateThickness(wall);

				if (rebateThickness > 0)
				{
					row.RebateDistance = rebateThickness;
					haveOneRebateYet = true;
				}
			}
		}

		/// <summary>
		/// Collects one height per unique-height block group and drops exact duplicates. The
		/// heights are sorted ascending and written to Nog1Height through Nog8Height. Any heights
		/// beyond eight are dropped, and unused slots keep their copied values.
		/// </summary>
		void PopulateNogHeights(ElevationRow row, IWoodWall wall)
		{
			WallAutoDimensionProperties autoDim = wall.AutoDimensionProps;
			List<float> nogHeightList = new List<float>();

			foreach (var aGroup in wall.GetUniqueHeightBlockGroups())
			{
				// The height is measured from the group's first block, passed with the negative X
				// of that block's center segment start.
				float nogHeight = wall.GetBlockDimHeight(aGroup[0], -aGroup[0].CenterSegment.StartPoint.X, autoDim);

				// Duplicates are detected by exact float equality. For example, heights 48, 24 and
				// 48 reduce to [24, 48], giving Nog1 = 24 and Nog2 = 48.
				if ((nogHeightList.Contains(nogHeight)) == false)
				{
					nogHeightList.Add(nogHeight);
				}
			}

			// Sorted numerically to make the data more easily used.

			nogHeightList.Sort();

			// The loop bound caps output at eight slots, matching the cases below.
			for (int i = 0; i < nogHeightList.Count && i < 8; i++)
			{
				switch (i)
				{
					case 0:
						row.Nog1Height = ConvertUtils.ConvertDistanceToReportInternal(units, nogHeightList[i]);
						break;

					case 1:
						row.Nog2Height = ConvertUtils.ConvertDistanceToReportInternal(units, nogHeightList[i]);
						break;

					case 2:
						row.Nog3Height = ConvertUtils.ConvertDistanceToReportInternal(units, nogHeightList[i]);
						break;

					case 3:
						row.Nog4Height = ConvertUtils.ConvertDistanceToReportInternal(units, nogHeightList[i]);
						break;

					case 4:
						row.Nog5Height = ConvertUtils.ConvertDistanceToReportInternal(units, nogHeightList[i]);
						break;

					case 5:
						row.Nog6Height = ConvertUtils.ConvertDistanceToReportInternal(units, nogHeightList[i]);
						break;

					case 6:
						row.Nog7Height = ConvertUtils.ConvertDistanceToReportInternal(units, nogHeightList[i]);
						break;

					case 7:
						row.Nog8Height = ConvertUtils.ConvertDistanceToReportInternal(units, nogHeightList[i]);
						break;
				}
			}
		}

		// Obtain row to be filled with data. Simply copy a wall row, and add the data to the member row. 
		ElevationRow CreateRow(ElevationTable table, ElevationRow wallRow)
		{
			// The copy is cast with as, so the return value is an ElevationRow only when the table
			// produces one.
			ElevationRow row = table.GetNewCopiedRow(wallRow) as ElevationRow;

			// Labor values are copied separately, and only when the labor parameter was set for
			// this query.
			if (includeLaborWorkTypesParam)
			{
				ManagementDataProvider.CopyLaborRowInformation(row, wallRow);
			}

			return row;
		}
	}
}
