namespace Lormenix.Design
{
    /// <summary>
    /// One labelled dimension of a fastener pattern.
    /// </summary>
    public interface IDimension
    {
        string Label { get; }

        float Value { get; }
    }
}
