using System.Linq;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;

// The job's material list manager, which no part held: written from its callers (part 020's print,
// report and model mirror commands, the services' cost update, part 186's material reports).
namespace Daldaren.EntityManager
{
    /// <summary>
    /// The job's material list manager: builds the job's material lists anew before a command reads
    /// them, and gives the material reports the job's settings and tables.
    /// </summary>
    public class MaterialListManager : EntityManagerBase, IMaterialListManager
    {
        public MaterialListManager(IJobPortalEx jobPortal) : base(jobPortal)
        {
        }

        /// <summary>
        /// Remakes the rows of each of the job's material lists from their entries.
        /// </summary>
        public void RefreshMaterialLists()
        {
            foreach (MaterialListBase list in JobPortal.Job.GetAllEntitiesOfType(typeof(MaterialListBase), true))
                list.Refresh();
        }

        /// <summary>
        /// The lists are made anew, reading their entries as they are priced now.
        /// </summary>
        public void UpdateCosts()
        {
            RefreshMaterialLists();
        }

        /// <summary>
        /// The report's settings: the job keeps no material list settings of its own to merge in.
        /// </summary>
        public IMaterialInclusionProperties MergeProperties(IMaterialInclusionProperties properties)
        {
            return properties;
        }

        /// <summary>
        /// The report tables the job's managers give for the entities and the entities they hold.
        /// </summary>
        public ReportTableCollection GetReportingDataForEntities(EntityCollection entities, bool allLevels, bool consolidate, LormeNix.DisplayProperties.IPropertiesBase properties)
        {
            var tables = new ReportTableCollection();
            foreach (IEntity entity in entities)
            {
                tables.Add(GetReportingTables(entity));
                foreach (IEntity held in (entity as IEntityContainer)?.GetAllEntitiesOfType(typeof(IEntity), true) ?? new EntityCollection())
                    tables.Add(GetReportingTables(held));
            }
            return tables;
        }

        /// <summary>
        /// The report tables the job's managers give for the plan view material list.
        /// </summary>
        public ReportTableCollection GetReportingTables(IPlanViewMaterialList planViewMaterialList)
        {
            return GetReportingTables((IEntity)planViewMaterialList);
        }

        private ReportTableCollection GetReportingTables(IEntity entity)
        {
            var tables = new ReportTableCollection();
            foreach (ReportTableCollection given in JobPortal.Managers.OfType<EntityManagerBase>().Select(manager => manager.GetReportingDataForEntity(entity)).Where(given => given != null))
                tables.Add(given);
            return tables;
        }
    }
}
