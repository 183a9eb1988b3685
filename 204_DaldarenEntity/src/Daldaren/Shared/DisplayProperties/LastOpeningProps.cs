namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The opening properties last input, that a new opening in a wall starts from (the wall then
    /// lays its own settings over them): a copy of the given properties, or the defaults where they
    /// are of another kind or none were given.
    /// </summary>
    public class LastOpeningProps : OpeningAssemblyProperties
    {
        public LastOpeningProps(IOpeningAssemblyProperties props)
            : base(props as OpeningAssemblyProperties)
        {
        }
    }
}
