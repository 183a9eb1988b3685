/*
 * Links trusses read from a file to a job's modeled trusses, producing a multimap from each truss
 * to the model IDs it should drive. MapTrusses looks up the job that owns the container through
 * JobDAC, then walks the list once. It matches each truss by ID first and by consolidation code
 * second. Each pairing goes into the returned map and, when the job is found, into the job's own
 * truss map. The CreateWrapperJob overloads are separate and only pass job settings to JobDAC to
 * add a new job.
 */
using System;
using System.Linq;
using LormeNix.Engineering.JobManager;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using LormeNix.Truss;

namespace LormeNix.TrussDesignEngine.TrussSerialization
{
    public class TrussMapper
    {
        public bool CreateWrapperJob(ISettingsContainer<ICommonJobSettings> jobSettingsContainer, JobCleanupInformation jobCleanupInformation)
        {
            return CreateWrapperJob(jobSettingsContainer, null, jobCleanupInformation);
        }
        
        /// <summary>
        /// Returns whatever JobDAC.AddNewJob reports; nothing in this class changes.
        /// </summary>
        public bool CreateWrapperJob(ISettingsContainer<ICommonJobSettings> jobSettingsContainer, JobManSettings.IJob globalJob, JobCleanupInformation jobCleanupInformation)
        {
            return JobDAC.AddNewJob(jobSettingsContainer, globalJob, jobCleanupInformation);
        }


        public MultiMap<LormeNix.TrussBase.ITruss, Guid> MapTrusses(LormeNix.TrussBase.ITrussList list, IModeledTrussContainer jobTrussContainer)
        {
            // The job is passed on as found; AddTrussesToJob checks it for null, and in that case
            // fills only the returned map.
            var owningJob = JobDAC.GetJob(jobTrussContainer.ContainerId);

            var trussMap = new MultiMap<LormeNix.TrussBase.ITruss, Guid>();

            AddTrussesToJob(list, jobTrussContainer, owningJob, trussMap, true);

            return trussMap;
        }

        private void AddTrussesToJob(LormeNix.TrussBase.ITrussList list, IModeledTrussContainer jobTrussContainer, JobContainer job, MultiMap<LormeNix.TrussBase.ITruss, Guid> map, bool doAfterLoadProcessing)
        {
            // Built into a list once, because the loop below queries the models several times for
            // each truss.
            var jobModels = jobTrussContainer.AllModeledTrusses().ToList();
           

            foreach (var trussBaseTruss in list)
            {
                // Entries that are not the concrete LormeNix.Truss.Truss type are skipped and
                // never appear in the map.
                var truss = trussBaseTruss as LormeNix.Truss.Truss;

                if (truss != null)
                {
                    IModeledTruss modeledTruss = jobModels.FirstOrDefault(t => t.ID == truss.ID);

                    if (modeledTruss == null)
                    {
                        // This fallback runs only when the ID finds no model and the job has
                        // models. It takes the production model whose consolidation code equals
                        // the truss name.
                        if (jobModels.Any())
                        {
                            //Check if truss is in job before adding this truss (in case it was a revision of a different truss)
                            modeledTruss = jobModels.Where(m => m.ConsolidationCode == truss.Name).
                                FirstOrDefault(m => m.IsProductionTruss);

                            if (modeledTruss != null)
                            {
                                //Set ID to match the existing model in case we need it
                                truss.ID = modeledTruss.ID;
                                // The ID list is replaced, not appended to, so afterwards it holds
                                // only the adopted model ID.
                                truss.IDList = new TrussIDList();
                                truss.IDList.Add(modeledTruss.ID);
                            }
                        }
                    }
                   
                    bool addTruss = true;
                    
                    //Special consideration for descriptive named trusses
                    //Only include the ID for the first truss in a consolidated group
                    //Since the others will just be placed anew using the information in this truss (So designs are not overwritten)
                    if (!truss.IsDescriptiveTruss)
                    {
                        // A non-descriptive truss is dropped only when the job has models and none
                        // of them carries its name as consolidation code. With an empty job every
                        // truss is kept, and descriptive trusses are always kept.
                        if (jobModels.Any())
                        {
                            if (jobModels.Where(m => m.ConsolidationCode == truss.Name).Count() == 0)
                            {
                                addTruss = false;
                            }
                        }
                    }

                    if (addTruss)
                    {
                        map.Add(truss, truss.ID);

                        if (job != null)
                        {
                            job.AddTrussToMap(truss.ID, truss);
                        }

                        // The truss is also mapped to every other model that shares its name.
                        // Example: truss A1 with ID g1, and models g1 and g2 both coded A1, gives
                        // A1 → {g1, g2}. This loop never adds a model ID that is already a value
                        // in the map, so when two trusses share a name, an extra model goes to
                        // whichever truss reaches it first.
                        foreach (var model in jobModels)
                        {
                            //Special Case for descriptive named trusses
                            if (truss.Name == model.ConsolidationCode && model.ID != truss.ID && ! map.ContainsValue(model.ID))
                            {
                                map.Add(truss, model.ID);

                                if (job != null)
                                {
                                    job.AddTrussToMap(model.ID, truss);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
