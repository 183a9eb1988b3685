using System;
using System.Collections.Generic;

namespace Daldaren.Materials
{
    /// <summary>
    /// The material ids that older jobs saved wrongly from the Dordatix database, each with the id
    /// that replaces it when such a job is read. The sources give no pairs, so the table is empty.
    /// </summary>
    internal static class MaterialIDSubstitutions
    {
        internal static readonly Dictionary<Guid, Guid> SubstitutionsTable = new Dictionary<Guid, Guid>();
    }
}
