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
