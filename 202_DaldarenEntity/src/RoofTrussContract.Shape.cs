// The roof truss's shape as part 204's wood wall reads it: a wall's header side takes 60% of the
// depth of the roof truss that bears on it, read from the truss's shape as a basic truss.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IRoofTruss
    {
        /// <summary>
        /// The truss profile that gives the roof truss its shape (its chords' outline and material).
        /// </summary>
        ITrussProfile RoofTrussShape { get; }
    }
}

namespace Daldaren.Entity
{
    public partial class RoofTrussEntity
    {
        /// <summary>
        /// A roof truss is its own shape: its chords are built on it.
        /// </summary>
        public Daldaren.ServiceInterfaces.ITrussProfile RoofTrussShape
        {
            get { return this; }
        }
    }
}
