using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.Administration.BusinessManagers.Integration
{
    /// <summary>
    /// The contract of <see cref="MgmtSchemeManagerBC"/>, as the projects screens (part 182) are handed it.
    /// </summary>
    public partial interface IMgmtSchemeManagerBC
    {
        IEnumerable<ApplicationCategoryNode> GetSelectedApplicationCategories(List<ImportTemplateNode> nodes);
        MgmtScheme GetStructureBasePattern(string name, Guid facilityId);
        IEnumerable<MgmtScheme> GetAllSchemesByType(SchemeType schemeType);
        IEnumerable<MgmtScheme> GetActiveMgmtSchemesWithBlankItem(LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility facility, SchemeType integratedProgramType = SchemeType.ImportPattern);
        bool ContainsSelectedBillOfMaterials(ImportTemplateNode node);
    }
}
