/*
 * A design engine for the viewer that does no design work: nearly every member returns null,
 * false, an empty sequence or DesignTrussChangeType.None, or does nothing. Only three operations
 * have an effect, and each goes through a single TrussMapper. CleanUpAfterJobLoad adds a wrapper
 * job, while both UnpackTrusses overloads and UpdateJobTrusses map the trusses read from a file
 * onto the job's modeled trusses. The static constructor registers TrussSerializationBinder with
 * the shared formatter factory once, before the first instance is created or any static member is
 * used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine.Commands;
using LormeNix.TrussDesignEngine.DisplayPropertiesProviders;

namespace LormeNix.TrussDesignEngine.TrussSerialization
{
    internal class ViewerDesignEngine : ITrussDesignEngine
    {
        private readonly TrussMapper _trussMapper;
        /// <summary>
        /// Only stored and returned by IsDebuggingEnabled; nothing else reads it.
        /// </summary>
        private bool debugEnabled;

        static ViewerDesignEngine()
        {
            // Registers the binder with the factory so that its formatters can bind renamed or
            // deleted type names when reading older data.
            BinaryFormatterFactory.Instance.AddSerializationBinder(TrussSerializationBinder.Instance);
        }

        public ViewerDesignEngine()
        {
            _trussMapper = new TrussMapper();
        }

        /// <summary>
        /// The provider properties in this class return null, so callers get no object to call
        /// into.
        /// </summary>
        public ICriticalTruss CriticalTruss
        {
            get { return null; }
        }

        public LormeNix.ModeledTruss.ICreateCustomDetails CustomDetailCreator
        {
            get { return null; }
        }

        public IDesignDiagramsProvider DesignDiagramsProvider
        {
            get { return null; }
        }

        public IDesignResultsProvider DesignResultsProvider
        {
            get { return null; }
        }

        public bool IsDebuggingEnabled
        {
            get { return debugEnabled; }
            set { debugEnabled = value; }
        }

        public IModelInformationProvider ModelInformationProvider
        {
            get { return null; }
        }

        public IProductionTrussIdentifier ProductionTrussIdentifier
        {
            get { return null; }
        }

        public bool CleanUpAfterJobLoad(ISettingsContainer<ICommonJobSettings> jobSettingsContainer,
                                        IEnumerable<ISettingsContainer<ICommonLevelSettings>>
                                            levelSettingsContainers, JobCleanupInformation jobCleanupInformation)
        {
            // The level settings are not used; the job is added without a global job and the
            // JobDAC result is returned.
            return _trussMapper.CreateWrapperJob(jobSettingsContainer, jobCleanupInformation);
        }

        /// <summary>
        /// Empty bodies like this one leave the model and engine state unchanged.
        /// </summary>
        public void CreateTruss(IModeledTruss modelTruss)
        {
        }

        public void UpdateFloorTrussDesignParameters(IModeledTruss modelTruss)
        {
        }

        public void DeleteTruss(IModeledTruss modelTruss, IModeledTrussContainer jobTrussContainer)
        {
        }

        public void FacilitySettingsUpdated(Guid facilityId)
        {
        }

        public IDisplayProperties GetBracingDisplayProperties(IModeledTrussFrame modeledTrussFrame, ITrussMember member)
        {
            return null;
        }

        public T GetCommand<T>(TrussDesignEngineCommandIdentifier commandID) where T : TrussDesignEngineCommand
        {
            return null;
        }

        public IDisplayProperties GetDisplayProperties(IModeledTrussFrame modeledTrussFrame)
        {
            return null;
        }

        public T GetDisplayProvider<T>(DisplayPropertiesIdentifier displayPropertiesID) where T : DisplayPropertiesProvider
        {
            return null;
        }

        public IDisplayProperties GetInternalSupportDisplayProperties(
            Dictionary<IModeledTruss, List<Point2D>> trussBearingLocationMap)
        {
            return null;
        }

        /// <summary>
        /// Returns null rather than an empty sequence, unlike GetAdditionalObjectsForUndoRedo.
        /// </summary>
        public IEnumerable<Guid> GetRelatedModeledTrussGuids(IModeledTruss modelTruss)
        {
            return null;
        }

        public IDisplayProperties GetTieDownDisplayProperties(Dictionary<IModeledTruss, List<Point2D>> trussBearingLocationMap)
        {
            return null;
        }

        public ITrussCreationSettings GetTrussCreationSettings(Guid jobId)
        {
            return null;
        }

        public void Initialize(bool allowMessages)
        {
        }

        /// <summary>
        /// This engine never claims any display properties as its own.
        /// </summary>
        public bool IsMySettings(IDisplayProperties properties)
        {
            return false;
        }

        public void OnJobClose(IModeledTrussContainer job)
        {
        }

        public void OnUndoRedoCompletion(ITrussList list, IModeledTrussContainer job)
        {
        }

        public void OnUndoRedoReset(Guid jobId)
        {
        }

        public IEnumerable<object> GetAdditionalObjectsForUndoRedo(Guid jobId)
        {
            // Empty rather than null, so callers can enumerate the result directly.
            return Enumerable.Empty<object>();
        }

        /// <summary>
        /// No packing takes place; callers receive null instead of a list of lists.
        /// </summary>
        public List<ITrussList> PackTrusses(ITrussList list, Guid jobId, string path)
        {
            return null;
        }

        public void SetBracingDisplayProperties(IModeledTrussFrame modeledTrussFrame, ITrussMember member, IDisplayProperties displayProps)
        {
        }

        public void SetDisplayProperties(IModeledTrussFrame modeledTrussFrame, IDisplayProperties properties)
        {
        }

        public void SetHabitableAttic(IModeledTrussFrame modeledTruss, bool isUninhabitable, int trussApplicationType)
        {
        }

        public void SettingsUpdated(IDisplayProperties properties, IList<IModeledTruss> modeledTrusses, Guid jobId)
        {
        }

        public IEnumerable<Point2D> TieDownLocations(IModeledTruss modelTruss)
        {
            return null;
        }

        /// <summary>
        /// isTrussOnlyJob is not used; the result is the same as from UpdateJobTrusses.
        /// </summary>
        public MultiMap<TrussBase.ITruss, Guid> UnpackTrusses(ITrussList list, IModeledTrussContainer jobTrussContainer, bool isTrussOnlyJob)
        {
            return _trussMapper.MapTrusses(list, jobTrussContainer);
        }

        public MultiMap<TrussBase.ITruss, Guid> UnpackTrusses(ITrussList list, IModeledTrussContainer jobTrussContainer, bool isTrussOnlyJob, bool isTrussLibraryJob, out List<(ITruss Truss, Exception Exception)> erroredTrusses)
        {
            // Always an empty list. An exception thrown by the mapping propagates out instead of
            // being recorded here.
            erroredTrusses = new List<(ITruss Truss, Exception Exception)>();
            return UnpackTrusses(list, jobTrussContainer, isTrussOnlyJob);
        }

        public MultiMap<TrussBase.ITruss, Guid> UpdateJobTrusses(ITrussList list, IModeledTrussContainer jobTrussContainer)
        {
            return _trussMapper.MapTrusses(list, jobTrussContainer);
        }

        public void UpdateCostInformation(Guid jobId, IEnumerable<ITruss> allTrusses)
        {
        }

        /// <summary>
        /// Reports no change, whatever the change type.
        /// </summary>
        public DesignTrussChangeType UpdateTruss(IModeledTruss modelTruss, IModeledTrussContainer jobTrussContainer, ModeledTrussChangeType changeType)
        {
            return DesignTrussChangeType.None;
        }

        /// <summary>
        /// The truss keeps its ID; nothing is reassigned here.
        /// </summary>
        public void UpdateTrussID(TrussBase.ITruss truss, Guid newGuid)
        {
        }

        public void OnJobFacilityChanged(IModeledTrussContainer job, Guid facilityID)
        {
            
        }

        public void SetPlateValidationRequiredOnJobLoad(bool isRequired)
        {
            
        }

    }
}
