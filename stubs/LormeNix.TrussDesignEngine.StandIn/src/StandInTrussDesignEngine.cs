// Stand-in for the truss design engine, another product that is not rebuilt here. The program's start
// hands it to part 107's TrussDesignEngineUtility when it does not run as the viewer. It designs
// nothing: its GetCommand gives the concrete command that part 273 holds for the identifier (the chord
// dado cut commands), null for any other, and its other members do what the viewer's engine (part
// 301's ViewerDesignEngine, which it is given) does.
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine.Commands;
using LormeNix.TrussDesignEngine.DisplayPropertiesProviders;

namespace LormeNix.TrussDesignEngine.StandIn
{
    public class StandInTrussDesignEngine : ITrussDesignEngine
    {
        private readonly ITrussDesignEngine viewer;

        private readonly Dictionary<TrussDesignEngineCommandIdentifier, TrussDesignEngineCommand> commands;

        public StandInTrussDesignEngine(ITrussDesignEngine viewerEngine)
        {
            viewer = viewerEngine;
            // One of each concrete command class of part 273's two assemblies, by its identifier.
            commands = new[] { typeof(TrussDesignEngineCommand).Assembly, typeof(AddDadoCutCommand).Assembly }
                .SelectMany(assembly => assembly.GetTypes())
                .Where(type => typeof(TrussDesignEngineCommand).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                .Select(type => (TrussDesignEngineCommand)Activator.CreateInstance(type))
                .GroupBy(command => command.CommandID)
                .ToDictionary(group => group.Key, group => group.First());
        }

        public T GetCommand<T>(TrussDesignEngineCommandIdentifier commandID) where T : TrussDesignEngineCommand
        {
            return commands.TryGetValue(commandID, out TrussDesignEngineCommand command) ? command as T : null;
        }

        public ICriticalTruss CriticalTruss => viewer.CriticalTruss;

        public ICreateCustomDetails CustomDetailCreator => viewer.CustomDetailCreator;

        public IDesignDiagramsProvider DesignDiagramsProvider => viewer.DesignDiagramsProvider;

        public IDesignResultsProvider DesignResultsProvider => viewer.DesignResultsProvider;

        public bool IsDebuggingEnabled
        {
            get { return viewer.IsDebuggingEnabled; }
            set { viewer.IsDebuggingEnabled = value; }
        }

        public IModelInformationProvider ModelInformationProvider => viewer.ModelInformationProvider;

        public IProductionTrussIdentifier ProductionTrussIdentifier => viewer.ProductionTrussIdentifier;

        public bool CleanUpAfterJobLoad(ISettingsContainer<ICommonJobSettings> jobSettingsContainer,
            IEnumerable<ISettingsContainer<ICommonLevelSettings>> levelSettingsContainers, JobCleanupInformation jobCleanupInformation)
            => viewer.CleanUpAfterJobLoad(jobSettingsContainer, levelSettingsContainers, jobCleanupInformation);

        public void CreateTruss(IModeledTruss modelTruss) => viewer.CreateTruss(modelTruss);

        public void UpdateFloorTrussDesignParameters(IModeledTruss modelTruss) => viewer.UpdateFloorTrussDesignParameters(modelTruss);

        public void DeleteTruss(IModeledTruss modelTruss, IModeledTrussContainer jobTrussContainer) => viewer.DeleteTruss(modelTruss, jobTrussContainer);

        public void FacilitySettingsUpdated(Guid facilityId) => viewer.FacilitySettingsUpdated(facilityId);

        public IDisplayProperties GetBracingDisplayProperties(IModeledTrussFrame modeledTrussFrame, ITrussMember member)
            => viewer.GetBracingDisplayProperties(modeledTrussFrame, member);

        public IDisplayProperties GetDisplayProperties(IModeledTrussFrame modeledTrussFrame) => viewer.GetDisplayProperties(modeledTrussFrame);

        public T GetDisplayProvider<T>(DisplayPropertiesIdentifier displayPropertiesID) where T : DisplayPropertiesProvider
            => viewer.GetDisplayProvider<T>(displayPropertiesID);

        public IDisplayProperties GetInternalSupportDisplayProperties(Dictionary<IModeledTruss, List<Point2D>> trussBearingLocationMap)
            => viewer.GetInternalSupportDisplayProperties(trussBearingLocationMap);

        public IEnumerable<Guid> GetRelatedModeledTrussGuids(IModeledTruss modelTruss) => viewer.GetRelatedModeledTrussGuids(modelTruss);

        public IDisplayProperties GetTieDownDisplayProperties(Dictionary<IModeledTruss, List<Point2D>> trussBearingLocationMap)
            => viewer.GetTieDownDisplayProperties(trussBearingLocationMap);

        public ITrussCreationSettings GetTrussCreationSettings(Guid jobId) => viewer.GetTrussCreationSettings(jobId);

        public void Initialize(bool allowUIMessages) => viewer.Initialize(allowUIMessages);

        public bool IsMySettings(IDisplayProperties properties) => viewer.IsMySettings(properties);

        public void OnJobClose(IModeledTrussContainer job) => viewer.OnJobClose(job);

        public void OnUndoRedoCompletion(ITrussList list, IModeledTrussContainer job) => viewer.OnUndoRedoCompletion(list, job);

        public void OnUndoRedoReset(Guid jobId) => viewer.OnUndoRedoReset(jobId);

        public IEnumerable<object> GetAdditionalObjectsForUndoRedo(Guid jobId) => viewer.GetAdditionalObjectsForUndoRedo(jobId);

        public List<ITrussList> PackTrusses(ITrussList list, Guid jobId, string path) => viewer.PackTrusses(list, jobId, path);

        public void SetBracingDisplayProperties(IModeledTrussFrame modeledTrussFrame, ITrussMember member, IDisplayProperties displayProps)
            => viewer.SetBracingDisplayProperties(modeledTrussFrame, member, displayProps);

        public void SetDisplayProperties(IModeledTrussFrame modeledTrussFrame, IDisplayProperties properties)
            => viewer.SetDisplayProperties(modeledTrussFrame, properties);

        public void SetHabitableAttic(IModeledTrussFrame modeledTruss, bool isUninhabitable, int trussApplicationType)
            => viewer.SetHabitableAttic(modeledTruss, isUninhabitable, trussApplicationType);

        public void SettingsUpdated(IDisplayProperties properties, IList<IModeledTruss> modeledTrusses, Guid jobId)
            => viewer.SettingsUpdated(properties, modeledTrusses, jobId);

        public IEnumerable<Point2D> TieDownLocations(IModeledTruss modelTruss) => viewer.TieDownLocations(modelTruss);

        public MultiMap<ITruss, Guid> UnpackTrusses(ITrussList list, IModeledTrussContainer job, bool isTrussOnlyJob, bool isTrussLibraryJob,
            out List<(ITruss Truss, Exception Exception)> erroredTrusses)
            => viewer.UnpackTrusses(list, job, isTrussOnlyJob, isTrussLibraryJob, out erroredTrusses);

        public MultiMap<ITruss, Guid> UpdateJobTrusses(ITrussList list, IModeledTrussContainer jobTrussContainer)
            => viewer.UpdateJobTrusses(list, jobTrussContainer);

        public void UpdateCostInformation(Guid jobId, IEnumerable<ITruss> allTrusses) => viewer.UpdateCostInformation(jobId, allTrusses);

        public DesignTrussChangeType UpdateTruss(IModeledTruss modelTruss, IModeledTrussContainer jobTrussContainer, ModeledTrussChangeType changeType)
            => viewer.UpdateTruss(modelTruss, jobTrussContainer, changeType);

        public void UpdateTrussID(ITruss truss, Guid newGuid) => viewer.UpdateTrussID(truss, newGuid);

        public void OnJobFacilityChanged(IModeledTrussContainer job, Guid facilityID) => viewer.OnJobFacilityChanged(job, facilityID);

        public void SetPlateValidationRequiredOnJobLoad(bool isRequired) => viewer.SetPlateValidationRequiredOnJobLoad(isRequired);
    }
}
