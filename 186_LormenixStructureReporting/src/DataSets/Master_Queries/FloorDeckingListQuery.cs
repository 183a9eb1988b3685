/*
 * Builds the floor decking list report table: it gathers the floor decking sheets under the given
 * parts, groups matching sheets and adds one row per group. DoQuery first walks every sheet once,
 * raising two running maximum dimensions and placing the sheet in a group. Rows are filled only
 * after that loop, so every row receives the same final maxima. A group's first sheet supplies all
 * row data except the count. FindPanelForSheet links a sheet to its floor panel, both to decide
 * grouping and to fill the panel columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
    public class FloorDeckingListQuery : BaseQuery
    {
        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            FloorDeckingListMasterTable dataSet = dataTable as FloorDeckingListMasterTable;

            IJob job;
            string ratingAgencyName;
            IJobPortalEx jobPortal;
            JobUtils.GetJobInfo(out jobPortal, out job, out ratingAgencyName);

            // Only the first item of each returned tuple is kept, and the loop below visits only
            // what remains after filtering this collection by IFloorDeckingSheet.
            var floorEntities = new EntityCollection(
                JobUtils.GetEntitiesFromParent(allParts, new[] { typeof(IFloorDeckingSheet), typeof(IFloorPanel) })
                .Select(e => e.Item1));
            // Panels come from the whole job rather than from the given parts, so a sheet can be
            // matched to a panel outside the report's selection.
            EntityCollection allFloorPanels = EntityEnumerableUtilities.GetAllEntitiesOfType(job, typeof(IFloorPanel), true);

            // Starting values for the running maxima; each sheet's measured height and width can
            // only raise them, never lower them.
            float inchTol = Units.TolTwelveInchToInternal * 4f;
            float inchTol2 = Units.TolTwelveInchToInternal * 8f;

            Mask sheetMask = new Mask();
            var labelGroups = new List<List<IFloorDeckingSheet>>();
            foreach (IFloorDeckingSheet deckingSheet in floorEntities.Filter(false, new[] { typeof(IFloorDeckingSheet) }))
            {
                float sheetWidth, sheetHeight;
                // Only the sizes written to sheetWidth and sheetHeight are used here; the limits
                // passed in are the maxima seen so far, so they depend on the order the sheets are
                // visited.
                deckingSheet.DrawDimensionedSheetPolygon(null, sheetMask, sheetMask, sheetMask, sheetMask, 0f, true, inchTol, inchTol2, out sheetWidth, out sheetHeight, false);
                inchTol = Math.Max(inchTol, sheetHeight);
                inchTol2 = Math.Max(inchTol2, sheetWidth);

                bool foundGroupWithSameLabel = false;
                List<IFloorDeckingSheet> pickedLabelGroup = null;
                // A sheet with no panel gets null, and null equals null in the comparison below,
                // so sheets without a panel that agree on every other key share a group.
                IFloorPanel floorPanel = FindPanelForSheet(deckingSheet, allFloorPanels);
                // Linear search of the existing groups, comparing against each group's first sheet
                // and looking up that sheet's panel again on every comparison. Example: two sheets
                // labelled A on the same level, floor and panel join one group, while a third A on
                // another level starts a new one.
                foreach (var labelGroup in labelGroups)
                {
                    IFloorDeckingSheet deckingSheetInGroup = labelGroup[0];
                    IFloorPanel floorPanelInGroup = FindPanelForSheet(deckingSheetInGroup, allFloorPanels);
                    // The level is compared by ID, while the parent floor is compared with ==.
                    if (deckingSheetInGroup.Label.Text == deckingSheet.Label.Text &&
                        deckingSheetInGroup.ContainingLevel.ID == deckingSheet.ContainingLevel.ID &&
                        deckingSheetInGroup.ParentFloor == deckingSheet.ParentFloor &&
                        floorPanelInGroup == floorPanel)
                    {
                        foundGroupWithSameLabel = true;
                        pickedLabelGroup = labelGroup;
                        break;
                    }
                }

                if (!foundGroupWithSameLabel)
                {
                    labelGroups.Add(new List<IFloorDeckingSheet>() { deckingSheet });
                }
                else
                {
                    pickedLabelGroup.Add(deckingSheet);
                }
            }

            // Runs after all sheets are grouped, so inchTol and inchTol2 now hold the maxima over
            // every sheet.
            foreach (var labelGroup in labelGroups)
            {
                FloorDeckingListMasterRow row = new FloorDeckingListMasterRow();
                FillGeneralInformation(row, labelGroup, jobPortal, inchTol, inchTol2, allFloorPanels);
                dataSet.Add(row);
            }
        }

        /// <summary>
        /// Returns the first panel in collection order that either recognises the sheet as its
        /// decking sheet or lists it among its associated entities, or null when none does.
        /// </summary>
        private IFloorPanel FindPanelForSheet(IFloorDeckingSheet deckingSheet, EntityCollection allPanels)
        {
            IFloorPanel panelForSheet = null;
            foreach (IFloorPanel panel in allPanels)
            {
                if (panel.IsMyDeckingSheet(deckingSheet) || panel.AssociatedEntities.Contains(deckingSheet))
                {
                    panelForSheet = panel;
                    break;
                }
            }
            return panelForSheet;
        }

        /// <summary>
        /// Fills one row from the group's first sheet; the group itself contributes only its size,
        /// stored as Quantity after a cast to short.
        /// </summary>
        private void FillGeneralInformation(FloorDeckingListMasterRow row, List<IFloorDeckingSheet> labelGroup, IJobPortalEx jobPortal, float maxSheetWidth, float maxSheetLength, EntityCollection allPanels)
        {
            IFloorDeckingSheet deckingSheet = labelGroup[0];

            row.DeckingSheetUniqueID = deckingSheet.ID.ToString();
            row.Portal = jobPortal;
            row.DeckingSheetObj = deckingSheet;
            row.ThisRow = row;

            row.Label = deckingSheet.EntityName;
            row.Material = deckingSheet.Material.SelectedMaterialName;
            row.Quantity = (short)labelGroup.Count;
            row.DeckingSheetMaxLength = maxSheetLength;
            row.DeckingSheetMaxWidth = maxSheetWidth;

            float width, height;
            Mask mask = new Mask();
            float increment = Units.TolElevenQuarterInchToInternal;
            // The sheet is drawn again with the final maxima and a fixed increment; the returned
            // width becomes PolygonLength and height becomes PolygonWidth, and both are checked
            // against the material below.
            deckingSheet.DrawDimensionedSheetPolygon(null, mask, mask, mask, mask, increment, true, maxSheetWidth, maxSheetLength, out width, out height, false);

            // A non-rectangular polygon is an odd shaped sheet. A rectangle counts as a full sheet
            // only when a sheet material exists, its Length matches width and its ActualWidth
            // matches height within Units.ToleranceDistance; otherwise it is reduced. Example: a
            // rectangle whose width equals the material Length but whose height is shorter than
            // ActualWidth is a reduced sheet.
            if (deckingSheet.SheetPolygon.IsRectangular(Units.ToleranceDistance))
            {
                var sheetMaterial = deckingSheet.Material.SelectedInstanceMaterial as Daldaren.Materials.ISheetMaterial;
                if (sheetMaterial != null &&
                    sheetMaterial.Length.IsEqual(width, Units.ToleranceDistance) &&
                    ((Daldaren.Materials.IMaterial)sheetMaterial).ActualWidth.IsEqual(height, Units.ToleranceDistance))
                {
                    row.DeckingSheetImageShapeType = "Full sheet";
                }
                else
                {
                    row.DeckingSheetImageShapeType = "Reduced sheet";
                }
            }
            else
            {
                row.DeckingSheetImageShapeType = "Odd shaped sheet";
            }

            row.PolygonWidth = UnitsFactory.DefaultInstance.DistanceToSuite(height);
            row.PolygonLength = UnitsFactory.DefaultInstance.DistanceToSuite(width);

            IFloorPanel floorPanel = FindPanelForSheet(deckingSheet, allPanels);
            // A sheet without a panel gets an empty panel label and Guid.Empty instead of panel
            // values.
            if (floorPanel == null)
            {
                row.PanelLabel = string.Empty;
                row.PanelID = Guid.Empty;
            }
            else
            {
                row.PanelLabel = floorPanel.EntityName;
                row.PanelID = floorPanel.ID;
            }

            // FloorContainerID and LevelID hold for every sheet in the group, because the parent
            // floor and level ID are part of the grouping key.
            ILabelProperties floorLabel = deckingSheet.ParentFloor.Label;
            row.FloorContainerLabel = floorLabel.Text;
            row.FloorContainerID = deckingSheet.ParentFloor.ID;
            row.Level = deckingSheet.ContainingLevel.Name;
            row.LevelID = deckingSheet.ContainingLevel.ID;
        }

        public override IReportingTable CreateTable()
        {
            return new FloorDeckingListMasterTable();
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get { return new[] { DataContextType.Odf }; }
        }

        public override string ReportingEngineKey
        {
            get { return "FloorDeckingList_Master"; }
        }

        private Units _units = UnitsFactory.DefaultInstance;
    }
}
