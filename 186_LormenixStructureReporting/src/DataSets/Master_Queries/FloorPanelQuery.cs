/*
 * Builds the floor panel master report, with one row per floor panel found under the given parts.
 * Each row is filled in two steps. FillGeometricInformation reads weight, sheathing and spacing
 * from the panel's properties and its parent floor container. FillGeneralInformation then adds
 * identity, level and area. Measured values pass through ConvertUtils with the default Units
 * instance held in _units, and ShouldFieldBeCompared leaves the panel's ID string out of
 * comparisons.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.Panel.Utils;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
    public class FloorPanelQuery : BaseQuery
    {
        /// <summary>
        /// Returns false only for PanelUniqueID, the panel's ID string, and true for every other
        /// field whatever newJob is.
        /// </summary>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            var row = new FloorPanelMasterRow();
            if (fieldName == "PanelUniqueID")
            {
                return false;
            }
            return true;
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            FloorPanelMasterTable dataSet = dataTable as FloorPanelMasterTable;

            IJob job;
            string ratingAgencyName;
            IJobPortalEx jobPortal;
            JobUtils.GetJobInfo(out jobPortal, out job, out ratingAgencyName);

            foreach (var floorPanelEntity in JobUtils.GetEntitiesFromParent(allParts, new[] { typeof(IFloorPanel) }))
            {
                IFloorPanel floorPanel = (IFloorPanel)floorPanelEntity.Item1;
                FloorPanelMasterRow row = new FloorPanelMasterRow();

                // Item2 of the tuple is the portal that FillGeneralInformation stores on the row.
                FillGeometricInformation(row, floorPanel, job, floorPanelEntity.Item2);
                FillGeneralInformation(row, floorPanel, floorPanelEntity.Item2);

                dataSet.Add(row);
            }
        }

        private void FillGeneralInformation(FloorPanelMasterRow row, IFloorPanel panel, IJobPortalEx jobPortal)
        {
            row.PanelUniqueID = panel.ID.ToString();
            row.Portal = jobPortal;
            row.PanelObj = panel;

            row.Label = panel.EntityName;
            row.Level = panel.ContainingLevel.Name;
            row.LevelID = panel.ContainingLevel.ID;
            // ReportablePanelArea is converted into the report's internal area unit.
            row.PanelArea = ConvertUtils.ConvertAreaToReportInternal(_units, panel.ReportablePanelArea);
            row.ThisRow = row;
        }

        private void FillGeometricInformation(FloorPanelMasterRow row, IFloorPanel panel, IJob job, IJobPortalEx jobPortal)
        {
            // Weight is read by casting the panel to FloorPanelEntity. Sheathing and spacing are
            // read by casting the parent to IAddinFloorContainer, which gives its deck material
            // name and its converted GetSpacing value.
            row.Weight = ConvertUtils.ConvertMassToReportInternal(_units, ((panel as FloorPanelEntity).Properties).PanelShippingWeight);
            row.Sheathing = (panel.Parent as IAddinFloorContainer).DeckMaterial.Name;
            row.Spacing = ConvertUtils.ConvertDistanceToReportInternal(_units, (panel.Parent as IAddinFloorContainer).GetSpacing());
        }

        public override IReportingTable CreateTable()
        {
            return new FloorPanelMasterTable();
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get { return new[] { DataContextType.Odf }; }
        }

        public override string ReportingEngineKey
        {
            get { return "FloorPanel_Master"; }
        }

        /// <summary>
        /// Supplies the unit conversions in both fill methods.
        /// </summary>
        private Units _units = UnitsFactory.DefaultInstance;
    }
}
