using System.Linq;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The numbering system look-ups the projects screens (part 182) make before they generate or
    /// check a reference.
    /// </summary>
    public partial class NumberingSystemManagerBC
    {
        /// <summary>
        /// The numbering system that generates the references of a category for an organization
        /// (a facility): the first of that category in the nearest numbering configuration block
        /// (the organization's own, else its parents'); null where there is no such block or system.
        /// </summary>
        public NumberingSystem GetNumberingSystemUsedForGeneratingReference(IOrganization owner, CategoryType categoryType)
        {
            IConfigurationBlock block = owner == null ? null : ConfigurationBlockManagerBC.GetNearestConfigurationBlock(owner, ConfigurationBlockTypeIds.Numbering);
            if (block == null)
            {
                return null;
            }

            return GetIdsByParent(typeof(ConfigurationBlock), block.Id)
                .Select(id => Get(id))
                .FirstOrDefault(ns => ns != null && ns.CategoryType == categoryType);
        }

        /// <summary>Whether the numbering system's reference is built with an item of this type.</summary>
        public bool DoesNumberingSystemContainReferenceItem(NumberingSystem numberingSystem, ApplicationSelectionListItemType referenceItemType)
        {
            return numberingSystem != null
                && ((INumberingSystemCollection)numberingSystem).GetSelectedReferenceItems()
                    .Any(item => item.ReferenceItem != null && item.ReferenceItem.Name != null
                        && item.ReferenceItem.Name.ApplicationSelectionListItemType == referenceItemType);
        }
    }

    public partial interface INumberingSystemManagerBC
    {
        NumberingSystem GetNumberingSystemUsedForGeneratingReference(IOrganization owner, CategoryType categoryType);

        bool DoesNumberingSystemContainReferenceItem(NumberingSystem numberingSystem, ApplicationSelectionListItemType referenceItemType);
    }
}
