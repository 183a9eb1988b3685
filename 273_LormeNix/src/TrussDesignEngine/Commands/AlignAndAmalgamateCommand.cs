namespace LormeNix.TrussDesignEngine.Commands
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines extensions to a <see cref="TrussDesignEngineCommand"/> that aligns and amalgamates trusses.
    /// </summary>
    public abstract class AlignAndAmalgamateCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Gets a <see cref="TrussDesignEngineCommandIdentifier" />.AlignAndAmalgamate
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get
            {
                return TrussDesignEngineCommandIdentifier.AlignAndAmalgamate;
            }
        }

        /// <summary>
        /// Determines if this command can be executed.
        /// </summary>
        /// <param name="jobId">the job.</param>
        /// <param name="masterTruss">the master truss.</param>
        /// <param name="variantTrusses">the variant trusses.</param>
        /// <returns>true if can execute.</returns>
        public abstract bool CanExecute(
            Guid jobId,
            LormeNix.ModeledTruss.IModeledTrussFrame masterTruss,
            IVariantTrussFrame[] variantTrusses);

        /// <summary>
        /// Returns true if a master truss from a group of trusses can be set.
        /// </summary>
        /// <param name="jobId">The job id that contains all of the trusses.</param>
        /// <param name="masterTrussId">The id of the master truss that the user wishes to use.</param>
        /// <param name="matchingMasterTrussIds">If false then this will contain all ids that are named the same as the master truss id, else it will be an empty List.</param>
        /// <returns>Returns true if the master truss can be set, else returns false.</returns>
        public abstract bool CanSelectMasterTruss(Guid jobId, Guid masterTrussId, ref List<Guid> matchingMasterTrussIds);

        /// <summary>
        /// Gets the master/variant Ids that are selectable given the current selection
        /// </summary>
        public abstract List<Guid> GetSelectableMasterVariantGroupIdList(Guid jobId, Guid masterTrussId);

        /// <summary>
        /// Gets the variant Ids that are selectable given the current selection
        /// </summary>
        public abstract List<Guid> GetSelectableVariantTrusses(Guid jobId, LormeNix.ModeledTruss.IModeledTrussFrame masterTruss, IVariantTrussFrame[] variantTrusses);

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <param name="jobId">the job.</param>
        /// <param name="masterTruss">the master truss.</param>
        /// <param name="variantTrusses">the variant trusses.</param>
        /// <returns>true if the command succeeds.</returns>
        public abstract bool Execute(
            Guid jobId,
            LormeNix.ModeledTruss.IModeledTrussFrame masterTruss,
            IVariantTrussFrame[] variantTrusses);

        /// <summary>
        /// Gets whether this command is visible.
        /// </summary>
        /// <returns>true if visible</returns>
        public virtual bool Visible()
        {
            // By default the command is hidden, disabled and shows no dialog, so a subclass must
            // override all three to expose it.
            return false;
        }

        /// <summary>
        /// Gets whether this command is enabled.
        /// </summary>
        /// <returns>true if enabled</returns>
        public virtual bool Enable()
        {
            return false;
        }

        /// <summary>
        /// Gets whether this command should show a dialog.
        /// </summary>
        /// <returns>true if a dialog should be shown</returns>
        public virtual bool ShowDialog()
        {
            return false;
        }
    }
}
