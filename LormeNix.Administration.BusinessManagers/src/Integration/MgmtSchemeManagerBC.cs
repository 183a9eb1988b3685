using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Administration.BusinessManagers.Integration
{
    /// <summary>
    /// The management schemes' manager: an import pattern scheme keeps its tree of import template
    /// nodes as XML (each node an ImportTemplateNode element with its xsi:type), a structure its
    /// manual component settings; an application category node is filtered by the material
    /// categories of its application category.
    /// </summary>
    public partial class MgmtSchemeManagerBC : RootEntityManagerBC<MgmtScheme, MgmtSchemeManagerBC>, IMgmtSchemeManagerBC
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
        public static readonly Guid NodeTypeId_ManualComponent = new Guid("00000000-0000-0000-0001-00000000000c");
        public static readonly Guid NodeTypeId_BillOfMaterials = new Guid("00000000-0000-0000-0001-00000000000d");
        public static readonly Guid NodeTypeId_AccumulationGroupScheme = new Guid("00000000-0000-0000-0001-00000000000e");

        // The predefined import pattern of tract groups, which the facility's template list hides;
        // its stored id can't be had: a plain distinct value stands for it.
        public static readonly Guid TractGroupsImportPatternId = new Guid("00000000-0000-0000-0003-000000000001");

        // The report-specific categories that the production reports list beside the catalogue's
        // own: they have no catalogue entry, and their stored ids can't be had: plain distinct
        // values stand for them.
        public static readonly Guid ApplicationCategoryId_BeamCappingPlate = new Guid("00000000-0000-0000-0002-000000000001");
        public static readonly Guid ApplicationCategoryId_HardyFrameProducts = new Guid("00000000-0000-0000-0002-000000000002");
        public static readonly Guid ApplicationCategoryId_MetalStrapping = new Guid("00000000-0000-0000-0002-000000000003");
        public static readonly Guid ApplicationCategoryId_VeryBottomPlates = new Guid("00000000-0000-0000-0002-000000000004");
        public static readonly Guid ApplicationCategoryId_VeryTopPlates = new Guid("00000000-0000-0000-0002-000000000005");
        public static readonly Guid ApplicationCategoryId_WallCappingPlates = new Guid("00000000-0000-0000-0002-000000000006");
        public static readonly Guid ApplicationCategoryId_WallStrappings = new Guid("00000000-0000-0000-0002-000000000007");

        /// <summary>
        /// The catalogue's wall members category.
        /// </summary>
        public static Guid WallMembersApplicationCategoryId => LormeNix.Materials.Common.ApplicationCategoryIds.WallMembers;

        /// <summary>
        /// The application categories whose items carry a fabrication type and a location (the
        /// beams, placed in a floor, frame, roof or elsewhere), as the catalogue names them; none
        /// where the catalogue has no beams category.
        /// </summary>
        public static IEnumerable<Guid> FabricationTypeAndLocationSettingsApplicationCategoryIds
        {
            get
            {
                Guid beamsId = AppCatEnumID.Lookup(ApplicationCategoryEnum.Beams);
                return beamsId == Guid.Empty ? new Guid[0] : new[] { beamsId };
            }
        }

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

        private static readonly XmlSerializer _manualComponentSettingsSerializer = new XmlSerializer(typeof(List<ManualComponentSetting>));

        /// <summary>
        /// The manual component settings of a structure; none where it has no settings.
        /// </summary>
        public static List<ManualComponentSetting> GetManualComponentSettingNodesFromString(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return new List<ManualComponentSetting>();
            }

            using (var reader = new StringReader(xml))
            {
                return (List<ManualComponentSetting>)_manualComponentSettingsSerializer.Deserialize(reader);
            }
        }

        public static string GetStringFromManualComponentSettingNodes(List<ManualComponentSetting> settings)
        {
            using (var writer = new StringWriter())
            {
                _manualComponentSettingsSerializer.Serialize(writer, settings);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Every application category of the material catalogue: its name by its id.
        /// </summary>
        public Dictionary<Guid, string> GetAllApplicationCategories()
        {
            return DataModel.Instance.ApplicationCategoryCache.Where(model => model.IsValid)
                .ToDictionary(model => model.Entity.Id, model => model.Entity.Name);
        }

        /// <summary>
        /// Sets the node's material category filters to the material categories of its application
        /// category, as the catalogue now has them; a category that was ticked stays ticked.
        /// </summary>
        public static void GetMaterialCategoryFilters(ApplicationCategoryNode node)
        {
            var applicationCategory = DataModel.Instance.ApplicationCategoryCache[node.NodeTypeId];
            var ticked = new HashSet<Guid>(node.MaterialCategoryFilters.Where(filter => filter.IsChecked).Select(filter => filter.CategoryID));
            node.MaterialCategoryFilters.Clear();
            if (applicationCategory == null || !applicationCategory.IsValid)
            {
                return;
            }

            node.MaterialCategoryFilters.AddRange(applicationCategory.Entity.ApplicationMaterialCategories
                .Select(category => new MaterialCategoryFilter { CategoryID = category.Id, IsChecked = ticked.Contains(category.Id) }));
        }

        /// <summary>
        /// The name a set type's container node takes in an import pattern: the set type's own text
        /// (its selection list value).
        /// </summary>
        public string GetImportPatternSetTypeNodeNameFromSetType(LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem setType)
        {
            if (setType == null)
            {
                throw new ArgumentNullException(nameof(setType));
            }

            return setType.Value;
        }

        /// <summary>
        /// A selected node of the application category (its material category filters are read
        /// when filtering is switched on in its settings).
        /// </summary>
        public ApplicationCategoryNode CreateApplicationCategoryNode(Guid applicationCategoryId, string name)
        {
            return new ApplicationCategoryNode(applicationCategoryId, name, true);
        }

        public static bool IsManualComponent(Guid nodeTypeId) => nodeTypeId == NodeTypeId_ManualComponent;

        public static bool IsBillOfMaterials(Guid nodeTypeId) => nodeTypeId == NodeTypeId_BillOfMaterials;

        /// <summary>
        /// The group of the node type, found anywhere in the pattern's tree; null where it has none.
        /// </summary>
        public static ImportGroupNode GetGroupNode(Guid nodeTypeId, List<ImportTemplateNode> nodes)
        {
            return Descendants(nodes).OfType<ImportGroupNode>().FirstOrDefault(node => node.NodeTypeId == nodeTypeId);
        }

        public static ImportGroupNode GetPackageGroupNode(Guid nodeTypeId, List<ImportTemplateNode> nodes) => GetGroupNode(nodeTypeId, nodes);

        public static ImportGroupNode GetBundleGroupNode(Guid nodeTypeId, List<ImportTemplateNode> nodes) => GetGroupNode(nodeTypeId, nodes);

        /// <summary>
        /// The selected application categories anywhere in the pattern's tree.
        /// </summary>
        public IEnumerable<ApplicationCategoryNode> GetSelectedApplicationCategories(List<ImportTemplateNode> nodes)
        {
            return Descendants(nodes).OfType<ApplicationCategoryNode>().Where(node => node.IsSelected).ToList();
        }

        /// <summary>
        /// The facility's import pattern of that name (ignoring case), read from the database; null
        /// where it has none.
        /// </summary>
        public MgmtScheme GetStructureBasePattern(string name, Guid facilityId)
        {
            Facility facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(facilityId);
            return facility?.MgmtSchemes.FirstOrDefault(scheme => scheme.SchemeType == SchemeType.ImportPattern
                && string.Equals(scheme.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private static IEnumerable<ImportTemplateNode> Descendants(IEnumerable<ImportTemplateNode> nodes)
        {
            return (nodes ?? Enumerable.Empty<ImportTemplateNode>())
                .SelectMany(node => new[] { node }.Concat(Descendants(node.ChildImportTemplateNodes)));
        }

        protected override bool Realize(MgmtScheme entity)
        {
            return true;
        }

        /// <summary>
        /// Every stored scheme of the kind.
        /// </summary>
        public IEnumerable<MgmtScheme> GetAllSchemesByType(SchemeType schemeType)
        {
            return GetAllItems().Cast<MgmtScheme>().Where(scheme => scheme.SchemeType == schemeType).ToList();
        }
    }
}
