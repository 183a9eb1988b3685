using System;
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine.Commands;
using LormeNix.TrussDesignEngine.DisplayPropertiesProviders;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.TrussDesignEngine
{
    /// <summary>
    /// Sets the creation style separately for roof trusses and floor trusses.
    /// </summary>
    public interface ITrussCreationSettings
    {
        TrussCreationStyle RoofTrussCreationStyle { get; }
        TrussCreationStyle FloorTrussCreationStyle { get; }
    }

    /// <summary>
    /// Automatic is 0 and is the default of an unset field; OnDemand is 1.
    /// </summary>
    public enum TrussCreationStyle
	{
		Automatic,
		OnDemand
	}

	public interface IProductionTrussIdentifier
	{
		/// <summary>
		/// A truss is identified by the job id together with the modeled truss id.
		/// </summary>
		Boolean IsProductionTruss( Guid jobId, Guid modeledTrussId );
		Guid GetProductionTrussID( LormeNix.ModeledTruss.IModeledTrussFrame modeledTrussFrame );
	}

	public interface ICriticalTruss
	{
		/// <summary>
		/// Returns the given truss ids in criticality order for that job.
		/// </summary>
		List<Guid> SortTrussesByCriticality( Guid jobId, List<Guid> modelTrussIds );
		DesignStatus GetDesignStatus( Guid jobId, Guid modelTrussId );
	}

	/// <summary>
	/// Main contract between the application and the truss design engine.
	/// </summary>
	public interface ITrussDesignEngine
	{
		/// <summary>
		/// allowUIMessages sets whether the engine may show user interface messages.
		/// </summary>
		void Initialize(Boolean allowUIMessages);

		void UpdateCostInformation(Guid jobId, IEnumerable<ITruss> allTrusses);

		ICreateCustomDetails CustomDetailCreator { get; }

		void CreateTruss(LormeNix.ModeledTruss.IModeledTruss modelTruss);

		void UpdateFloorTrussDesignParameters(LormeNix.ModeledTruss.IModeledTruss modelTruss);

		/// <summary>
		/// changeType describes how the modeled truss changed, and the result reports what changed
		/// in the designed truss.
		/// </summary>
		DesignTrussChangeType UpdateTruss(IModeledTruss modelTruss, IModeledTrussContainer jobTrussContainer, ModeledTrussChangeType changeType);

		void UpdateTrussID(ITruss truss, Guid newGuid);
		void DeleteTruss(LormeNix.ModeledTruss.IModeledTruss modelTruss, IModeledTrussContainer jobTrussContainer);

		/// <summary>
		/// Determines whether or not messages should be displayed (using unitizer message box and output graph component).
		/// </summary>
		Boolean IsDebuggingEnabled { get; set; }

		IEnumerable<Point2D> TieDownLocations( LormeNix.ModeledTruss.IModeledTruss modelTruss );
		IDisplayProperties GetInternalSupportDisplayProperties( Dictionary<LormeNix.ModeledTruss.IModeledTruss, List<Point2D>> trussBearingLocationMap );
		IDisplayProperties GetTieDownDisplayProperties( Dictionary<LormeNix.ModeledTruss.IModeledTruss, List<Point2D>> trussBearingLocationMap );
		IDisplayProperties GetDisplayProperties( LormeNix.ModeledTruss.IModeledTrussFrame modeledTrussFrame );
		void SetDisplayProperties( LormeNix.ModeledTruss.IModeledTrussFrame modeledTrussFrame, IDisplayProperties properties );
		void SetHabitableAttic( LormeNix.ModeledTruss.IModeledTrussFrame modeledTruss, Boolean isUninhabitable, Int32 trussApplicationType );
		/// <summary>
		/// The identifier selects the command instance, and the caller fixes its concrete type
		/// through T.
		/// </summary>
		T GetCommand<T>( TrussDesignEngineCommandIdentifier commandID ) where T : TrussDesignEngineCommand;
		T GetDisplayProvider<T>( DisplayPropertiesIdentifier displayPropertiesID ) where T : DisplayPropertiesProvider;
		IDesignResultsProvider DesignResultsProvider { get; }
		IDesignDiagramsProvider DesignDiagramsProvider { get; }
		IModelInformationProvider ModelInformationProvider { get; }

		/// <summary>
		/// Packs one truss list into several lists for the given job and path.
		/// </summary>
		List<ITrussList> PackTrusses( ITrussList list, Guid jobId, String path );
		/// <summary>
		/// Trusses that fail to unpack are reported with their exception in erroredTrusses,
		/// alongside the map of unpacked trusses to their guids.
		/// </summary>
		MultiMap<ITruss, Guid> UnpackTrusses(ITrussList list, IModeledTrussContainer job, Boolean isTrussOnlyJob, Boolean isTrussLibraryJob, out List<(ITruss Truss, Exception Exception)> erroredTrusses);

		IEnumerable<Guid> GetRelatedModeledTrussGuids( LormeNix.ModeledTruss.IModeledTruss modelTruss );

		/// <summary>
		/// Called before SettingsUpdated to check whether these properties belong to this engine.
		/// </summary>
		Boolean IsMySettings( IDisplayProperties properties );
		void SettingsUpdated( IDisplayProperties properties, IList<LormeNix.ModeledTruss.IModeledTruss> modeledTrusses, Guid jobId );
        void FacilitySettingsUpdated( Guid facilityId );

        /// <summary>
        /// Called after a job has loaded, with the job settings, each level's settings and the
        /// cleanup information; returns a Boolean result.
        /// </summary>
        Boolean CleanUpAfterJobLoad(
			ISettingsContainer<ICommonJobSettings> jobSettingsContainer,
			IEnumerable<ISettingsContainer<ICommonLevelSettings>> levelSettingsContainers,
			JobCleanupInformation jobCleanupInformation );

		IDisplayProperties GetBracingDisplayProperties( LormeNix.ModeledTruss.IModeledTrussFrame modeledTrussFrame, ITrussMember member );
		void SetBracingDisplayProperties( LormeNix.ModeledTruss.IModeledTrussFrame modeledTrussFrame, ITrussMember member, IDisplayProperties displayProps );

		IProductionTrussIdentifier ProductionTrussIdentifier { get; }

		/// <summary>
		/// Creation settings are read per job.
		/// </summary>
		ITrussCreationSettings GetTrussCreationSettings(Guid jobId);

		ICriticalTruss CriticalTruss { get; }

        /// <summary>
        /// This is a broadcast event to inform the truss design engine that the undo/redo operation is complete.
        /// </summary>
        /// <param name="list">Truss list.</param>
        /// <param name="job">Current job.</param>
        void OnUndoRedoCompletion(ITrussList list, IModeledTrussContainer job);

        /// <summary>
        /// This is a broadcast event to notify the truss design engine that the undo/redo operation is reset.
        /// </summary>
        /// <param name="jobId">Job ID.</param>
        void OnUndoRedoReset(Guid jobId);


        /// <summary>
        /// Broadcast event to notify the truss design engine when JOB has been closed.
        /// </summary>
        /// <param name="job">Current Job which is about to close.</param>
        void OnJobClose( IModeledTrussContainer job );

        /// <summary>
        /// Gets the list of additional objects affected by undo/redo.
        /// </summary>
        /// <param name="jobId">Job ID.</param>
        /// <returns>List of additional objects.</returns>
        IEnumerable<Object> GetAdditionalObjectsForUndoRedo(Guid jobId);
        // Called on Job facility Change.
        void OnJobFacilityChanged(IModeledTrussContainer job, Guid facilityID);
        // Sets the the value whether plate validation is required of not
        void SetPlateValidationRequiredOnJobLoad(bool isRequired);

        /// <summary>
        /// Searches through the truss recycle bin for each truss passed in and re-creates it if found in truss recycle bin. Otherwise, the truss will be added as a new truss to the job.
        /// </summary>
        /// <param name="list">Trusses received in packed format (UPF).</param>
        /// <param name="jobTrussContainer">Current job trusses list.</param>
        /// <returns>A multi-map of trusses to their new created model truss guids or existing truss guids.</returns>
        MultiMap<ITruss, Guid> UpdateJobTrusses(ITrussList list, IModeledTrussContainer jobTrussContainer);
    }
}
