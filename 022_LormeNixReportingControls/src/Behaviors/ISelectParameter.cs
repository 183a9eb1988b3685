namespace LormeNix.Reporting.Controls.Behaviors
{
    /// <summary>
    /// Provides selectable item state info, passed to commands invoked by <c>SelectionBehavior</c>.
    /// </summary>
    public interface ISelectParameter : IBehaviorParameter
    {
        /// <summary>
        /// At most one of IsSelection and IsDeselection is true, and both are false until a state
        /// has been set.
        /// </summary>
        bool IsSelection { get; }
        bool IsDeselection { get; }
        /// <summary>
        /// When true, the select behaviour focuses the element after the command has run.
        /// </summary>
        bool FocusedOnSelection { get; }
        bool IsToggleSelection { get; }
        bool IsRangeSelection { get; }

        /// <summary>
        /// Calls after FixSelectionState are ignored in the implementations shown.
        /// </summary>
        void SetSelectionState(bool isSelected, bool focusOnSelection);
        /// <summary>
        /// Locks the selection state, so later calls to SetSelectionState do nothing.
        /// </summary>
        void FixSelectionState();
    }

    public interface ISelectedTextBehaviorParameter : IBehaviorParameter
    {
        /// <summary>
        /// Gets the current text of the <see cref="TextBox"/> object.
        /// </summary>
        /// <value>The current text of the <see cref="TextBox"/> object, or <c>null</c> if the source was not set.</value>
        string Text { get; }

        /// <summary>
        /// Gets or sets the index to the first character in the current selection in the <see cref="TextBox"/>.
        /// </summary>
        int SelectionStart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the length of the current selection in the <see cref="TextBox"/>.
        /// </summary>
        int SelectionLength { get; set; }

        /// <summary>
        /// Gets the original <see cref="TextBox"/> selection start index.
        /// </summary>
        int OriginalSelectionStart { get; }

        /// <summary>
        /// Gets the original <see cref="TextBox"/> selection length.
        /// </summary>
        int OriginalSelectionLength { get; }
    }
}
