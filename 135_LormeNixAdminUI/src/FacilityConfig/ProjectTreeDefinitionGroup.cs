using System;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;

namespace LormeNix.Admin.UI.FacilityConfig
{
    /// <summary>
    /// One level of the projects tree (projects, transactions, structures, deliveries, ...), with
    /// the definitions that make up its nodes' labels and sort.
    /// </summary>
    public class ProjectTreeDefinitionGroup : IProjectTreeDefinition
    {
        public ProjectTreeDefinitionGroup(Guid id, string name, string description, int level, bool isExpanded, TreeBusinessObjectType treeBusinessObjectType)
        {
            Id = id;
            Name = name;
            Description = description;
            Level = level;
            IsExpanded = isExpanded;
            TreeBusinessObjectType = treeBusinessObjectType;
        }

        public Guid Id { get; }

        public string Name { get; }

        public string Description { get; }

        public int Level { get; }

        public bool IsExpanded { get; set; }

        public TreeBusinessObjectType TreeBusinessObjectType { get; }

        public ObservableCollection<ProjectTreeDefinition> ProjectTreeDefinitions { get; } = new ObservableCollection<ProjectTreeDefinition>();

        public ObservableCollection<ProjectTreeDefinitionGroup> SubGroups { get; } = new ObservableCollection<ProjectTreeDefinitionGroup>();

        /// <summary>
        /// The property a new definition of this level starts with: the first property of the
        /// level's business object (the metadata named after the tree type); empty where there is
        /// no such metadata.
        /// </summary>
        public string GetDefaultCategory()
        {
            var metadata = MetadataHelper.GetAllBusinessObjectMetadata()?.SourceCollection?.OfType<BusinessObjectMetadata>()
                .FirstOrDefault(businessObject => string.Equals(businessObject.Name, TreeBusinessObjectType.ToString(), StringComparison.InvariantCultureIgnoreCase));
            return metadata?.Properties.OfType<BusinessPropertyMetadata>().Select(property => property.Name).FirstOrDefault() ?? string.Empty;
        }
    }
}
