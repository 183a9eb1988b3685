namespace Daldaren.Interfaces
{
    /// <summary>
    /// The identity of an entity of a job (a truss in a group, a member, …); holders compare it by
    /// reference.
    /// </summary>
    public interface IEntityID
    {
        System.Guid ID { get; }
    }
}
