using System;
using Daldaren.ServiceInterfaces.Options;

namespace Daldaren.Entity
{
    /// <summary>
    /// A wall takes part in the job's options: the options manager keeps its state
    /// (GetEntityState, made by the wall kind), marks what an option changed on it, and applies an
    /// option's modified state back to it.
    /// </summary>
    public abstract partial class CommonWall : IOptionModify
    {
        [NonSerialized]
        private string changedInOption;

        [NonSerialized]
        private OptionChangeType changeTypeInOption;

        /// <summary>The text of the settings an option changed on the wall.</summary>
        public string ChangedInOption
        {
            get { return changedInOption; }
            set { changedInOption = value; }
        }

        /// <summary>How the option changed the wall (added, removed, modified).</summary>
        public OptionChangeType ChangeTypeInOption
        {
            get { return changeTypeInOption; }
            set { changeTypeInOption = value; }
        }

        /// <summary>
        /// Applies an option's modified state to the wall: while it is applied, the components that
        /// apply their own option state are left where they are (ApplyingOptionModifications).
        /// </summary>
        public void ApplyStateModifications(IOptionModifyState newState)
        {
            CommonWallOptionState state = newState as CommonWallOptionState;
            if (state == null)
                return;
            bool applying = ApplyingOptionModifications;
            ApplyingOptionModifications = true;
            try
            {
                ApplyOptionState(state);
            }
            finally
            {
                ApplyingOptionModifications = applying;
            }
        }

        /// <summary>
        /// Applies the option data of the state that the wall kind recorded in it (its
        /// GetEntityState); the common wall records none of its own.
        /// </summary>
        protected virtual void ApplyOptionState(CommonWallOptionState state)
        {
        }
    }
}
