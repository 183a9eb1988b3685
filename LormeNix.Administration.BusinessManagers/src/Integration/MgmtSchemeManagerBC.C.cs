using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Administration.BusinessEntities.Integration;

namespace LormeNix.Administration.BusinessManagers.Integration
{
    /// <summary>
    /// A structure's group level settings (its release groups, packages and bill of materials or
    /// shopping carts filters), which the projects screens (part 182) keep on the structure as XML:
    /// one group node of the import pattern's tree whose children are the kinds chosen.
    /// </summary>
    public partial class MgmtSchemeManagerBC
    {
        private static readonly XmlSerializer _groupLevelSettingsSerializer = new XmlSerializer(
            typeof(ImportGroupNode),
            typeof(ImportTemplateNode).Assembly.GetTypes()
                .Where(type => type.IsSubclassOf(typeof(ImportTemplateNode)) && !type.IsAbstract && type != typeof(ImportGroupNode)).ToArray());

        /// <summary>
        /// The XML of a group level settings node; null for no node.
        /// </summary>
        public static string GetStringFromImportGroupLevelSettingNodes(ImportGroupNode node)
        {
            if (node == null)
            {
                return null;
            }

            using (var writer = new StringWriter())
            {
                _groupLevelSettingsSerializer.Serialize(writer, node);
                return writer.ToString();
            }
        }

        /// <summary>
        /// The release group levels chosen; with no XML, the release group with none chosen.
        /// </summary>
        public static ImportGroupNode GetReleaseGroupLevelSettingNodesFromString(string xml)
        {
            return GetGroupLevelSettingsFromString(xml, NodeTypeId_GroupRelease);
        }

        /// <summary>
        /// The packages chosen; with no XML, the packages group with none chosen.
        /// </summary>
        public static ImportGroupNode GetPackageSettingsFromString(string xml)
        {
            return GetGroupLevelSettingsFromString(xml, NodeTypeId_Packages);
        }

        /// <summary>
        /// The bill of materials and shopping carts chosen; with no XML, the bill of materials group
        /// with none chosen.
        /// </summary>
        public static ImportGroupNode GetBOMShoppingCartSettingsFromString(string xml)
        {
            return GetGroupLevelSettingsFromString(xml, NodeTypeId_BillOfMaterials);
        }

        private static ImportGroupNode GetGroupLevelSettingsFromString(string xml, Guid nodeTypeId)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return new ImportGroupNode(nodeTypeId, string.Empty, true);
            }

            using (var reader = new StringReader(xml))
            {
                return (ImportGroupNode)_groupLevelSettingsSerializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Whether an import pattern's tree holds a bill of materials node.
        /// </summary>
        public static bool ContainsBillOfMaterialsNode(List<ImportTemplateNode> nodes)
        {
            return Descendants(nodes).Any(node => IsBillOfMaterials(node.NodeTypeId));
        }
    }
}
