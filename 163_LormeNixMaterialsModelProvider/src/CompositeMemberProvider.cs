/*
 * Holds one composite member together with its connection and persists changes through
 * SqlCompositeMember. Update returns this when Same finds no difference. Otherwise it writes
 * within the transaction and returns a new provider wrapping the new member, leaving this one
 * holding the old value.
 */
using LormeNix.Materials.Model;
using System;

namespace LormeNix.Materials.ModelProvider
{
  sealed class CompositeMemberProvider : ICompositeMemberProvider
  {
    private Connection _connection;
    private CompositeMember _compositeMember;

    public Guid Id { get { return _compositeMember.Id; } }

    public Connection Connection { get { return _connection; } }

    public CompositeMember CompositeMember
    {
      get { return _compositeMember; }
    }

    public CompositeMemberProvider(Connection connection, CompositeMember compositeMember)
    {
      _connection = connection;
      _compositeMember = compositeMember;
    }

    #region CompositeMemberProvider Members

    public ICompositeMemberProvider Update(ITransactionProvider itransaction, CompositeMember compositeMember)
    {
      if (_compositeMember.Same(compositeMember))
        return this;

      TransactionProvider transaction = (TransactionProvider)itransaction;
      SqlCompositeMember.Update(transaction, compositeMember);

      return new CompositeMemberProvider(transaction.Connection, compositeMember);
    }

    public void Delete(ITransactionProvider itransaction, ICompositeMemberProvider self)
    {
      // Deletes by the id of the member this provider was created with, inside the caller's
      // transaction.
      SqlCompositeMember.Delete((TransactionProvider)itransaction, this.Id);
    }
    #endregion
  }
}
