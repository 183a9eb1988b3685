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
        string Text { get; set; }

        /// <summary>
        /// Turns the label's place about the fixed point as its entity's end moved from the old
        /// point to the new one (part 193's CAD lines).
        /// </summary>
        void RotateLocation(Daldaren.Geometry.FPoint fixedPoint, Daldaren.Geometry.FPoint oldPoint, Daldaren.Geometry.FPoint newPoint);
    }
}
