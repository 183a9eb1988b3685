namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An interference found between two connected entities (ErrorResolveUtility reads the two to
    /// choose the commands that resolve it).
    /// </summary>
    public interface IConnectionInterferenceOccurrence
    {
        IEntity Entity1 { get; }

        IEntity Entity2 { get; }
    }
}
