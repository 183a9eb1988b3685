/*
 * Contact identifiers of a project, extended with its order transactions as children.
 */
using System.Collections.Generic;

namespace LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails
{
    public interface IProjectContactsModel : IStandardContactsModel
    {
        IEnumerable<OrderTransactionModel> Children { get; }
    }
}
