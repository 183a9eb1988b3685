using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The project numbering look-up the Management load test (part 075) makes before it generates
    /// a new project's reference.
    /// </summary>
    public partial class NumberingSystemManagerBC
    {
        /// <summary>
        /// The numbering system that generates project references for an organization (a
        /// facility): the category form with <see cref="CategoryType.Project"/>, as part 153's job
        /// creation asks for a project's numbering system.
        /// </summary>
        public NumberingSystem GetNumberingSystemUsedForGeneratingReference(IOrganization owner)
        {
            return GetNumberingSystemUsedForGeneratingReference(owner, CategoryType.Project);
        }
    }
}
