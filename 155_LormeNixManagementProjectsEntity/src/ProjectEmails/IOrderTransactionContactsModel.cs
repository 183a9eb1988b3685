/*
 * Contact identifiers of an order transaction, extended with its structures, its project and an
 * optional employee identifier.
 */
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.ProjectManagement.BusinessEntities;
using System;
using System.Collections.Generic;

namespace LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails
{
    public interface IOrderTransactionContactsModel : IStandardContactsModel
    {
        IEnumerable<StructureModel> Children { get; }
        ProjectModel Project { get; }
        Guid? EmployeeId { get; }
    }
}
