namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Marks display properties that are built at run time: the base utilities neither hand the
    /// library accessor or job application style to them nor descend into them.
    /// </summary>
    public interface IDynamicDisplayProperties : IDisplayProperties
    {
    }
}
