#region

using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;

#endregion

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    /// Defines the contract for a manager which performs update operations on supported entities which require specific
    /// operations to be executed with regards to report templates.
    /// </summary>
    /// <typeparam name="TEntity">The entity managed by the specific manager</typeparam>
    internal interface IReportTemplateHandlingManagerBC<TEntity> where TEntity : BaseEntity
    {
        /// <summary>
        /// Tries to retrieve a collection of report ids which are required to be validated and a collection of report
        /// definitions which will require an update operation at the end of the clean up processs
        /// </summary>
        bool TryGetRequiredTemplateIds(IEnumerable<TEntity> entities, out ICollection<Guid> reportIds, out ICollection<ReportDefinition> reportsToUpdate);
    }
}
