/*
 * Builds the floor panel items report: for each floor panel under the given parts it counts the
 * panel's members by entity name and adds one row per distinct name with that count. Members are
 * the panel's associated entities, with accessory containers replaced by their contents, plus the
 * decking sheets in the panel's decking region. The first entity seen under a name is kept as its
 * representative and later supplies the row's label and item type. As a result, entities of
 * different types that share a name collapse into one row. FillGeneralInformation then adds the
 * panel, floor container and level columns.
 */
using System.Collections.Generic;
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
    public class FloorPanelItemsQuery : BaseQuery
    {
        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            FloorPanelItemsTable dataSet = dataTable as FloorPanelItemsTable;

            IJob job;
            string ratingAgencyName;
            IJobPortalEx jobPortal;
            JobUtils.GetJobInfo(out jobPortal, out job, out ratingAgencyName);

            // Item2 of each tuple supplies the portal stored on every row produced for that panel.
            foreach (var floorPanelEntity in JobUtils.GetEntitiesFromParent(allParts, new[] { typeof(IFloorPanel) }))
            {
                IFloorPanel floorPanel = (IFloorPanel)floorPanelEntity.Item1;

                // Maps an entity name to its representative entity and count, rebuilt for each
                // panel so counts never mix across panels. Example: two associated joists named J1
                // and a container holding three accessories named A give J1 with 2 and A with 3.
                Dictionary<string, KeyValuePair<IEntity, int>> floorPanelMemberTypes = new Dictionary<string, KeyValuePair<IEntity, int>>();
                foreach (IEntity floorPanelMember in floorPanel.AssociatedEntities)
                {
                    // A container is not counted itself; each entity it holds is counted instead.
                    if (floorPanelMember is IAddinCommonAccessoryContainer)
                    {
                        foreach (IEntity floorPanelAccessory in ((IAddinCommonAccessoryContainer)floorPanelMember).Entities)
                        {
                            if (floorPanelMemberTypes.TryGetValue(floorPanelAccessory.EntityName, out var panelMemberQuantity))
                            {
                                // Keeps the entity stored first under this name and only raises
                                // the count.
                                floorPanelMemberTypes[floorPanelAccessory.EntityName] = new KeyValuePair<IEntity, int>(panelMemberQuantity.Key, panelMemberQuantity.Value + 1);
                            }
                            else
                            {
                                floorPanelMemberTypes[floorPanelAccessory.EntityName] = new KeyValuePair<IEntity, int>(floorPanelAccessory, 1);

                            }
                        }
                    }
                    else
                    {
                        if (floorPanelMemberTypes.TryGetValue(floorPanelMember.EntityName, out var panelMemberQuantity))
                        {
                            floorPanelMemberTypes[floorPanelMember.EntityName] = new KeyValuePair<IEntity, int>(panelMemberQuantity.Key, panelMemberQuantity.Value + 1);
                        }
                        else
                        {
                            floorPanelMemberTypes[floorPanelMember.EntityName] = new KeyValuePair<IEntity, int>(floorPanelMember, 1);
                        }
                    }
                }

                var deckingRegion = floorPanel.DeckingRegion;
                // A panel without a decking region contributes only its associated members.
                if (deckingRegion != null)
                {
                    foreach (IEntity entity in deckingRegion.Entities)
                    {
                        // Only decking sheets are counted from the region; any other entity in it
                        // is skipped.
                        if (entity is IDeckingSheet)
                        {
                            if (floorPanelMemberTypes.TryGetValue(entity.EntityName, out var panelMemberQuantity))
                            {
                                floorPanelMemberTypes[entity.EntityName] = new KeyValuePair<IEntity, int>(panelMemberQuantity.Key, panelMemberQuantity.Value + 1);
                            }
                            else
                            {
                                floorPanelMemberTypes[entity.EntityName] = new KeyValuePair<IEntity, int>(entity, 1);
                            }
                        }
                    }
                }

                // Emits one row per distinct name, carrying the representative entity and its
                // total.
                foreach (var floorPanelMemberType in floorPanelMemberTypes)
                {
                    KeyValuePair<IEntity, int> memberTypeToReport = floorPanelMemberType.Value;
                    FloorPanelItemsRow row = new FloorPanelItemsRow();
                    FillGeneralInformation(row, floorPanel, floorPanelEntity.Item2, memberTypeToReport.Key, memberTypeToReport.Value);
                    dataSet.Add(row);
                }
            }
        }

        private void FillGeneralInformation(FloorPanelItemsRow row, IFloorPanel floorPanel, IJobPortalEx jobPortal, IEntity floorPanelMember, int memberQuantity)
        {
            row.Portal = jobPortal;
            row.ThisRow = row;

            // The label text is preferred when the member carries a non-null label; otherwise the
            // entity name is used.
            row.ItemLabel = floorPanelMember is IEntityLabel && ((IEntityLabel)floorPanelMember).Label != null ? ((IEntityLabel)floorPanelMember).Label.Text : floorPanelMember.EntityName;

            // The type checks run in order, so the first matching interface decides the type, and
            // anything that matches none is reported as Entity.
            if (floorPanelMember is IFloorTruss)
            {
                row.ItemType = "Floor Truss";
            }
            else if (floorPanelMember is IDeckingSheet)
            {
                row.ItemType = "Decking Sheet";
            }
            else if (floorPanelMember is IFloorJoist)
            {
                row.ItemType = "Floor Joist";
            }
            else if (floorPanelMember is IBlockingPanel)
            {
                row.ItemType = "Blocking";
            }
            else
            {
                row.ItemType = "Entity";
            }

            // The count is narrowed to short.
            row.ItemQuantity = (short)memberQuantity;

            // The floor container is looked up by type through FindParent and cast directly; its
            // label and ID fill the container columns.
            IFloorContainer floorContainer = (IFloorContainer)floorPanel.FindParent(typeof(IFloorContainer));

            row.PanelLabel = floorPanel.EntityName;
            row.PanelID = floorPanel.ID;

            ILabelProperties floorLabel = floorContainer.Label;
            row.FloorContainerLabel = floorLabel.Text;
            row.FloorContainerID = floorContainer.ID;
            row.Level = floorPanel.ContainingLevel.Name;
            row.LevelID = floorPanel.ContainingLevel.ID;
        }

        public override IReportingTable CreateTable()
        {
            return new FloorPanelItemsTable();
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get { return new[] { DataContextType.Odf }; }
        }

        public override string ReportingEngineKey
        {
            get { return "FloorPanelItems"; }
        }

        private Units _units = UnitsFactory.DefaultInstance;
    }
}
