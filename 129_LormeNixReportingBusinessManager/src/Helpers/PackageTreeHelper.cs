using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// What the package import tree knows of the packaged entity types, and the categories it
    /// cloned while the tree was built; the tree itself: built from an archive's items and what
    /// they depend on, refreshed for the import's options, checked, and applied to the archive.
    /// </summary>
    public static class PackageTreeHelper
    {
        /// <summary>The types whose items show a thumbnail: those that carry a shared image.</summary>
        public static readonly ICollection<Type> ImageTypes = new HashSet<Type>
        {
            typeof(OutputScheme), typeof(SharedImage), typeof(ReportBlock), typeof(ReportDefinition),
            typeof(ReportDefinitionCategory), typeof(ReportBlockCategory), typeof(SchemeCategory)
        };

        /// <summary>The types whose name is their identity, so a clashing name cannot be changed.</summary>
        public static readonly ICollection<Type> NonRenameableTypes = new HashSet<Type> { typeof(StyleInstance) };

        /// <summary>The clones of categories made for the tree, by the id of the category they replace.</summary>
        public static readonly Dictionary<Guid, BaseEntity> ClonedCategoryCache = new Dictionary<Guid, BaseEntity>();

        /// <summary>
        /// One root node for each of the items, with the items that each depends on in the archive
        /// beneath it (an item already met higher on its branch is not repeated).
        /// </summary>
        public static List<PackageTreeNode> BuildPackageTree<T>(IEnumerable<T> items, ArchiveContext archiveContext) where T : BaseEntity
        {
            return items.Select(item => BuildNode(item, archiveContext, new HashSet<Guid>())).ToList();
        }

        /// <summary>The tree of the archive's report translations.</summary>
        public static List<PackageTreeNode> BuildTranslationTree(ArchiveContext archiveContext)
        {
            return BuildPackageTree(archiveContext.ReportTranslations, archiveContext);
        }

        private static PackageTreeNode BuildNode(BaseEntity entity, ArchiveContext archiveContext, HashSet<Guid> branch)
        {
            BaseEntity existing = archiveContext.Dependancies.FirstOrDefault(d => d.ParentEntityId == entity.Id)?.ExistingInstance;
            var node = new PackageTreeNode(new PackageItemWrapper(entity, existing));
            branch.Add(entity.Id);
            foreach (BaseEntity child in archiveContext.GetDependantEntities(entity))
            {
                if (!branch.Contains(child.Id))
                    node.AddDependancy(BuildNode(child, archiveContext, branch));
            }
            branch.Remove(entity.Id);
            return node;
        }

        /// <summary>
        /// Applies the options to the tree: categories are imported only when they are restored,
        /// reporting settings only when they are processed.
        /// </summary>
        public static void RefreshPackageTree(IEnumerable<PackageTreeNode> nodes, ImportControlOptions controlOptions)
        {
            foreach (PackageTreeNode node in nodes)
            {
                Type type = node.ItemWrapper.Type;
                if (controlOptions != null && (type == typeof(ReportDefinitionCategory) || type == typeof(ReportBlockCategory) || type == typeof(SchemeCategory)))
                    node.ItemWrapper.UpdateBlockedStatus(!controlOptions.RestoreCatagory);
                else if (controlOptions != null && type == typeof(LormeNix.Reporting.BusinessEntities.Settings.ReportingSettings))
                    node.ItemWrapper.UpdateBlockedStatus(!controlOptions.ProcessReportingSettings);
                RefreshPackageTree(node.Dependancies, controlOptions);
            }
        }

        /// <summary>
        /// True when every branch can be imported; each node learns on the way whether all that
        /// it depends on can.
        /// </summary>
        public static bool IsPackageTreeValid(IEnumerable<PackageTreeNode> nodes)
        {
            bool valid = true;
            foreach (PackageTreeNode node in nodes)
            {
                node.AreDependanciesValid = IsPackageTreeValid(node.Dependancies);
                valid &= node.IsBranchValid();
            }
            return valid;
        }

        /// <summary>Takes the items of the tree that will not be imported out of the archive.</summary>
        public static void UpdateArchiveEntities(IEnumerable<PackageTreeNode> nodes, ImportControlOptions controlOptions, ArchiveContext archiveContext)
        {
            foreach (PackageTreeNode node in nodes)
            {
                if (!node.ItemWrapper.WillBeImported)
                    archiveContext.RemoveItem(node.ItemWrapper);
                UpdateArchiveEntities(node.Dependancies, controlOptions, archiveContext);
            }
        }
    }
}
