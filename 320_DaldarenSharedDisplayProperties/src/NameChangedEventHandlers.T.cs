namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Asked when a custom component template member's name (or its mirrored name) is changed in
    /// its settings: the template answers whether it takes the new name (false when another of
    /// its members has it already). Part 204's template members hand these to their display
    /// settings.
    /// </summary>
    public delegate bool NameChangedEventHandler(string newName);

    public delegate bool MirroredNameChangedEventHandler(string newMirroredName);
}
