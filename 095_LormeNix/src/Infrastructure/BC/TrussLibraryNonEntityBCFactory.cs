using LormeNix.Infrastructure.DTO;
using LormeNix.Infrastructure.DTO.Local;
using LormeNix.Infrastructure.Entity;
using LormeNix.TrussSnapshots.Interfaces;

namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// public class for NonEntityBCFactory that contains all the shared components and functionality
    /// </summary>
    public class TrussLibraryNonEntityBCFactory : NonEntityBCFactoryBase
    {
        /// <summary>
        /// TrussLibraryNonEntityBCFactory constructor
        /// </summary>
        public TrussLibraryNonEntityBCFactory()
        {

        }

    }
}
