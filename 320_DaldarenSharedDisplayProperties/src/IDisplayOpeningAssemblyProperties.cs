namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A framed opening's settings as the grid shows them (this part's display of
    /// OpeningAssemblyProperties): the settings it edits (also as its base settings, which the wall
    /// takes back from its opening input) and its rough opening's block. It stands here, beside
    /// the rough opening's display, which part 330 does not see.
    /// </summary>
    public interface IDisplayOpeningAssemblyProperties
    {
        IOpeningAssemblyProperties ContainedProps { get; }

        DisplayRoughOpeningProperties DisplayedRoughProps { get; }

        IOpeningAssemblyProperties GetBaseProperties();
    }
}
