namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Which edge of a gang box its vertical offset is measured to: its top, its middle or its
    /// bottom (part 186's receptacle report moves the height by half the box's height from a top or
    /// bottom edge to its centre).
    /// </summary>
    public enum VerticalJustification
    {
        Top,
        Middle,
        Bottom
    }
}
