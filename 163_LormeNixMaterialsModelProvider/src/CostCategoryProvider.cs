/*
 * Wraps one cost category record together with the connection it was read from, and sends its
 * update, delete and child effective-date work to SqlCostCategory and SqlEffectiveDate. A provider
 * never changes after it is built: Update returns a new provider holding the new values, or this
 * same one when nothing differs. Every method that takes a transaction casts it to
 * TransactionProvider, so any other implementation fails with an InvalidCastException.
 */
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelProvider
{
  internal sealed class CostCategoryProvider : ICostCategoryProvider
  {
    private readonly Connection _connection;

    private readonly CostCategory _costCategory;

    public Guid Id
    {
      get { return _costCategory.Id; }
    }

    public Connection Connection
    {
      get { return _connection; }
    }

    public CostCategory CostCategory
    {
      get { return _costCategory; }
    }

    public CostCategoryProvider(Connection connection, CostCategory costCategory)
    {
      _connection = connection;
      _costCategory = costCategory;
    }

    public ICostCategoryProvider Update(ITransactionProvider itransaction, CostCategory costCat)
    {
      // When Same reports no difference, no SQL runs and the caller keeps this instance.
      if (_costCategory.Same(costCat)) return this;

      var transaction = (TransactionProvider)itransaction;

      SqlCostCategory.Update(transaction, Id, costCat);

      return new CostCategoryProvider(transaction.Connection, costCat);
    }

    public void Delete(ITransactionProvider itransaction, ICostCategoryProvider self)
    {
      var transaction = (TransactionProvider)itransaction;
      SqlCostCategory.Delete(transaction, Id);
    }

    public List<IEffectiveDateProvider> GetEffectiveDates(ITransactionProvider transaction)
    {
      // The read runs on the caller's transaction but through the stored connection, and is keyed
      // by the category's Key rather than its Id.
      return SqlEffectiveDate.SelectAll((TransactionProvider)transaction, _connection, _costCategory.Key);
    }

    public IEffectiveDateProvider Insert(ITransactionProvider itransaction, EffectiveDate effectiveDate)
    {
      var transaction = (TransactionProvider)itransaction;

      SqlEffectiveDate.Insert(transaction, Id, effectiveDate);

      // The new child provider takes the transaction's connection, not the one stored here.
      return new EffectiveDateProvider(transaction.Connection, effectiveDate);
    }
  }
}
