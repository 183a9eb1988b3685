/*
 * Keeps one engineering job in memory and answers the IJob queries made against it. Trusses are
 * tracked by label in parallel maps: their model IDs, the production truss, the design status last
 * recorded for it, and its snapshots. AddTrussToMap fills the first three, and the removal methods
 * clear them together. The recorded status is what OnCommandComplete compares against: a truss
 * that had results and has lost them invalidates each designed girder that carries it, climbing
 * upward. Description, number and design options come from the job defaults container, while
 * factor, version and camber are read from the global job.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LormeNix.Camber;
using LormeNix.Common;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.Integration.Utilities;
using LormeNix.JobManSettings;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using LormeNix.Truss;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Loading;
using LormeNix.Utilities.Trusses;

namespace LormeNix.Engineering.JobManager
{
    public class JobContainer : IJob, IJobProductionTrusses
    {
        #region Private Members

        /// <summary>
        /// Returned by ID and replaced on save-as, so it is the key JobManager searches by.
        /// </summary>
        private Guid _jobContainerID;
        private Guid _facilityId;
        private IOrganization _facility;
        private string _jobFolder;
        private EngineeringJobDefaultsContainer _jobSettings;
        private IJob _globalJob;
        /// <summary>
        /// Label to production truss; the first truss added under a label stays until
        /// UpdateProductionTruss or a removal replaces it.
        /// </summary>
        private Dictionary<string, Truss.Truss> _mapLabeltoProductionTruss;
        /// <summary>
        /// Label to the IsDesigned value last recorded. HasDesignResults reads it to tell a truss
        /// that has lost its design from one that never had one.
        /// </summary>
        private Dictionary<string, bool> _mapLabelToHasDesignResults;
        /// <summary>
        /// Label to snapshots in insertion order; ClearTrussMappings and ClearTrussDesign leave
        /// this map untouched.
        /// </summary>
        private Dictionary<string, List<ISnapshot>> _mapLabelToSnapshots;
        private List<Truss.Truss> _trussesThatNeedCostingUpdate;

        /// <summary>
        /// Gets the trusses that need costing update.
        /// </summary>
        /// <value>The trusses that need costing update.</value>
        public List<Truss.Truss> TrussesThatNeedCostingUpdate => _trussesThatNeedCostingUpdate;
        /// <summary>
        /// Names of trusses invalidated by HandleInvalidation in a library job, handed to the
        /// caller and emptied by the next OnCommandComplete.
        /// </summary>
        private List<string> libraryJobTrussesInvalidated = new List<string>();

        //To keep track if this JobContainer is for a Library truss job
        private bool _isLibraryTrussJob = false;

        /// <summary>
        /// Null after construction; it is set only through CompanyInformation.
        /// </summary>
        private CompanyInfo _companyInformation;

        /// <summary>
        /// Guid.Empty when the cleanup information carries no management structure ID.
        /// </summary>
        private Guid _structureId;

        #endregion

        #region Constructors
        /// <summary>
        /// Looks up the facility by ID among all facilities and falls back to the first one, so
        /// _facility is null only when no facilities exist at all.
        /// </summary>
        public JobContainer(ISettingsContainer<ICommonJobSettings> jobSettingsContainer, IJob globalJob, JobCleanupInformation jobCleanupInformation)
        {
            _jobContainerID = jobSettingsContainer.Id;
            _facilityId = jobCleanupInformation.FacilityID;
            var facilities = ManagerBCMapper.Instance.GetManagerBC<LormeNix.Common.ConfigurationBlockComponent.Logic.OrganizationManagerBC, LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetFacilities();
            _facility = facilities.FirstOrDefault(f => f.Id == jobCleanupInformation.FacilityID);
            if (_facility == null)
            {
                _facility = facilities.FirstOrDefault();
            }

            _jobFolder = jobCleanupInformation.Folder;

            _mapLabeltoGuids = new MultiMap<string, Guid>();
            _mapLabeltoProductionTruss = new Dictionary<string, Truss.Truss>();
            _mapLabelToHasDesignResults = new Dictionary<string, bool>();
            _mapLabelToSnapshots = new Dictionary<string, List<ISnapshot>>();

            _trussesThatNeedCostingUpdate = new List<Truss.Truss>();

            _jobSettings = new EngineeringJobDefaultsContainer(jobSettingsContainer, _facility);
            _globalJob = globalJob;

            _isLibraryTrussJob = jobCleanupInformation.IsLibraryJob;

            // Static hook: every truss invalidation goes to the most recently built container of
            // this kind, replacing any earlier one.
            Truss.Truss.JobInvalidationHandler = HandleInvalidation;

            libraryJobTrussesInvalidated = new List<string>();

            _companyInformation = null;

            _structureId = jobCleanupInformation.ManagementStructureId ?? Guid.Empty;
        }

        /// <summary>
        /// Builds a container without a global job. The facility is a new organization made from
        /// the cleanup's facility ID rather than a lookup, the invalidation handler is not
        /// registered, and the library-job flag stays false.
        /// </summary>
        public JobContainer(ISettingsContainer<ICommonJobSettings> jobSettingsContainer, JobCleanupInformation jobCleanupInformation)
        {
            _jobContainerID = jobSettingsContainer.Id;
            _facilityId = jobCleanupInformation.FacilityID;
            _facility = new LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization(jobCleanupInformation.FacilityID, "Default");
            _jobFolder = jobCleanupInformation.Folder;

            _mapLabeltoGuids = new MultiMap<string, Guid>();
            _mapLabeltoProductionTruss = new Dictionary<string, Truss.Truss>();
            _mapLabelToHasDesignResults = new Dictionary<string, bool>();
            _mapLabelToSnapshots = new Dictionary<string, List<ISnapshot>>();

            _trussesThatNeedCostingUpdate = new List<Truss.Truss>();

            _companyInformation = null;

            _structureId = jobCleanupInformation.ManagementStructureId ?? Guid.Empty;
        }
        #endregion

        #region Public Properties
        public CompanyInfo CompanyInformation 
        {
            get { return _companyInformation; }
            set { _companyInformation = value; }
        }

        public Guid ID
        {
            get { return System.Guid.Empty == _jobContainerID ? System.Guid.Empty : _jobContainerID; }
            set { _jobContainerID = value; }
        }

        /// <summary>
        /// A label can hold several model IDs; RemoveTrussFromMap clears the label's other maps
        /// only when its last ID goes.
        /// </summary>
        private MultiMap<string,Guid> _mapLabeltoGuids;
        public MultiMap<string, Guid> JobTrusses
        {
            get { return _mapLabeltoGuids; }
        }
        #endregion

        /// <summary>
        /// Starts fresh maps for IDs, production trusses, design status and costing, but keeps the
        /// snapshots.
        /// </summary>
        public void ClearTrussMappings()
        {
            _mapLabeltoGuids = new MultiMap<string, Guid>();
            _mapLabeltoProductionTruss = new Dictionary<string, Truss.Truss>();
            _mapLabelToHasDesignResults = new Dictionary<string, bool>();
            _trussesThatNeedCostingUpdate = new List<Truss.Truss>();
        }

        /// <summary>
        /// Drops every model ID under the label, along with its production truss and design status;
        /// snapshots survive. The truss leaves the costing list before its map entry is removed,
        /// since the map is the only way to find it here.
        /// </summary>
        public void ClearTrussDesign(string label)
        {
            // remove from guid to label map
            _mapLabeltoGuids.Remove(label);
            Truss.Truss tobeRemoved;
            if(_mapLabeltoProductionTruss.TryGetValue(label, out tobeRemoved))
            {
                _trussesThatNeedCostingUpdate.Remove(tobeRemoved);
            }
            _mapLabeltoProductionTruss.Remove(label);
            _mapLabelToHasDesignResults.Remove(label);
        }

        /// <summary>
        /// Existing entries win: a second truss with the same name keeps the first truss and its
        /// status, and a model ID already present under any label is not added again. Example:
        /// adding model A as T1 and then model B as T1 gives T1 two IDs but still the first truss.
        /// </summary>
        public void AddTrussToMap(Guid modelId, Truss.Truss truss)
        {
            if (!_mapLabeltoProductionTruss.ContainsKey(truss.Name))
            {
                _mapLabeltoProductionTruss.Add(truss.Name, truss);
            }

            if (!_mapLabelToHasDesignResults.ContainsKey(truss.Name))
            {
                _mapLabelToHasDesignResults.Add(truss.Name, truss.IsDesigned);
            }

            if (!this.JobTrusses.ContainsValue(modelId))
            {
                this.JobTrusses.Add(truss.Name, modelId);
            }
        }

        /// <summary>
        /// Snapshots are keyed by truss name, so two truss objects with the same name share one
        /// list.
        /// </summary>
        public void AddSnapshotForTruss(Truss.Truss truss, ISnapshot snapshot)
        {
            List<ISnapshot> snapshots;
            if (!_mapLabelToSnapshots.TryGetValue(truss.Name, out snapshots))
            {
                snapshots = new List<ISnapshot>();
                _mapLabelToSnapshots.Add(truss.Name, snapshots);
            }

            snapshots.Add(snapshot);
        }

        /// <summary>
        /// Returns null when the name has no list or the index is past the end; a negative index
        /// reaches the list indexer and throws.
        /// </summary>
        public ISnapshot GetSnapshotOfTruss(Truss.Truss truss, int snapshotIndex)
        {
            ISnapshot result = null;
            List<ISnapshot> foundSnapshots;
            if (_mapLabelToSnapshots.TryGetValue(truss.Name, out foundSnapshots) && foundSnapshots.Count > snapshotIndex)
            {
                ISnapshot theSnapshot = foundSnapshots[snapshotIndex];
                if (theSnapshot != null)
                    result = theSnapshot;
            }
            return result;
        }

        /// <summary>
        /// Returns a new list holding the same snapshot objects, empty when none are stored, so
        /// callers can change it without touching the stored list.
        /// </summary>
        public List<ISnapshot> GetSnapshotsForTruss(Truss.Truss truss)
        {
            List<ISnapshot> result = new List<ISnapshot>();
            List<ISnapshot> foundSnapshots;
            if (_mapLabelToSnapshots.TryGetValue(truss.Name, out foundSnapshots))
            {
                foreach (ISnapshot theSnapshot in foundSnapshots)
                {
                    result.Add(theSnapshot);
                }
            }
            return result;
        }

        /// <summary>
        /// True only when a list existed under the truss name and was removed.
        /// </summary>
        public bool RemoveSnapshotsForTruss(Truss.Truss truss)
        {
            bool result = false;
            string trussName = truss.Name;
            if (_mapLabelToSnapshots.ContainsKey(trussName))
            {
				result = _mapLabelToSnapshots.Remove(trussName);
            }
            return result;
        }

        public int GetSnapshotCountForTruss(Truss.Truss truss)
        {
            List<ISnapshot> foundSnapshots;
            if (_mapLabelToSnapshots.TryGetValue(truss.Name, out foundSnapshots))
            {
                return foundSnapshots.Count;
            }

            return 0;
        }

        public void ValidateTrussMapping()
        {
        }

        [Conditional("DEBUG")]
        private void DebugValidationOfTrussMapping()
        {
            foreach(KeyValuePair<string, Truss.Truss> keyValuePair in _mapLabeltoProductionTruss)
            {
            }

        }

        [Conditional("DEBUG")]
        private void DebugValidationOfTrussDesignStatusMapping()
        {
            foreach (KeyValuePair<string, Truss.Truss> keyValuePair in _mapLabeltoProductionTruss)
            {
            }
        }

        /// <summary>
        /// Does nothing unless this exact label and ID pair is present. Example: T1 maps to A and
        /// B; removing (T1, A) leaves T1 in place, and removing (T1, B) afterwards also drops T1's
        /// truss, status and snapshots.
        /// </summary>
        public void RemoveTrussFromMap(string oldLabel,Guid modelID)
        {
            if (JobTrusses.ContainsValue(oldLabel, modelID))
            {
                JobTrusses.Remove(oldLabel, modelID);
                if(!JobTrusses.ContainsKey(oldLabel))
                {
                    if(_mapLabeltoProductionTruss.ContainsKey(oldLabel))
                    {
                        _mapLabeltoProductionTruss.Remove(oldLabel);
                    }

                    if(_mapLabelToHasDesignResults.ContainsKey(oldLabel))
                    {
                        _mapLabelToHasDesignResults.Remove(oldLabel);
                    }

                    if (_mapLabelToSnapshots.ContainsKey(oldLabel))
                    {
                        _mapLabelToSnapshots.Remove(oldLabel);
                    }
                }
            }
        }

        /// <summary>
        /// Null when the label has no production truss.
        /// </summary>
        public Truss.Truss GetProductionTruss(string trussLabel)
        {
            Truss.Truss  truss = null;
            _mapLabeltoProductionTruss.TryGetValue(trussLabel, out truss);
            return truss;
        }

        /// <summary>
        /// Runs the upstream check for every label, appending the names of girders it invalidates
        /// to invalidatedTrusses. For library jobs it then adds the names queued by
        /// HandleInvalidation. Always returns true.
        /// </summary>
        public bool OnCommandComplete(List<string> invalidatedTrusses, bool invalidateTrussesRecursively)
        {
            foreach(string key in this.JobTrusses.Keys)
            {
                var entity = GetProductionTruss(key);
                UpdateUpstreamTrussStatus(entity, invalidatedTrusses, invalidateTrussesRecursively);
            }

            // Library jobs collect invalidations in HandleInvalidation, outside any command, and
            // report them here.
            if (_isLibraryTrussJob && libraryJobTrussesInvalidated.Count > 0)
            {
                invalidatedTrusses.AddRange(libraryJobTrussesInvalidated);
                libraryJobTrussesInvalidated.Clear();
            }

            return true;
        }

        /// <summary>
        /// Replaces the truss and re-reads its design status under the label, leaving model IDs,
        /// snapshots and the costing list as they are. Because the current status is recorded here,
        /// a later OnCommandComplete sees no loss of design for this truss.
        /// </summary>
        public void UpdateProductionTruss(string trussLabel, Truss.Truss truss)
        {
            if(_mapLabeltoProductionTruss.ContainsKey(trussLabel))
            {
                _mapLabeltoProductionTruss.Remove(trussLabel);
            }

            if (_mapLabelToHasDesignResults.ContainsKey(trussLabel))
            {
                _mapLabelToHasDesignResults.Remove(trussLabel);
            }

            _mapLabeltoProductionTruss.Add(trussLabel, truss);
            _mapLabelToHasDesignResults.Add(trussLabel, truss.IsDesigned);
        }


        /// <summary>
        /// Finds the first label whose IDs include the guid and returns that label's production
        /// truss, or null when no label does.
        /// </summary>
        public Truss.Truss GetProductionTruss(Guid trussGuid)
        {
            if (_mapLabeltoGuids == null && !_mapLabeltoGuids.ContainsValue(trussGuid))
            {
                return null;
            }

            foreach (string label in _mapLabeltoGuids.Keys)
            {
                if (_mapLabeltoGuids.ContainsValue(label, trussGuid))
                {
                    return GetProductionTruss(label);
                }
            }

            return null;
        }

        /// <summary>
        /// This method passes the values set into the Job Settings dialog into this class
        /// This class acts as the middle man between the data stores and the engineering library
        /// </summary>
        /// <param name="properties"></param>
        public void UpdateJobSettings(IDisplayProperties properties)
        {
            _jobSettings.UpdateJobSettings(properties);
        }

        #region Archive Job Execution
        /// <summary>
        /// Acts only when the truss had design results on record, is no longer designed, and
        /// recursion is requested. A designed girder can carry it through a supporter connection
        /// whose matching connection on the carried truss has a designable connector, or through a
        /// manual truss-to-truss load naming it. Each such girder is set to NeedsDesign, added to
        /// the list, and then checked the same way as a carried truss, so the invalidation climbs
        /// through stacked girders.
        /// </summary>
        private void UpdateUpstreamTrussStatus(Truss.Truss supportedTruss, List<string> invalidatedTrusses, bool invalidateTrussesRecursively)
        {
            if(HasDesignResults(supportedTruss.Name) && !supportedTruss.IsDesigned && invalidateTrussesRecursively)
            {
                foreach (var supportingTrussLabel in this.JobTrusses.Keys)
                {
                    if (supportingTrussLabel != null)
                    {
                        Truss.Truss supportingTruss = GetProductionTruss(supportingTrussLabel);

                        // Only designed girders are candidates; the others have no design to lose.
                        if (supportingTruss.IsDesigned && supportingTruss.IsGirder)
                        {
                            foreach (var conn in supportingTruss.StructureInformation.StructureTrussConnections.TrussConnections)
                            {
                                // Prefix match on the name plus '(': for truss T1 the entry T1(2)
                                // matches while T10(1) does not, because the character after T1
                                // must be the parenthesis.
                                if (conn.ConnectingEntityName.Contains(supportedTruss.Name + "(") && conn.ConnectingEntityName.IndexOf(supportedTruss.Name + "(") == 0)
                                {
                                    // Looks up the carried truss's own connection to this girder
                                    // on the chord the girder reports as oncoming.
                                    StructureTrussConnection supportedTrussConn = GetSupportedTrussConnection(supportedTruss, supportingTruss, conn.OncomingChord);
                                    if (conn.IsSupporter && supportedTrussConn != null && supportedTrussConn.HasDesignableConnector)
                                    {
                                        TrussUtils.SetAnalysisResult(supportingTruss, LormeNix.Analogs.Analysis.AnalysisResult.NeedsDesign);
                                        invalidatedTrusses.Add(supportingTruss.Name);
                                        UpdateUpstreamTrussStatus(supportingTruss, invalidatedTrusses, invalidateTrussesRecursively);
                                        // One matching connection is enough; the manual-load check
                                        // below still runs.
                                        break;
                                    }
                                }
                            }

                            // A manual truss-to-truss load whose carried truss ID equals the
                            // carried truss's name also makes the girder depend on it.
                            var manualT2tLoadList = supportingTruss?.LoadChanges?.ManualT2TLoads;
                            if (manualT2tLoadList != null)                            
                            {
                                foreach (ManualT2TLoad manualT2tLoad in manualT2tLoadList)
                                {
                                    if (supportedTruss.Name == manualT2tLoad.CarriedTrussID)
                                    {
                                        TrussUtils.SetAnalysisResult(supportingTruss, LormeNix.Analogs.Analysis.AnalysisResult.NeedsDesign);
                                        invalidatedTrusses.Add(supportingTruss.Name);
                                        UpdateUpstreamTrussStatus(supportingTruss, invalidatedTrusses, invalidateTrussesRecursively);
                                        break;
                                    }
                                }
                            }
                            // Refreshes the girder's recorded status whether or not it was
                            // invalidated.
                            _mapLabelToHasDesignResults[supportingTruss.Name] = supportingTruss.IsDesigned;
                        }
                    }
                }
            }
            // Recorded last so the next command compares against the truss's current state;
            // otherwise a truss that lost its design would keep invalidating its girders on every
            // command.
            _mapLabelToHasDesignResults[supportedTruss.Name] = supportedTruss.IsDesigned;
        }

        /// <summary>
        /// Returns the first connection on the carried truss whose entity name starts with the
        /// girder name plus '(' and whose chord matches, or null.
        /// </summary>
        private StructureTrussConnection GetSupportedTrussConnection(Truss.Truss supportedTruss, Truss.Truss supportingTruss, ModeledTruss.TrussConnectionChordType chordType)
        {
            foreach(var conn in supportedTruss.StructureInformation.StructureTrussConnections.TrussConnections)
            {
                if(conn.ConnectingEntityName.Contains(supportingTruss.Name + "(") && conn.ConnectingEntityName.IndexOf(supportingTruss.Name + "(") == 0 && conn.Chord == chordType)
                {
                    return conn;
                }
            }

            return null;
        }

        /// <summary>
        /// False for unknown labels instead of throwing.
        /// </summary>
        private bool HasDesignResults(string trussLabel)
        {
            return _mapLabelToHasDesignResults.ContainsKey(trussLabel) && _mapLabelToHasDesignResults[trussLabel];
        }

		
		/// <summary>
		/// An ID not found among the facilities leaves the facility and every truss unchanged;
		/// otherwise each production truss's defaults are pointed at the new facility.
		/// </summary>
		public void UpdateFacilityID(Guid facilityID)
		{
            var iFacility = ManagerBCMapper.Instance.GetManagerBC<LormeNix.Common.ConfigurationBlockComponent.Logic.OrganizationManagerBC, LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetFacilities().FirstOrDefault(e => e.Id == facilityID);

			if (iFacility != null)
			{
                _facilityId = facilityID;
                _facility = iFacility;

                foreach (Truss.Truss truss in _mapLabeltoProductionTruss.Values)
                {
                    truss.Defaults.FacilityID = facilityID;
                }
			}
		}
        #endregion


        #region IJob Members

        /// <summary>
        /// Engineering defaults built from the job settings container and the facility chosen in
        /// the constructor.
        /// </summary>
        public IJobDefaultsContainer Defaults { get { return _jobSettings; } }

        string IJob.JobDescription { get { return _jobSettings.JobDescription; } }

        string IJob.JobNumber { get { return _jobSettings.JobNumber; } }

        /// <summary>
        /// These values come from the global job rather than from this job's settings.
        /// </summary>
        float IJob.JobDiffFactor { get { return _globalJob.JobDiffFactor; } }

        bool IJob.TurboWebAuthorized { get { return _globalJob.TurboWebAuthorized; } }

        int IJob.Version { get { return _globalJob.Version; } }

        IOrganization IJob.Facility { get { return _facility; } }

        Guid IJob.FacilityId { get { return _facilityId; } }

        string IJob.JobFolder { get { return _jobFolder; } }

        CAMdeflection IJob.Camber { get { return _globalJob.Camber; } }

        Guid IJob.StructureId { get { return _structureId; } }

        /// <summary>
        /// A new collection is built on every read, holding the truss-to-truss options twice and
        /// then the truss-to-wall options twice.
        /// </summary>
        ExternalConnectionOptionsCollection IJob.ExternalConnectionOptionsCollection
        {
            get
            {
                ExternalConnectionOptionsCollection exConOptCollection = new ExternalConnectionOptionsCollection();
                exConOptCollection.Add(_jobSettings.TrussToTrussConnectionOptions);
                exConOptCollection.Add(_jobSettings.TrussToTrussConnectionOptions); //NOTE: Created purposely because TrussToTruss is not used in the legacy, but is included in the object ExternalConnectionOptionsCollection
                exConOptCollection.Add(_jobSettings.TrussToWallConnectionOptions);
                exConOptCollection.Add(_jobSettings.TrussToWallConnectionOptions); //NOTE: Created purposely because TrussToWall is not used in the legacy, but is included in the object ExternalConnectionOptionsCollection
                return exConOptCollection;
            }
        }

        /// <summary>
        /// Starts from a clone of the global job's floor design info and replaces its six option
        /// groups with this job's floor defaults.
        /// </summary>
        DesignInfo IJob.GetDesignInfoFloor()
        {
            DesignInfo di = (DesignInfo) _globalJob.GetDesignInfoFloor().Clone();
            
            //use the container objects to build a new object that the Calcpad engine can understand
            di.GeneralPreferences = this.Defaults.GeneralPreferencesFloor;
            di.BracingOptions = this.Defaults.BracingOptionsFloor;
            di.BearingOptions = this.Defaults.BearingOptionsFloor;
            di.GussetRepairOptions = this.Defaults.GussetRepairOptionsFloor;
            di.RepairOptions = this.Defaults.RepairOptionsFloor;
            di.ProfessionalOptions = this.Defaults.ProfessionalOptionsFloor;
            
            return di;
        }

        /// <summary>
        /// Same as the floor version, using the roof defaults.
        /// </summary>
        DesignInfo IJob.GetDesignInfoRoof()
        {
            DesignInfo di = (DesignInfo)_globalJob.GetDesignInfoRoof().Clone();
           
            //use the container objects to build a new object that the Calcpad engine can understand
            di.GeneralPreferences = this.Defaults.GeneralPreferencesRoof;
            di.BracingOptions = this.Defaults.BracingOptionsRoof;
            di.BearingOptions = this.Defaults.BearingOptionsRoof;
            di.GussetRepairOptions = this.Defaults.GussetRepairOptionsRoof;
            di.RepairOptions = this.Defaults.RepairOptionsRoof;
            di.ProfessionalOptions = this.Defaults.ProfessionalOptionsRoof;

            return di;
        }

        Defaults.LevelMaterialSetting IJob.MaterialOptions { get { return Defaults.MaterialOptions; } }

        #endregion

        #region JobInvalidationHandlerDelegate Implementation

        /// <summary>
        /// Handles the invalidation.
        /// </summary>
        /// <param name="trussObject">The compatible dbtrussObject.</param>
        public void HandleInvalidation(Truss.Truss trussObject)
        {
            // Applies only to a truss whose load is distributed to supporting girders, when such
            // girders are listed and the shared switch allows girder invalidation.
            if (trussObject.LoadChanges.SupportingGirderInfo != null &&
                trussObject.LoadChanges.SupportingGirderInfo.SupportingGirderIds.Any() && 
                trussObject.LoadChanges.SupportingGirderInfo.SupportingGirderInfoType == SupportingGirderInfoType.DistributedToGirder &&
                    SupportingGirderInfo.ShouldInvalidateSupportingGirders)
            {
                TLPersist model = null;
                Guid savedTrussId = Guid.Empty;

                foreach (Guid supportingGirderId in trussObject.LoadChanges.SupportingGirderInfo.SupportingGirderIds)
                {
                    // Girders that cannot be read, or whose model holds no truss of this type, are
                    // skipped.
                    if(!TrussObjectUtils.ReadTrussObject(supportingGirderId, out model) || model == null)
                    {
                        continue;
                    }

                    Truss.Truss leg = model.Truss as Truss.Truss;
                    if (leg == null)
                    {
                        continue;
                    }

                    // In a library job with more than one production truss, the in-memory truss
                    // with the girder's label is invalidated, its status recorded and its name
                    // queued for OnCommandComplete; the stored model is not rewritten.
                    if (_isLibraryTrussJob && _mapLabeltoProductionTruss.Values.Count > 1)
                    {
                        foreach (var trussMapping in _mapLabeltoProductionTruss)
                        {
                            if (trussMapping.Key == leg.Name)
                            {
                                trussMapping.Value.InvalidateTrussDesign();
                                _mapLabelToHasDesignResults[trussMapping.Value.Name] = trussMapping.Value.IsDesigned;
                                libraryJobTrussesInvalidated.Add(trussMapping.Value.Name);
                            }
                        }

                        continue;
                    }

                    // Otherwise the girder read from storage is invalidated and written back to
                    // the truss library under the same model ID.
                    leg.InvalidateTrussDesign();

                    // The library block is chosen by this job's facility.
                    Guid parentFolderID = TrussLibraryManagerBC.GetTrussLibraryBlockID(_facilityId);
                    // The name is read before the delete so the saved entry keeps it.
                    string originalTrussName = TrussLibraryManagerBC.RetrieveTrussLibraryName(model.ID, parentFolderID);
                    TrussLibraryManagerBC.DeleteTrussFromLibrary(model.ID, parentFolderID);
                    TrussLibraryManagerBC.SaveTrussToLibrary(leg, originalTrussName, true, true, model.ID, out savedTrussId, parentFolderID, model.TopChordPoints, model.BottomChordPoints);
                }
            }
        }

        #endregion
    }
}
