namespace Lormenix.Design
{
    /// <summary>
    /// A fastener assembly in a pattern, with the capacity it gives.
    /// </summary>
    public interface ISolution
    {
        IFastenerInfo FastenerInfo { get; }

        IPatternInfo PatternInfo { get; }

        float Capacity { get; }
    }
}
