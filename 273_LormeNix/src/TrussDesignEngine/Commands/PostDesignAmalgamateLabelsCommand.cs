using LormeNix.ModeledTruss;
using System;
using System.Collections.Generic;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Specifies the command used to update amalgamation descriptions.
    /// </summary>
    public abstract class PostDesignAmalgamateLabelsCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so every label amalgamation host answers to the same identifier; the two
            // finishing hooks below have empty defaults.
            get
            {
                // The engine finds this post-design command by this value; the finishing hooks run
                // under the same identity.
                return TrussDesignEngineCommandIdentifier.PostDesignAmalgamateLabels;
            }
        }

        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <returns>
        /// Returns true if the command can execute, returns false otherwise.
        /// </returns>
        public abstract bool CanExecute();

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="jobID">The job identifier.</param>
        /// <param name="structureTrussIdentifiers">The list of structure truss identifiers.</param>
        /// <returns>
        /// Returns true if the command successfully executes.
        /// </returns>
        public abstract bool Execute(Guid jobID, List<Guid> structureTrussIdentifiers);

        /// <summary>
        /// Gets the related amalgamated trusses.
        /// </summary>
        /// <param name="jobID">The job identifier.</param>
        /// <param name="structureTrussIdentifiers">The list of structure truss identifiers.</param>
        /// <returns>List of structure truss identifiers</returns>
        public abstract List<Guid[]> GetRelatedAmalgamatedTrusses(Guid jobID, List<Guid> structureTrussIdentifiers);

        /// <summary>
        /// Gets the related amalgamated trusses.
        /// </summary>
        /// <param name="jobID">The job identifier.</param>
        /// <param name="structureTrussIdentifier">The structure truss identifier.</param>
        /// <returns>List of structure truss identifiers</returns>
        public abstract List<Guid> GetRelatedAmalgamatedTrusses(Guid jobID, Guid structureTrussIdentifier);

        /// <summary>
        /// This is called after the entire design process for a truss completes.
        /// </summary>
        public virtual void FinalizeTrussDesign(Guid jobID, List<Guid> structureTrussIdentifiers, List<IModeledTruss> modeledTrussList, List<Guid> structureTrussIdentifiersFailed)
        {

        }

        /// <summary>
        /// This is called after all postdesigncommands have been processed. It gives the opportunity to persist needed data when multithreaded or after each truss has been processed
        /// </summary>
        /// <param name="jobID"></param>
        public virtual void CommandIsCompleted(Guid jobID)
        {

        }
    }
}
