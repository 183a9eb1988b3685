using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The structure categories a transaction's new structures can take an import pattern by (the
    /// options model and tract group imports, part 182, ask for them).
    /// </summary>
    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// The structure categories that an active import pattern of the transaction's project
        /// facility names as its default category, with those import patterns; none where the
        /// transaction or its project's facility can't be had.
        /// </summary>
        public IEnumerable<ApplicationSelectionListItem> GetStructureCategoriesWithImportPatterns(long orderTransactionDbId, out IEnumerable<MgmtScheme> mgmtSchemes)
        {
            mgmtSchemes = Enumerable.Empty<MgmtScheme>();

            OrderTransaction orderTransaction = Get(Guid.Empty, orderTransactionDbId, false);
            if (orderTransaction == null)
            {
                return Enumerable.Empty<ApplicationSelectionListItem>();
            }

            Project project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(orderTransaction.ProjectId, orderTransaction.ProjectDbId);
            if (project?.Facility?.MgmtSchemes == null)
            {
                return Enumerable.Empty<ApplicationSelectionListItem>();
            }

            List<MgmtScheme> importPatterns = project.Facility.MgmtSchemes
                .Where(scheme => scheme.IsActive && scheme.SchemeType == SchemeType.ImportPattern && scheme.DefaultStructureCategoryId.HasValue)
                .ToList();
            mgmtSchemes = importPatterns;

            var categoryIds = new HashSet<Guid>(importPatterns.Select(scheme => scheme.DefaultStructureCategoryId.Value));
            return ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.StructureCategory)
                .Where(category => categoryIds.Contains(category.Id))
                .ToList();
        }
    }

    public partial interface IOrderTransactionManagerBC
    {
        IEnumerable<ApplicationSelectionListItem> GetStructureCategoriesWithImportPatterns(long orderTransactionDbId, out IEnumerable<MgmtScheme> mgmtSchemes);
    }
}
