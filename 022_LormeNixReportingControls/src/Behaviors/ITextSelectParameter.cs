namespace LormeNix.Reporting.Controls.Behaviors
{
    using System.Windows.Controls;

    /// <summary>
    /// Provides text selection info, passed to commands invoked by <see cref="TextSelectBehavior"/>.
    /// </summary>
    public interface ITextSelectParameter : IBehaviorParameter
    {
        /// <summary>
        /// Zero-based offset of the double-clicked character.
        /// </summary>
        int SelectedCharacterOffset { get; }
        /// <summary>
        /// Zero-based line of that character.
        /// </summary>
        int SelectedCharacterLine { get; }
    }
}
