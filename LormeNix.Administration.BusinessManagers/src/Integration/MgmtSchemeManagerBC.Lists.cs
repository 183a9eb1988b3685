using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;

namespace LormeNix.Administration.BusinessManagers.Integration
{
    /// <summary>
    /// The scheme lists and import settings the projects screens (part 182) call: a facility's
    /// active schemes of a kind behind a blank entry, whether an import pattern's XML reads, whether
    /// a pattern node chooses a bill of materials, and a structure's release group, level and
    /// shopping cart settings brought in line with the groups, levels and carts its model holds.
    /// </summary>
    public partial class MgmtSchemeManagerBC
    {
        /// <summary>
        /// The facility's active schemes of the kind, by name, behind a blank entry (the empty id,
        /// no name) that stands for none.
        /// </summary>
        public IEnumerable<MgmtScheme> GetActiveMgmtSchemesWithBlankItem(Facility facility, SchemeType integratedProgramType = SchemeType.ImportPattern)
        {
            var schemes = new List<MgmtScheme> { new MgmtScheme(Guid.Empty) { Name = string.Empty } };
            if (facility?.MgmtSchemes != null)
            {
                schemes.AddRange(facility.MgmtSchemes
                    .Where(scheme => scheme.IsActive && scheme.SchemeType == integratedProgramType)
                    .OrderBy(scheme => scheme.Name, StringComparer.CurrentCultureIgnoreCase));
            }

            return schemes;
        }

        /// <summary>
        /// Whether the import pattern's XML (brought in for the facility) reads as an import
        /// pattern's nodes: a pattern that doesn't read or holds no node is not valid.
        /// </summary>
        public static bool IsImportPatternXMLValid(string importPatternXML, Facility facility)
        {
            if (string.IsNullOrWhiteSpace(importPatternXML))
            {
                return false;
            }

            List<ImportTemplateNode> nodes;
            try
            {
                nodes = GetImportPatternNodesFromString(importPatternXML);
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }

            return nodes != null && nodes.Any();
        }

        /// <summary>
        /// Whether a bill of materials node under the pattern node (or the node itself) is chosen.
        /// </summary>
        public bool ContainsSelectedBillOfMaterials(ImportTemplateNode node)
        {
            return node != null && Descendants(new[] { node }).Any(n => IsBillOfMaterials(n.NodeTypeId) && n.IsSelected);
        }

        /// <summary>
        /// Brings the structure's release group settings in line with its model: a node for each
        /// release group of the model (one unnamed group where it has none), holding a node for
        /// each of the model's levels. Groups and levels already set keep their choice; new ones are
        /// chosen as the import pattern's release group node is (chosen where the pattern has
        /// none); those the model no longer holds are taken out.
        /// </summary>
        public static void UpdateReleaseGroupSettings(IEnumerable<string> releaseGroups, IEnumerable<string> levels, List<ImportTemplateNode> importPatternNodes, List<ImportTemplateNode> settingNodes)
        {
            if (settingNodes == null)
            {
                return;
            }

            bool selectNew = GetGroupNode(NodeTypeId_GroupRelease, importPatternNodes ?? new List<ImportTemplateNode>())?.IsSelected ?? true;
            List<string> groupNames = (releaseGroups ?? new[] { string.Empty }).Distinct().ToList();
            List<string> levelNames = (levels ?? Enumerable.Empty<string>()).Distinct().ToList();

            SyncNodes(settingNodes, groupNames, NodeTypeId_GroupRelease, selectNew);
            foreach (ImportTemplateNode groupNode in settingNodes)
            {
                SyncNodes(groupNode.ChildImportTemplateNodes, levelNames, NodeTypeId_GroupLevels, groupNode.IsSelected);
            }
        }

        /// <summary>
        /// Brings the structure's shopping cart settings in line with its model's bill of materials
        /// cart groups: carts already set keep their choice; new ones are chosen where the import
        /// pattern chooses a bill of materials; those the model no longer holds are taken out.
        /// </summary>
        public static void UpdateBOMShoppingCartSettings(IEnumerable<string> shoppingCarts, List<ImportTemplateNode> importPatternNodes, List<ImportTemplateNode> settingNodes)
        {
            if (settingNodes == null)
            {
                return;
            }

            bool selectNew = Descendants(importPatternNodes).Any(node => IsBillOfMaterials(node.NodeTypeId) && node.IsSelected);
            SyncNodes(settingNodes, (shoppingCarts ?? Enumerable.Empty<string>()).Distinct().ToList(), NodeTypeId_BillOfMaterials, selectNew);
        }

        private static void SyncNodes(List<ImportTemplateNode> nodes, IList<string> names, Guid nodeTypeId, bool selectNew)
        {
            nodes.RemoveAll(node => !names.Contains(node.Name ?? string.Empty));
            foreach (string name in names.Where(name => nodes.All(node => (node.Name ?? string.Empty) != name)))
            {
                nodes.Add(new ImportGroupNode(nodeTypeId, name, selectNew));
            }
        }
    }
}
