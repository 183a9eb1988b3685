using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.ServiceInterfaces.Options
{
    /// <summary>
    /// Defines a list of filter IDs that are related to options. We use these in the Find.
    /// Naming them the same as the entity for search consistency.
    /// </summary>
    public static class OptionFilterIds
    {
        /// <summary>
        /// This ID must stay fixed because IsOptionFilter compares incoming filter IDs against it.
        /// </summary>
        public static readonly Guid OptionJob = new Guid("60D03E99-CAD4-4BA8-AA6B-EB597B438597");

        public static bool IsOptionFilter(Guid filterId)
        {
            return filterId == OptionJob;
        }

        public static IEnumerable<Guid> GetAllDefinedIds()
        {
            // The filter drops any ID equal to Guid.Empty, so a defined ID left unset is never
            // listed.
            return new Guid[]
            {
                OptionJob
            }.Where(id => id != Guid.Empty);
        }
    }
}
