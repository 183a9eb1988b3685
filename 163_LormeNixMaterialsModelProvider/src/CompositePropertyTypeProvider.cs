/*
 * Wraps one composite property type and its connection, persisting edits through
 * SqlCompositePropertyType inside a caller-supplied transaction. Instances act as snapshots.
 * Update returns this when Same reports no change; otherwise it stores the new value under this
 * provider's id and returns a new provider, so callers must keep the returned reference.
 */
using LormeNix.Materials.Model;
using System;

namespace LormeNix.Materials.ModelProvider
{
  class CompositePropertyTypeProvider : ICompositePropertyTypeProvider
  {
    private Connection _connection;
    private CompositePropertyType _compositePropertyType;

    public Guid Id { get { return _compositePropertyType.Id; } }

    public Connection Connection { get { return _connection; } }

    public CompositePropertyType CompositePropertyType
    {
      get { return _compositePropertyType; }
    }

    public CompositePropertyTypeProvider(Connection connection, CompositePropertyType compositePropertyType)
    {
      _connection = connection;
      _compositePropertyType = compositePropertyType;
    }

    #region CompositePropertyTypeProvider Members

    public ICompositePropertyTypeProvider Update(ITransactionProvider itransaction, CompositePropertyType compositePropertyType)
    {
      if (_compositePropertyType.Same(compositePropertyType))
        return this;

      // Casting to the concrete TransactionProvider throws InvalidCastException for any other
      // ITransactionProvider implementation.
      TransactionProvider transaction = (TransactionProvider)itransaction;
      SqlCompositePropertyType.Update(transaction, this.Id, compositePropertyType);

      return new CompositePropertyTypeProvider(transaction.Connection, compositePropertyType);
    }

    public void Delete(ITransactionProvider itransaction, ICompositePropertyTypeProvider self)
    {
      SqlCompositePropertyType.Delete((TransactionProvider)itransaction, this.Id);
    }
    #endregion
  }
}
