namespace Daldaren.ServiceInterfaces.Options
{
    using LormeNix.Persistence.Utilities;

    /// <summary>
    /// Passing this to option objects that implement <see cref="IOption" />
    /// allows for proper reporting of option updates as the options are independent
    /// of the expected undo/redo model.  They also include containers and option previews.
    /// </summary>
    public interface IOptionStatusChangeObserver
    {
        /// <summary>
        /// Options report status changes through this callback instead of through undo/redo.
        /// Implementers receive every transition, including Activating, Deactivating and IsActive,
        /// and cannot veto any of them.
        /// </summary>
        void OptionStatusChange(OptionStatusChangedEventArgs args);
    }

    /// <summary>
    /// These states are used by options and option containers to indicate their current status.  
    /// This allows updates to potentially altering settings in relation to the current option container/option.
    /// </summary>
    public enum OptionState
    {
        /// <summary>
        /// The option is being activated.  This implies the option/option container is being transitioned to this state.  When a
        /// container is transitioned to this state, the associated option needs to be specified.
        /// </summary>
        Activating,

        /// <summary>
        /// The option is being deactivated.  This implies the option/option container is being transitioned to this state.  When a
        /// container is transitioned to this state, the associated option needs to be specified.
        /// </summary>
        Deactivating,

        /// <summary>
        /// Indicates that the option/option container is currently active.  Note: Options may be active by default (established by the options author),
        /// however the option container may not be active.  An Option may only be active if it's option container is also active.  Conversely, if an
        /// option container is active, none, one or more options may be active.
        /// </summary>
        IsActive,
    }
}
