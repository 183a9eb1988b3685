using LormeNix.ModeledTruss;
using Fab = LormeNix.FabricatedItems;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Provides functionality to add/remove profile points to/from profiled truss members.
    /// All derived classes are expected to have the same Canexecute and Execute definition.
    /// CanExecute returns false if it is not a profiled truss.
    /// It also does basic Canexecute validation for the specific profile point operation and delegates Execution
    /// to the specific derived command.
    /// </summary>
    public abstract class ProfilePointCommand : TrussDesignEngineCommand
    {
        #region Fields...

        /// <summary>
        /// Fixed at construction and never changed afterwards, so one instance is always either an
        /// add command or a remove command.
        /// </summary>
        private readonly bool isAddCommand = false;

        #endregion // Fields...

        #region public Methods...

        /// <summary>
        /// Determines whether the profile point operation can be performed.
        /// </summary>
        /// <param name="modeledTrussFrame"></param>
        /// <param name="member"></param>
        /// <returns>
        /// Returns true if the profile point operation can be performed.
        /// </returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, Fab.ITrussMember member);

        /// <summary>
        /// Performs the profile point operation on the profiled truss member.
        /// </summary>
        /// <param name="modeledTrussFrame">target truss frame</param>
        /// <param name="member">profiled member on which to add/remove a profile point</param>
        /// <returns>Returns true if successful</returns>
        public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, Fab.ITrussMember member);
        #endregion // public Methods...

        #region Constructor...

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isAddCommand">True to setup profile point add command</param>
        public ProfilePointCommand(bool isAddCommand)
        {
            // This single flag is the only thing that tells the add and remove variants apart, and
            // CommandID depends on it.
            this.isAddCommand = isAddCommand;
        }
        #endregion // Constructor...

        #region Properties...

        /// <summary>
        /// Gets a value indicating if this command will be configured to be
        /// an add profile point or remove profile point command.
        /// </summary>
        protected bool IsAddCommand
        {
            get { return isAddCommand; }
        }

        /// <summary>
        /// Gets the TrussDesignEngineCommandIdentifier.AddProfilePoint or TrussDesignEngineCommandIdentifier.RemoveProfilePoint.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get
            {
                // True maps to AddProfilePoint and false maps to RemoveProfilePoint. The property
                // is sealed, so derived commands cannot report any other identifier.
                if (IsAddCommand)
                    return TrussDesignEngineCommandIdentifier.AddProfilePoint;
                else
                    return TrussDesignEngineCommandIdentifier.RemoveProfilePoint;
            }
        }
        #endregion // Properties...
    }
}
