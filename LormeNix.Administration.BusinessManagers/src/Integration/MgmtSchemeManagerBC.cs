using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.Integration
{
    /// <summary>
    /// The management schemes' manager: an import pattern scheme keeps its tree of import template
    /// nodes as XML (each node an ImportTemplateNode element with its xsi:type).
    /// </summary>
    public class MgmtSchemeManagerBC : RootEntityManagerBC<MgmtScheme, MgmtSchemeManagerBC>
    {
        // The node types of an import pattern's groups. Their database ids can't be had: plain
        // distinct values stand for them.
        public static readonly Guid NodeTypeId_GroupLevels = new Guid("00000000-0000-0000-0001-000000000001");
        public static readonly Guid NodeTypeId_GroupRelease = new Guid("00000000-0000-0000-0001-000000000002");
        public static readonly Guid NodeTypeId_GroupDelivery = new Guid("00000000-0000-0000-0001-000000000003");
        public static readonly Guid NodeTypeId_GroupProduction = new Guid("00000000-0000-0000-0001-000000000004");
        public static readonly Guid NodeTypeId_Packages = new Guid("00000000-0000-0000-0001-000000000005");
        public static readonly Guid NodeTypeId_Bundles = new Guid("00000000-0000-0000-0001-000000000006");
        public static readonly Guid NodeTypeId_BundleProduction = new Guid("00000000-0000-0000-0001-000000000007");
        public static readonly Guid NodeTypeId_BundleDelivery = new Guid("00000000-0000-0000-0001-000000000008");
        public static readonly Guid NodeTypeId_BundleBandingPack = new Guid("00000000-0000-0000-0001-000000000009");
        public static readonly Guid NodeTypeId_Consolidation = new Guid("00000000-0000-0000-0001-00000000000a");
        public static readonly Guid NodeTypeID_WallMemeber = new Guid("00000000-0000-0000-0001-00000000000b");

        private static readonly XmlSerializer _importPatternSerializer = new XmlSerializer(
            typeof(List<ImportTemplateNode>),
            typeof(ImportTemplateNode).Assembly.GetTypes()
                .Where(type => type.IsSubclassOf(typeof(ImportTemplateNode)) && !type.IsAbstract).ToArray());

        /// <summary>
        /// The nodes of an import pattern; an empty pattern has none.
        /// </summary>
        public static List<ImportTemplateNode> GetImportPatternNodesFromString(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return new List<ImportTemplateNode>();
            }

            using (var reader = new StringReader(xml))
            {
                return (List<ImportTemplateNode>)_importPatternSerializer.Deserialize(reader);
            }
        }

        public static string GetStringFromImportPatternNodes(List<ImportTemplateNode> nodes)
        {
            using (var writer = new StringWriter())
            {
                _importPatternSerializer.Serialize(writer, nodes);
                return writer.ToString();
            }
        }

        protected override bool Realize(MgmtScheme entity)
        {
            return true;
        }
    }
}
