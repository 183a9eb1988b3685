using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.EntityTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The report group relationships' manager: the ids of the nodes that the relationships screen adds beside
    /// the application categories (the four beam locations and the services' parent), which an imported beam
    /// also takes by its location. Each stands for a stored id, which can't be had: a plain GUID of its own.
    /// </summary>
    public static class ReportGroupRelationshipManagerBC
    {
        public static readonly Guid ReportGroupRelationship_BeamsFloorId = new Guid("979AE633-55DD-4A89-8798-5779C1003EDB");

        public static readonly Guid ReportGroupRelationship_BeamsFrameId = new Guid("534613E0-059B-476F-8588-E8B29AA0C8B3");

        public static readonly Guid ReportGroupRelationship_BeamsOtherId = new Guid("F0B3D3F6-FA96-47B6-AFAE-162F405C9A32");

        public static readonly Guid ReportGroupRelationship_BeamsRoofId = new Guid("1E2BD778-585C-43BB-83DC-EFDA069D8DFF");

        public static readonly Guid ReportGroupRelationship_ServicesParentId = new Guid("69AA6247-87EE-4878-B383-16DE99D0937C");

        /// <summary>
        /// The report group relationship of an owner (an application category, material category, beam
        /// location ...) of the given relationship type, from the relationships stored
        /// ([LormeNix].[Get_ItemGroupEntities] through the business controller); null where the owner has none.
        /// A stored relationship holds no usage category, so an entity type's usage category, which the
        /// import passes with a component's entity type, does not narrow the match.
        /// </summary>
        public static ReportGroupRelationship GetReportGroupRelationship(Guid ownerId, EntityTypeUsageCategory? usageCategory = null, ReportGroupRelationshipType reportGroupRelationshipType = ReportGroupRelationshipType.ApplicationCategory)
        {
            var transactionManager = new TransactionManager(DataContextBuilder.DefaultContext);
            IEnumerable<ReportGroupRelationship> relationships =
                transactionManager.ExecuteMethodInNonEntityBC<IEnumerable<ReportGroupRelationship>, ReportGroupRelationshipBC>(
                    ReportGroupRelationshipBC.CustomFunction.GetAll, new object[] { });

            return relationships?.FirstOrDefault(r => r.OwnerId == ownerId && r.OwnerType == reportGroupRelationshipType);
        }

        /// <summary>
        /// Reads the stored report group relationships again ([LormeNix].[Get_ItemGroupEntities]
        /// through the business controller) into the application's cache
        /// (<see cref="LormeNix.Fusion.Model.ApplicationModel.ReportGroupRelationships"/>), which
        /// then holds exactly those read.
        /// </summary>
        public static void RefreshReportGroupRelationships()
        {
            var transactionManager = new TransactionManager(DataContextBuilder.DefaultContext);
            List<ReportGroupRelationship> relationships =
                (transactionManager.ExecuteMethodInNonEntityBC<IEnumerable<ReportGroupRelationship>, ReportGroupRelationshipBC>(
                    ReportGroupRelationshipBC.CustomFunction.GetAll, new object[] { }) ?? Enumerable.Empty<ReportGroupRelationship>()).ToList();

            var cache = LormeNix.Fusion.Model.ApplicationModel.ReportGroupRelationships;
            cache.Clear();
            foreach (ReportGroupRelationship relationship in relationships)
            {
                cache.Add(relationship);
            }
        }
    }
}
