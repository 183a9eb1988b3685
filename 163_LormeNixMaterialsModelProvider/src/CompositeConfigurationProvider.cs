/*
 * Wraps one composite configuration together with the connection it came through. Instances are
 * not changed in place. Update either returns the same object when nothing differs, or writes the
 * new value inside the given transaction and returns a fresh provider around it. Delete removes
 * the stored configuration by this instance's id.
 */
using LormeNix.Materials.Model;
using System;

namespace LormeNix.Materials.ModelProvider
{
  sealed class CompositeConfigurationProvider : ICompositeConfigurationProvider
  {
    private Connection _connection;
    private CompositeConfiguration _compositeConfiguration;

    public Guid Id { get { return _compositeConfiguration.Id; } }

    public Connection Connection { get { return _connection; } }

    public CompositeConfiguration CompositeConfiguration
    {
      get { return _compositeConfiguration; }
    }

    public CompositeConfigurationProvider(Connection connection, CompositeConfiguration compositeConfiguration)
    {
      _connection = connection;
      _compositeConfiguration = compositeConfiguration;
    }

    #region CompositeConfigurationProvider Members

    public ICompositeConfigurationProvider Update(ITransactionProvider itransaction, Guid materialId, CompositeConfiguration compositeConfiguration)
    {
      // Same lets an unchanged configuration skip the database write entirely, so the caller gets
      // this same instance back.
      if (_compositeConfiguration.Same(compositeConfiguration))
        return this;

      TransactionProvider transaction = (TransactionProvider)itransaction;
      SqlCompositeConfiguration.Update(transaction, materialId, compositeConfiguration);

      return new CompositeConfigurationProvider(transaction.Connection, compositeConfiguration);
    }

    public void Delete(ITransactionProvider itransaction, ICompositeConfigurationProvider self)
    {
      SqlCompositeConfiguration.Delete((TransactionProvider)itransaction, this.Id);
    }
    #endregion
  }
}
