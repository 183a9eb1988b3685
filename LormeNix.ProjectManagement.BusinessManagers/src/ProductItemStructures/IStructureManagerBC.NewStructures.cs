using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The new structures' members the projects screens (part 182) call through the contract.
    /// </summary>
    public partial interface IStructureManagerBC
    {
        Structure CreateEntity(OrderTransaction orderTransaction);

        void SetPreSaveDefaultsForNewStructures(IEnumerable<Structure> structures, Project project, OrderTransaction orderTransaction, bool persistJobSiteInfoId = false, bool isSuppressed = false);

        DirectoryPath GenerateStructureFolderPath(Structure structure, OrderTransaction orderTransaction, Project project, FolderType folderType = FolderType.StructureExport, bool createFolder = true);

        DirectoryPath GenerateStructureFolderPath(Structure structure, FolderType folderType, bool createFolder = true);

        void CreateModelFolder(Structure structure, Model model);

        List<BrokenRule> UpdateStructureJobNames(IEnumerable<Structure> structures, Project project, OrderTransaction orderTransaction, bool saveStructures = false);

        void RemoveUnusedComponents(Structure structure, IEnumerable<Item> items);

        Structure GetBySet(Set set);

        void UpdateStructureJobName(Structure structure, JobNameConfigurationSettings settings, ApplicationSelectionListItem projectCategory, OrderTransaction orderTransaction);
    }
}
