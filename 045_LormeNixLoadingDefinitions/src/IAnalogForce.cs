namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// A force on a member analog: an applied load piece or a support reaction.
    /// </summary>
    public interface IAnalogForce
    {
    }
}
