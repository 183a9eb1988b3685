using System;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    public partial interface IStructureManagerBC
    {
        /// <summary>
        /// The root manager's safe read (the selected structure, read again for its reports), which
        /// <see cref="StructureManagerBC"/> inherits.
        /// </summary>
        Structure Get(Guid id, long? databaseId, bool safe);
    }
}
