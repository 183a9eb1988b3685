namespace LormeNix.Foundation.Validation
{
    /// <summary>
    /// The outcome of a save or delete, which the suite's common service (part 109's
    /// <c>ICommonService</c>) returns. The parts in the build name the type only; its members
    /// come with the parts that read them.
    /// </summary>
    public class ResultInfo
    {
    }
}
