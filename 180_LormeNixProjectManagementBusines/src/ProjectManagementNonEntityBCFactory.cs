/*
 * Supplies the project-management factory for non-entity business components; it declares no
 * members, so every lookup and creation behaves exactly as NonEntityBCFactoryBase defines it.
 */
using LormeNix.Infrastructure.BC;
using LormeNix.ProjectManagement.BusinessEntities.InputFileImport;
using LormeNix.ProjectManagement.BusinessEntities.PackingSlips;
using LormeNix.ProjectManagement.BusinessEntities.Purging;
using LormeNix.ProjectManagement.BusinessEntities.Settings;
using LormeNix.ProjectManagement.BusinessEntities.TestInstruments;
using LormeNix.ProjectManagement.BusinessEntities.Sorting;
using LormeNix.ProjectManagement.BusinessEntities.TransactionSearching;
using LormeNix.ProjectManagement.BusinessLogic.InputFileImport;
using LormeNix.ProjectManagement.BusinessLogic.PackingSlips;
using LormeNix.ProjectManagement.BusinessLogic.Purging;
using LormeNix.ProjectManagement.BusinessLogic.Settings;
using LormeNix.ProjectManagement.BusinessLogic.TestInstruments;
using LormeNix.ProjectManagement.BusinessLogic.TransactionSearching;
using LormeNix.ProjectManagement.BusinessLogic.Sorting;
using LormeNix.ProjectManagement.BusinessLogic.StructureDesign;
using LormeNix.ProjectManagement.BusinessEntities.GroupingConfigurations;
using LormeNix.ProjectManagement.BusinessEntities.StructureDesign.Conversion;
using LormeNix.ProjectManagement.BusinessLogic.GroupingConfigurations;

namespace LormeNix.ProjectManagement.BusinessLogic
    {
    /// <summary>
    /// Empty subclass: changing how non-entity BCs are found or built here means overriding base
    /// members in this class.
    /// </summary>
    public class ProjectManagementNonEntityBCFactory : NonEntityBCFactoryBase
        {
        }
    }
