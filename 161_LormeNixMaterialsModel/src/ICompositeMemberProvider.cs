/*
 * Wraps one CompositeMember with Update and Delete, both run within a transaction. Update returns
 * an ICompositeMemberProvider.
 */
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface ICompositeMemberProvider : IProvider
    {
        CompositeMember CompositeMember { get; }

        ICompositeMemberProvider Update(ITransactionProvider transaction, CompositeMember item);

        void Delete(ITransactionProvider transaction, ICompositeMemberProvider self);
    }
}
