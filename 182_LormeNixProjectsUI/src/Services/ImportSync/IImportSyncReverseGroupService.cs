/*
 * Declares a single operation that takes a structure together with its structure model and reports
 * its outcome as a list of BrokenRule values.
 */
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public interface IImportSyncReverseGroupService
    {
        List<BrokenRule> ReverseGroups(Structure structure, StructureModel structureModel);
    }
}
