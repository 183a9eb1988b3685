/*
 * Builds the "Bundle_Master" report table, with one row for each bundle found under the supplied
 * parts. For each bundle it collects the stacked panels inside it and sums the wall length and
 * three board-footage measures over those whose entity is a wood wall. Dimensions and weight come
 * from the bundle's own properties. Each value is converted to report units, and a DrawingData
 * carrying the bundle ID and job portal is attached to the row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using Master_Bundle = LormeNix.Structure.Reporting.DataSets.DataSet.BundleMasterTable;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.General.Utils;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
    class BundleQuery : BaseQuery
    {
        public override string ReportingEngineKey
        {
            get
            {
                return "Bundle_Master";
            }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get
            {
                return new DataContextType[] { DataContextType.MasterReportsBundle };
            }
        }
        public override IReportingTable CreateTable()
        {
            return new Master_Bundle();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            Master_Bundle table = dataTable as Master_Bundle;
            // Get the static information
            IJob job;
            string connectionString;
            IJobPortalEx portal;
            JobUtils.GetJobInfo(out portal, out job, out connectionString);
            Units units = job.UnitConvert;

            EntityCollection bundles = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, typeof(IBundleEx)).Select(e => e.Item1));
            foreach (IBundleEx bundle in bundles)
            {
                BundleMasterRow existingBundleRow = new BundleMasterRow();

                // Get child panels
                EntityCollection children = bundle.GetAllEntitiesOfType(typeof(IStackedPanel), true);

                // Calc wall length and board footage
                IBundle stackBundle = bundle as IBundle;
                // These accumulators are declared inside the loop, so they restart at zero for
                // each bundle.
                float length = 0, boardFootage = 0, boardFootageActualLength = 0, boardFootageSheathing = 0;
                
                foreach (IStackedPanel child in children)
                {
                    // Only wall entities add to the length and board-footage totals, but every
                    // stacked child still counts toward PanelCount.
                    if (child.Entity is IWoodWall)
                    {
                        IWoodWall wall = child.Entity as IWoodWall;
                        // Wall length is read through a CommonWall cast, while the board-footage
                        // helpers take the IWoodWall.
                        length += (child.Entity as CommonWall).WallLength;
                        boardFootage += WallUtils.GetWallBoardFootage(wall);
                        boardFootageActualLength += WallUtils.GetWallBoardFootage_ActualLength(wall);
                        boardFootageSheathing += WallUtils.GetWallBoardFootage_Sheathing(wall);
                    }
                }
                
                // Board-footage totals go through the distance converter, as in the area query.
                existingBundleRow.BoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, boardFootage);
                existingBundleRow.BoardFootageActualLength = ConvertUtils.ConvertDistanceToReportInternal(units, boardFootageActualLength);
                existingBundleRow.BoardFootageSheathing = ConvertUtils.ConvertDistanceToReportInternal(units, boardFootageSheathing);
                existingBundleRow.Depth = ConvertUtils.ConvertDistanceToReportInternal(units, stackBundle.Properties.Depth);
                existingBundleRow.DriverInstructions = bundle.DriverInstructions;
                existingBundleRow.Height = ConvertUtils.ConvertDistanceToReportInternal(units, stackBundle.Properties.Height);
                existingBundleRow.ID = bundle.ID;
                // Holds only the bundle's ID and the portal, not any rendered image.
                DrawingData dc = new DrawingData(bundle, portal);
                existingBundleRow.ImageData = dc;
                existingBundleRow.LevelID = bundle.ContainingLevel.ID;
                existingBundleRow.MFRefUnitID = bundle.ContainedInReferenceUnit ? bundle.ContainingReferenceUnit.ID : Guid.Empty;
                existingBundleRow.Name = bundle.EntityName;
                existingBundleRow.PanelCount = children.Count;
                // Guid.Empty is used when the bundle's parent is not an IEntity.
                existingBundleRow.ParentID = bundle.Parent is IEntity ? (bundle.Parent as IEntity).ID : Guid.Empty;
                existingBundleRow.TotalWallLength = ConvertUtils.ConvertDistanceToReportInternal(units, length);
                // Weight includes the additional weight and goes through the mass conversion.
                existingBundleRow.Weight = ConvertUtils.ConvertMassToReportInternal(units, stackBundle.Properties.Weight + stackBundle.Properties.AdditionalWeight);
                existingBundleRow.Width = ConvertUtils.ConvertDistanceToReportInternal(units, stackBundle.Properties.Width);
                
                table.Add(existingBundleRow);
            }
        }
    }

    /// <summary>
    /// Immutable pair of an entity ID and a job portal, both set once in the constructor and only
    /// read afterwards through the properties.
    /// </summary>
    class DrawingData
    {
        private readonly Guid modelID;
        private readonly IJobPortalEx portal;

        public IJobPortalEx Portal
        {
            get
            {
                return portal;
            }
        }

        public Guid ModelID
        {
            get
            {
                return modelID;
            }
        }

        public DrawingData(IEntity ent, IJobPortalEx portal)
        {
            this.modelID = ent.ID;
            this.portal = portal;
        }
    }
}
