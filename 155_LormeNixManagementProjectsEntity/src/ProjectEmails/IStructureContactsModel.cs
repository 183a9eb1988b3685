/*
 * Contact identifiers of a structure, with a settable parent order transaction and the parent's
 * database identifier.
 */
using LormeNix.Management.Projects.EntityFramework.Models;

namespace LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails
{
    public interface IStructureContactsModel : IStandardContactsModel
    {
        OrderTransactionModel OrderTransaction { get; set; }

        long ParentDbId { get; }
    }
}
