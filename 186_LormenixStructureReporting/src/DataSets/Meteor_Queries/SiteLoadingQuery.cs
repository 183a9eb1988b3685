/*
 * Fills the SiteLoadingAngleOfRotation report table from the job's angle-of-rotation entity.
 * DoQuery searches the supplied parts for IAngleOfRotationEx entities and, when any exist, copies
 * the first one's totals into a single row. The key it returns matches the DataSetName of the
 * SiteLoadingAngleOfRotation creator, and each query adds at most one row to the table it creates.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.EntityManager.Job;
using Daldaren.EntityManager.References;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.LateralAnalysis;
using Daldaren.Shared;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.DataSets.DataSet;


namespace LormeNix.Structure.Reporting.DataSets.Meteor_Queries
{
    public class SiteLoadingQuery : BaseQuery
    {
        private Units units = UnitsFactory.DefaultInstance;

        public override string ReportingEngineKey
        {
            get { return "SiteLoadingAngleOfRotation"; }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get
            {
                return new DataContextType[]
                {
                    DataContextType.WrittenTable
                };
            }
        }

        public override IReportingTable CreateTable()
        {
            return new SiteLoadingAngleOfRotationTable();
        }

        /// <summary>
        /// Every field is compared except Drawable, which holds the entity object itself rather
        /// than a plain value.
        /// </summary>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            Elevation_View_DrawingRow row = new Elevation_View_DrawingRow();

            if (fieldName == "Drawable")
                return false;

            return true;
        }

        protected override void DoQuery(IReportingTable table, IEnumerable<DataContextPart> allParts)
        {
            var angleOfRotationList = JobUtils.GetEntitiesFromParent(allParts, typeof(IAngleOfRotationEx));
            // With no such entity the table stays empty. When there are several, only the first
            // one's Item1 is read.
            if (angleOfRotationList.Any())
            {
                IAngleOfRotationEx angleOfRotation = angleOfRotationList.First().Item1 as IAngleOfRotationEx;

                //Create row for AngleOfRotation
                var newAngle = new SiteLoadingAngleOfRotationRow();
                // The entity itself becomes the Drawable, and its total mass, area and mass per
                // area are copied as read.
                newAngle.Drawable = angleOfRotation;
                newAngle.Mass = angleOfRotation.TotalMass;
                newAngle.Area = angleOfRotation.TotalArea;
                newAngle.MassPerArea = angleOfRotation.TotalMassPerArea;
                table.Add(newAngle);
            }
        }
    }
}
