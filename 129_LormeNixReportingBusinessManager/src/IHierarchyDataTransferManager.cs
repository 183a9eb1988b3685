#region

using System;
using System.Collections.Generic;
using System.Xml;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers.Helpers;

#endregion

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    ///     Defines the contract for a manager implementing the conversion of Reporting related hierarchical entities from and
    ///     to XML, in addition to performing the entities merge during import
    /// </summary>
    public interface IHierarchyDataTransferManager : IDataTransferManager, IDataManager
    {
        /// <summary>
        /// Entity types that can be roots of the hierarchy; one call of DefineRootItems is made for
        /// each type.
        /// </summary>
        IList<Type> RootItemTypes { get; }

        /// <summary>
        /// Checks the name against the other entities in this transfer instead of against the
        /// database.
        /// </summary>
        bool IsEntityNameUnique(IDataMoverIntegration entity, DataTransferEntities availableEntities);

        List<IDataMoverIntegration> DefineRootItems(Type rootItemType, IEnumerable<IDataMoverIntegration> availableItems);

        /// <summary>
        /// Adds the import content so that a node can be resolved against related data in the same
        /// file.
        /// </summary>
        IDataMoverIntegration CreateAndPopulateReportingEntity(XmlNode node, IDataContent importContent);
    }
}
