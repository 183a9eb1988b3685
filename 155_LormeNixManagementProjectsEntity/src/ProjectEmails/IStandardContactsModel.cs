/*
 * A database-backed object that gives a reference and optional designer, estimator and sales
 * person identifiers.
 */
using System;

namespace LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails
{
    public interface IStandardContactsModel : IBusinessObjectModel
    {
        Guid? DesignerId { get; }
        Guid? EstimatorId { get; }
        Guid? SalesPersonId { get; }

        string Reference { get; }
    }
}
