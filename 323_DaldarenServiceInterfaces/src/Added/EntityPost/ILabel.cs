using Daldaren.ServiceInterfaces;

// The label contract (no part declares it; part 210 names it Daldaren.Entity.ILabel): written from
// part 200's caller, with only the members called.
namespace Daldaren.Entity
{
    /// <summary>
    /// A label attached to an entity: an entity itself, with the text it shows.
    /// </summary>
    public partial interface ILabel : IEntity
    {
        string Text { get; }
    }
}
