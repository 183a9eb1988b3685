/*
 * Caches facility settings per facility id in a static dictionary and loads them from the
 * organization's facility configuration on first request. Job, job id and truss lookups all reduce
 * to a facility id and go through GetFacilitySettingsForFacilityId, which fills the cache through
 * AddFacility on a miss. An id that matches no facility falls back to the first facility, and the
 * requested id is cached as an alias to that facility's settings object. Loading and saving move
 * the same five setting groups between a FacilitySettings object and a FacilitySettingsFactory,
 * and updating reloads an existing cached object in place.
 */
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.JobManSettings;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessOrganizationConfiguration = LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Engineering.FacilityManager
{
    public static class FacilitySettingsDAC
    {
        #region Methods
        /// <summary>
        /// Returns the facility settings for the facility of the job.
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        public static FacilitySettings GetFacilitySettingsForJob(IJob job)
        {
            // A null job resolves with Guid.Empty, which, unless some facility has that id, takes
            // the first-facility fallback in AddFacility.
            return GetFacilitySettingsForFacilityId(job != null ? job.FacilityId : Guid.Empty);
        }

        /// <summary>
        /// Get facility settings based on truss
        /// </summary>
        /// <param name="modeledTruss"></param>
        /// <returns></returns>
        public static FacilitySettings GetFacilitySettingsForTruss(IModeledTruss modeledTruss)
        {
            return GetFacilitySettingsForFacilityId(modeledTruss.FacilityID);
        }

        /// <summary>
        /// Get Facility Settings for a Modeled Truss
        /// </summary>
        /// <param name="modeledTrussFrame"></param>
        /// <returns></returns>
        public static FacilitySettings GetFacilitySettingsForTruss(ModeledTruss.IModeledTrussFrame modeledTrussFrame)
        {
            // Resolves the frame to its job through the job settings container id, then follows
            // the job path, so a job lookup that returns null also ends on the fallback facility.
            return GetFacilitySettingsForJob(JobManager.JobDAC.GetJob(modeledTrussFrame.JobSettingsContainer.Id));
        }
        /// <summary>
        /// Returns the facility settings for the facility of the job with the given id.
        /// </summary>
        /// <returns></returns>
        public static FacilitySettings GetFacilitySettingsForJobId(Guid jobId)
        {
            IJob job = JobManager.JobDAC.GetJob(jobId);
            return GetFacilitySettingsForFacilityId(job != null ? job.FacilityId : Guid.Empty);
        }

        /// <summary>
        /// Get the settings for a facility id
        /// </summary>
        /// <param name="facilityId"></param>
        /// <returns></returns>
        public static FacilitySettings GetFacilitySettingsForFacilityId(Guid facilityId)
        {
            FacilitySettings settings;
            // Each miss adds the id to the cache, so later calls with the same id, including
            // unknown ids, return the same object without querying facilities again.
            if (!_facilitySettingsMap.TryGetValue(facilityId, out settings))
            {
                AddFacility(facilityId, out settings);
            }

            return settings;
        }

        /// <summary>
        /// Writes the five setting groups back to the facility's configuration, mirroring
        /// LoadFacilitySettingsFromFacility; the cache is not reloaded here, so a cached copy picks
        /// up stored changes only when UpdateFacilitySettingsForFacilityID reloads it.
        /// </summary>
        public static void SetFacilityFromFacilitySettings(FacilitySettings facilitySettings, IOrganization facility)
        {
            FacilitySettingsFactory fsf = new FacilitySettingsFactory(facility, null);
            fsf.SetFacilitySetting(DisplayCompanyInfo.ID, facilitySettings.CompanyInfo as IPersistedProperties);
            fsf.SetFacilitySetting(DisplayToolDefaults.ID, facilitySettings.ToolDefaults as IPersistedProperties);
            // Cost info and posi strut definitions are stored together as one EstimatingSettings
            // entry and are split apart again on load.
            fsf.SetFacilitySetting(DisplayEstimatingSettings.Id, new EstimatingSettings(facilitySettings.CostInfo, facilitySettings.PosiDefs));
            fsf.SetFacilitySetting(DisplayGeometrySettings.Id, facilitySettings.GeometrySettings);
            fsf.SetFacilitySetting(DisplayFacilityMiscInfo.ID, facilitySettings.Misc as IPersistedProperties);
        }

        public static void LoadFacilitySettingsFromFacility(FacilitySettings facilitySettings, IOrganization facility)
        {
            FacilitySettingsFactory fsf = new FacilitySettingsFactory(facility, null);

            // Each LoadFacilitySetting call returns a new default instance when the stored entry
            // is missing or of another type, so these properties are not left null.
            facilitySettings.ToolDefaults = LoadFacilitySetting<ToolDefaults>(fsf, DisplayToolDefaults.ID);
            ///Estimating Settings, Posi Strut Defs is in EstimatingSettings
            EstimatingSettings estimatingSettings = LoadFacilitySetting<EstimatingSettings>(fsf, DisplayEstimatingSettings.Id);
            facilitySettings.CostInfo = estimatingSettings.MiscCostSettings;
            facilitySettings.PosiDefs = estimatingSettings.PosiStrutDef;

            GeometrySettings geometrySettings = LoadFacilitySetting<GeometrySettings>(fsf, DisplayGeometrySettings.Id);
            facilitySettings.GeometrySettings = geometrySettings;

            facilitySettings.Misc = LoadFacilitySetting<Misc>(fsf, DisplayFacilityMiscInfo.ID);
            facilitySettings.CompanyInfo = LoadFacilitySetting<CompanyInfo>(fsf, DisplayCompanyInfo.ID);
        }
        
        /// <summary>
        /// Updates the cached settings for the Facility ID.
        /// </summary>
        /// <param name="facilityId"></param>
        public static void UpdateFacilitySettingsForFacilityID(Guid facilityId)
        {
            FacilitySettings settings;
            // Only ids already cached are refreshed, and the cached object is reloaded in place,
            // so every key sharing it, such as alias ids, and any caller holding it sees the new
            // values.
            if (_facilitySettingsMap.TryGetValue(facilityId, out settings))
            {
                IEnumerable<IOrganization> facilities = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, BusinessOrganizationConfiguration.Organization>().GetFacilities();
                IOrganization facility = facilities.Where(f => f.Id == facilityId).FirstOrDefault();
                if(facility == null)
                {
                    // Same fallback as AddFacility, which keeps an alias id bound to the first
                    // facility when reloading.
                    facility = facilities.FirstOrDefault();
                }
                LoadFacilitySettingsFromFacility(settings, facility);
            }
        }

        private static void AddFacility(Guid facilityId, out FacilitySettings settings)
        {
            IEnumerable<IOrganization> facilities = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, BusinessOrganizationConfiguration.Organization>().GetFacilities();
            IOrganization facility = facilities.Where(f => f.Id == facilityId).FirstOrDefault();
            if (facility == null)
            {
                // If a facility is not provided, use the first one
                facility = facilities.FirstOrDefault();
                // Example: requesting unknown id X when the first facility is F caches F's
                // settings under F first through this recursive call, then maps X to that same
                // object below.
                settings = GetFacilitySettingsForFacilityId(facility.Id);
                _facilitySettingsMap.Add(facilityId, settings); // add settings for the first facility so we don't have to keep looking each time
                return;
            }

            settings = new FacilitySettings();
            LoadFacilitySettingsFromFacility(settings, facility);

            _facilitySettingsMap.Add(facilityId, settings);
        }

        /// <summary>
        /// Casting with as turns both a null result and a value of another type into null, which is
        /// then replaced by a default-constructed T.
        /// </summary>
        private static T LoadFacilitySetting<T>(FacilitySettingsFactory factory, Guid id) where T : class, IPersistedProperties, new()
        {
            T retVal = factory.GetFacilitySetting(id) as T;
            if (retVal == null)
            {
                retVal = new T();
            }
            return retVal;
        }
        #endregion

        #region Data Members        
        /// <summary>
        /// Keyed by the requested facility id, so several keys can point at one settings object.
        /// </summary>
        private static Dictionary<Guid, FacilitySettings> _facilitySettingsMap = new Dictionary<Guid, FacilitySettings>();
        #endregion
    }
}
