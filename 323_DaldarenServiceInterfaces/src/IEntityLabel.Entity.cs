namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that carries a label is an entity of the model: part 088's framing managers tell the
    /// parent of a relabelled outlooker or truss that it changed.
    /// </summary>
    public partial interface IEntityLabel : IEntity
    {
    }
}
