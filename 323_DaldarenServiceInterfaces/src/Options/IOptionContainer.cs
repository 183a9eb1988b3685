namespace Daldaren.ServiceInterfaces.Options
{
#region Usings

using System;
using System.Collections.Generic;
using Interfaces;
using Shared;
using Shared.BOM;
using Shared.DisplayProperties;
using Shared.DrawingPrimitives;

#endregion Usings

    /// <summary>
    /// Defines the class where all options are stored and managed
    /// </summary>
    public interface IOptionContainer : IEntityContainer, ISelectable, IProvideOptionDrawingBuffer
    {
        /// <summary>
        /// Returns the option here that is being activated or was last activated
        /// </summary>
        IOption ActiveOption { get; set; }

        /// <summary>
        /// Get/Sets the option associated with a deactivation activation.  This is used so that all entities that now reference
        /// the "new" object do not go into limbo.
        /// </summary>
        IOption OptionBeingDeactivated { get; set; }

        /// <summary>
        /// Identifies the active flag on the option that is currently being reviewed
        /// </summary>
        Guid ActiveOptionID { get; }

        /// <summary>
        /// Returns true if the activate or deactivate actions in the toolbar are to be displayed as active
        /// </summary>
        bool ActivationChangesInProgress { get; }

        /// <summary>
        /// Property set while running the export operation
        /// </summary>
        bool Exporting { get; }

        /// <summary>
        /// Property set by conditions that the options are to deal with changes in the instructions, and should not
        /// observe application level changes
        /// </summary>
        bool OptionInstructionsRunning { get; set; }

        /// <summary>
        /// Obsolete
        /// </summary>
        string OptionCode { get; set; }

        /// <summary>
        /// Property indicating whether the job has options defined
        /// </summary>
        bool HasOptions { get; }

        /// <summary>
        /// Properties that are visible to the option container
        /// </summary>
        Daldaren.Shared.DisplayProperties.Options.OptionContainerProperties Properties { get; set; }

        /// <summary>
        /// When applying options, certain options need to either be deactivated or applied.  If this operation
        /// were being allowed, this is the option that manifested this dependency.
        /// </summary>
        IOption ProcessingOption { get; }

        /// <summary>
        /// Indicates whether the job is in the process of activating options.
        /// </summary>
        bool UndergoingActivation { get; }

        /// <summary>
        /// Indicates whether the job is in the process of deactivating options
        /// </summary>
        bool UndergoingDeactivation { get; }

        /// <summary>
        /// Job-specific options for run-time creation of options
        /// </summary>
        IOptionSelectionSet SiteSpecificCreationInfo { get; set; }

        /// <summary>
        /// Corrects the ActiveOptionID property setting, and also corrects the handles to the
        /// trusses used in instruction entities after the job is loaded.
        /// </summary>
        void FixupOnJobLoad();

        /// <summary>
        /// Clears all the actual options associated with this container
        /// </summary>
        void Clear();

        /// <summary>
        /// Runs all the deactivation steps associated with deactivating a given option
        /// </summary>
        /// <param name="jobPortal">The loaded job</param>
        /// <param name="option">The option to deactivate</param>
        void ProcessOptionDeactivation(IJobPortalEx jobPortal, IOption option);

        /// <summary>
        /// Runs all the activation actions necessary to perform the named option. 
        /// </summary>
        /// <param name="jobPortal">The loaded job</param>
        /// <param name="option">The option to activate</param>
        void ProcessOptionActivation(IJobPortalEx jobPortal, IOption option);

        /// <summary>
        /// Called to export the data using the named template
        /// </summary>
        /// <param name="jobPortal">The job portal for access to the job</param>
        /// <param name="activationList">The relative list of options associated with the export</param>
        void Export(IJobPortalEx jobPortal, List<IOption> activationList);

        /// <summary>
        /// Finds the entity parent (option + instruction) for the unselectable entity.  This entity or one of the option's associated entities should not
        /// perform an undo/do relation, but should defer to the option.  The first option that 
        /// </summary>
        /// <param name="entity">The entity to locate the associated entity parent</param>
        /// <returns>The entity parent if found, or result of calling EntityContainer.FindStoredEntityParent</returns> 
        IEntityParent FindStoredEntityParent(IEntity entity);

        /// <summary>
        /// Finds the outer job of this option.  Inside each IOption are entities system that do not participate 
        /// in undo/redo actions.  These entities are IJob objects that accept only options.  An undo operation will
        /// assert the container to a target container job, which the container then must deflect to the instruction.
        /// This operation is unavoidable because it is a requirement that each the job and option (along with the instruction)
        /// be complete Undo/Redo participants in their own right.
        /// </summary>
        /// <param name="entity">Entity to locate in the job container</param>
        /// <returns>The outer job for containment actions</returns>
        IJob FindStoredEntityContainingJob(IEntity entity);
    }
}
