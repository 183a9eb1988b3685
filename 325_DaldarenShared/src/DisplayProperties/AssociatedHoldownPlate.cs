namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The plate of a wood wall a holdown is fastened to: the top plate (an inverted holdown), the
    /// bottom plate, or both.
    /// </summary>
    public enum AssociatedHoldownPlate
    {
        Top,
        Bottom,
        Both
    }
}
