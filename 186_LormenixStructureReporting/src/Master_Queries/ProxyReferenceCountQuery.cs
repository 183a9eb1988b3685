using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.DataSets.DataSet.Common;
using Daldaren.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared;
using Daldaren.Entity;
using Daldaren.Shared.Common;
using Daldaren.Entity.Mapping;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.EntityManager;
using Daldaren.EntityManager.References;
using Daldaren.Settings;

namespace LormeNix.Structure.Reporting.Master_Queries
{
    /// <summary>
    /// This report will grab data regarding proxy references for a given job.
    /// </summary>
    public class ProxyReferenceCountQuery : BaseQuery
    {
        public override string ReportingEngineKey
        {
            get
            {
                return "ProxyReferenceCountQuery";
            }
        }
        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get { return new DataContextType[] { DataContextType.Job }; }
        }

        public override IReportingTable CreateTable()
        {
            return new ReferencesDataTable();
        }

        /// <summary>
        /// Returns the cached rows if this job has already been read, otherwise reads the job's references and creates the rows.
        /// </summary>
        /// <param name="dataTable">This table will have rows added to it</param>
        /// <param name="allParts">The parts of the data context</param>
        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            var proxyTable = (ReferencesDataTable)dataTable;
            IJobPortalEx portal;
            IJob modelJob;
            string parentID;
            JobUtils.GetJobInfo(out portal, out modelJob, out parentID);

            // The cache key joins the job ID and the query type, so each job is read once per
            // query type while the cache is kept.
            string keyToUse = String.Format("{0} {1}", modelJob.ID.ToString(), this.GetType().ToString());
            if (CachedObjects.ContainsKey(keyToUse))
            {
                foreach (ReferencesDataRow row in ((ReferencesDataTable)CachedObjects[keyToUse]).DataRows)
                {
                    // Cached rows are copied before adding, so this table never shares row objects
                    // with the cached table.
                    proxyTable.Add(new ReferencesDataRow(row));
                }
            }
            else
            {
                ReadJobAndCreateRows(modelJob, proxyTable, keyToUse, portal);
            }
        }

        /// <summary>
        /// Counts the entities in the referenced jobs that the job's proxy entities point to, adds a row per entity and caches the table.
        /// </summary>
        /// <param name="job">The job to read</param>
        /// <param name="table">The table that we will add rows to</param>
        /// <param name="keyToUse">The handle for our caching system</param>
        /// <param name="jobPortal">The portal of the job</param>
        private void ReadJobAndCreateRows(IJob job, ReferencesDataTable table, string keyToUse, IJobPortalEx jobPortal)
        {
            Dictionary<Guid, Tuple<string, int>> proxyToCount = new Dictionary<Guid, Tuple<string, int>>();
            EntityCollection referenceJobs = job.Entities.GetAllEntitiesOfType(typeof(JobReferenceEntity), true);
            EntityCollection proxyEntities = job.Entities.GetAllEntitiesOfType(typeof(ProxyEntityBase), true);

            // Option IDs on the proxies' parent levels are collected without duplicates and passed
            // on when the referenced jobs are resolved.
            var blacklistedOptions = proxyEntities.Cast<ProxyEntityBase>()
                .Where(p => p.ParentLevelRef?.Properties?.OptionIDs != null)
                .SelectMany(p =>
                {
                    return p.ParentLevelRef.Properties.OptionIDs;
                });

            HashSet<Guid> blacklistedGuids = new HashSet<Guid>();

            foreach (var item in blacklistedOptions)
            {
                if (!blacklistedGuids.Contains(item))
                {
                    blacklistedGuids.Add(item);
                }
            }

            // The same variable is reused for each reference and passed by ref to the lookup.
            IJob referencedJob = null;
            foreach (JobReferenceEntity reference in referenceJobs)
            {
                if (ReferencesManager.TryGetReferenceJob(jobPortal, reference, ref referencedJob, blacklistedGuids))
                {
                    EntityCollection howFailed = new EntityCollection();

                    foreach (ProxyEntityBase proxyEntity in proxyEntities)
                    {
                        // A proxy is looked up in each referenced job in turn. Proxies found are
                        // counted, and only the unresolved ones are carried on to the next
                        // reference, so no proxy is counted twice.
                        IEntity owned = referencedJob.FindChildEntity(proxyEntity.ProxiedEntityID, true);

                        if (owned != null)
                        {
                            // Labels are found but not counted, and they are also not kept for
                            // later references.
                            if (!(owned is ILabel))
                            {
                                AddEntity(proxyToCount, owned);
                            }
                        }
                        else
                        {
                            howFailed.Add(proxyEntity);
                        }
                    }
                    proxyEntities = howFailed;
                }
            }

            foreach (Guid id in proxyToCount.Keys)
            {
                ReferencesDataRow currentRow = new ReferencesDataRow();
                currentRow.EntityID = id;
                currentRow.EntityName = proxyToCount[id].Item1;
                currentRow.Count = proxyToCount[id].Item2;
                table.Add(currentRow);
            }

            // The filled table itself is stored under the key, and later queries copy their rows
            // from it.
            CachedObjects.Add(keyToUse, table);
        }

        /// <summary>
        /// Adds an Entity to the table if we haven't already, otherwise updates the existing row
        /// </summary>
        /// <param name="mapping">The mapping, to check if there's an object already there</param>
        /// <param name="entity">The entity to add to the mapping</param>
        private void AddEntity(Dictionary<Guid, Tuple<string, int>> mapping, IEntity entity)
        {
            // Counts how many proxies resolve to the same entity. The name is taken from the most
            // recent hit, and three hits give a count of 3.
            int currentCount;

            if (mapping.ContainsKey(entity.ID))
            {
                currentCount = mapping[entity.ID].Item2;
            }
            else
            {
                currentCount = 0;
            }
            currentCount++;

            var nameCountTuple = new Tuple<string, int>(entity.EntityName, currentCount);
            mapping[entity.ID] = nameCountTuple;
        }

        /// <summary>
        /// Grabs the job if it's already open, otherwise it'll open it from the disk.
        /// </summary>
        /// <param name="path">The file path of the job on the disk</param>
        /// <returns>The job at the file path</returns>
        Dictionary<string, IJob> externalJobCache = new Dictionary<string, IJob>();
        /// <summary>
        /// Keeps one opened job per path for the life of this query object, and the lock file is
        /// not ignored when a job is opened.
        /// </summary>
        private IJob OpenJob(string path)
        {
            if (!externalJobCache.ContainsKey(path))
            {
                var ojOptions = new Daldaren.ServiceInterfaces.OpenJobOptions()
                {
                    IsLockFileIgnored = false,
                    JobStyle =  LormeNix.Settings.JobApplicationStyle.FramedEngineering
                };
                IJob job = Daldaren.ServiceManager.JobManager.OpenJob(null, null, path, ojOptions);
                externalJobCache.Add(path, job);
            }
            return externalJobCache[path];
        }
    }
}
