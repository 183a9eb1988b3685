using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// What the package import tree knows of the packaged entity types, and the categories it
    /// cloned while the tree was built.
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
    }
}
