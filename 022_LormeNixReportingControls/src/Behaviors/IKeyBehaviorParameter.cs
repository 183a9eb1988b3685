namespace LormeNix.Reporting.Controls.Behaviors
{
    using System.Windows.Input;

    /// <summary>
    /// The same parameter shape serves both key-down and key-up, told apart by IsKeyDown and
    /// IsKeyUp.
    /// </summary>
    public interface IKeyBehaviorParameter : IBehaviorParameter
    {
        /// <summary>
        /// Gets the key that is related to this key event.
        /// </summary>
        Key Key { get; }

        /// <summary>
        /// Gets the modifier key/s that were pressed during the key event.
        /// </summary>
        ModifierKeys Modifiers { get; }

        /// <summary>
        /// Gets the underlying event arguments that provide data for the event.
        /// </summary>
        KeyEventArgs EventArgs { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the associated event should be marked as handled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the associated event should be marked as handled; otherwise, <c>false</c>.
        /// </value>
        bool IsHandled { get; set; }

        /// <summary>
        /// Gets a value indicating if the key is pressed down.
        /// </summary>
        /// <value><c>true</c> if the key was pressed down; otherwise, <c>false</c>.</value>
        bool IsKeyDown { get; }

        /// <summary>
        /// Gets a value indicating if the key is released.
        /// </summary>
        /// <value><c>true</c> if the key was pressed up; otherwise, <c>false</c>.</value>
        bool IsKeyUp { get; }
    }
}
