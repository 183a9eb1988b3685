using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Tract structures: a structure that follows a tract master holds the master's database id.
    /// </summary>
    public partial class StructureManagerBC
    {
        /// <summary>
        /// Takes the structure off its tract master (it no longer follows the master's model) and
        /// saves it; a structure with no master is left as it is. The projects shell (part 182)
        /// calls it after removing the master's model information from the structure.
        /// </summary>
        public List<BrokenRule> UnsetStructureFromMaster(Structure structure)
        {
            if (structure == null || !structure.HasTractMaster)
            {
                return new List<BrokenRule>();
            }

            structure.TractMasterStructuresDbId = null;
            return Update(structure);
        }
    }
}
