using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Whether a structure's import brings the bill of materials' notes (the item overview, part
    /// 182, then leaves the notes of its bill of materials items to the import).
    /// </summary>
    public partial class StructureManagerBC
    {
        /// <summary>
        /// Whether the structure's model import pattern holds a selected bill of materials container
        /// that imports its notes; false for a structure without a pattern.
        /// </summary>
        public static bool DoesStructureImportPatternIncludeBOMNotes(Structure structure)
        {
            if (string.IsNullOrWhiteSpace(structure?.ModelImportPatternXML))
            {
                return false;
            }

            List<ImportTemplateNode> nodes = MgmtSchemeManagerBC.GetImportPatternNodesFromString(structure.ModelImportPatternXML);
            return Flatten(nodes).OfType<BillOfMaterialsContainerNode>().Any(node => node.IsSelected && node.ImportNotes);
        }

        private static IEnumerable<ImportTemplateNode> Flatten(IEnumerable<ImportTemplateNode> nodes)
        {
            foreach (ImportTemplateNode node in nodes ?? Enumerable.Empty<ImportTemplateNode>())
            {
                yield return node;
                foreach (ImportTemplateNode child in Flatten(node.ChildImportTemplateNodes))
                {
                    yield return child;
                }
            }
        }
    }
}
