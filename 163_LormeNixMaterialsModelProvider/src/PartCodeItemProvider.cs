/*
 * Wraps one stock-length part code item together with the connection it was read on. Update and
 * Delete cast the incoming transaction to TransactionProvider and write through SqlPartCodeItem.
 * Update never changes this instance but hands back a provider for the new item.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
  internal class PartCodeItemProvider : IPartCodeItemProvider
  {
    #region Members
    Connection _connection;
    PartCodeItem _partCodeItem;
    #endregion
    #region Properties
    public Guid Id { get { return _partCodeItem.Id; } }
    public Connection Connection { get { return _connection; } }
    public PartCodeItem PartCodeItem { get { return _partCodeItem; } }
    #endregion
    #region Constructors
    public PartCodeItemProvider(Connection connection, PartCodeItem partCodeItem)
    {
      _connection = connection;
      _partCodeItem = partCodeItem;
    }
    #endregion
    #region Implement IPartCodeItemProvider
    public LormeNix.Materials.Model.IPartCodeItemProvider Update(ITransactionProvider itransaction, PartCodeItem partCodeItem)
    {
      // Same() lets an unchanged item return this instance with no database write. Otherwise the
      // returned provider takes its Id from the passed item, not from this one.
      if (_partCodeItem.Same(partCodeItem)) return this;

      TransactionProvider transaction = (TransactionProvider)itransaction;

      SqlPartCodeItem.Update(transaction, Id, partCodeItem);

      return new PartCodeItemProvider(transaction.Connection, partCodeItem);
    }

    public void Delete(ITransactionProvider itransaction)
    {
      SqlPartCodeItem.Delete((TransactionProvider)itransaction, Id);
    }
    #endregion Implement IPartCodeItemProvider
  }
}
