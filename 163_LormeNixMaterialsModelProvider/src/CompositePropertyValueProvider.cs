/*
 * Wraps one composite property value and the connection it belongs to, writing edits and deletions
 * through SqlCompositePropertyValue. Update skips the database and returns this when Same finds
 * the new value equal. Otherwise it updates the row identified by this provider's id within the
 * transaction and returns a fresh provider, so the original keeps the old value.
 */
using LormeNix.Materials.Model;
using System;

namespace LormeNix.Materials.ModelProvider
{
  class CompositePropertyValueProvider : ICompositePropertyValueProvider
  {
    private Connection _connection;
    private CompositePropertyValue _compositePropertyValue;

    public Guid Id { get { return _compositePropertyValue.Id; } }

    public Connection Connection { get { return _connection; } }

    public CompositePropertyValue CompositePropertyValue
    {
      get { return _compositePropertyValue; }
    }

    public CompositePropertyValueProvider(Connection connection, CompositePropertyValue compositePropertyValue)
    {
      _connection = connection;
      _compositePropertyValue = compositePropertyValue;
    }

    #region CompositePropertyValueProvider Members

    public ICompositePropertyValueProvider Update(ITransactionProvider itransaction, CompositePropertyValue compositePropertyValue)
    {
      if (_compositePropertyValue.Same(compositePropertyValue))
        return this;

      TransactionProvider transaction = (TransactionProvider)itransaction;
      SqlCompositePropertyValue.Update(transaction, this.Id, compositePropertyValue);

      // The new provider takes the transaction's connection rather than this instance's stored
      // one.
      return new CompositePropertyValueProvider(transaction.Connection, compositePropertyValue);
    }

    public void Delete(ITransactionProvider itransaction, ICompositePropertyValueProvider self)
    {
      SqlCompositePropertyValue.Delete((TransactionProvider)itransaction, this.Id);
    }
    #endregion
  }
}
