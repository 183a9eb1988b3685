/*
 * Wraps one effective-date record with its connection and sends its update, delete and
 * product-cost work to SqlEffectiveDate and SqlProductCost. It is never changed in place: Update
 * returns a new provider, or this one when the values match. Every method that takes a transaction
 * casts it to TransactionProvider, while LoadAllCosts goes through the stored connection alone.
 */
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;


namespace LormeNix.Materials.ModelProvider
{
  internal sealed class EffectiveDateProvider : IEffectiveDateProvider
  {
    private readonly Connection _connection;

    private readonly EffectiveDate _effectiveDate;

    public Guid Id
    {
      get { return _effectiveDate.Id; }
    }

    public Connection Connection
    {
      get { return _connection; }
    }

    public EffectiveDate EffectiveDate
    {
      get { return _effectiveDate; }
    }

    public EffectiveDateProvider(Connection connection, EffectiveDate effectiveDate)
    {
      _connection = connection;
      _effectiveDate = effectiveDate;
    }

    public IEffectiveDateProvider Update(ITransactionProvider itransaction, EffectiveDate effectiveDate)
    {
      // When Same reports no difference, no SQL runs and this instance is returned.
      if (_effectiveDate.Same(effectiveDate)) return this;

      var transaction = (TransactionProvider)itransaction;
      SqlEffectiveDate.Update(transaction, Id, effectiveDate);

      return new EffectiveDateProvider(transaction.Connection, effectiveDate);
    }

    public void Delete(ITransactionProvider itransaction, IEffectiveDateProvider self)
    {
      var transaction = (TransactionProvider)itransaction;

      SqlEffectiveDate.Delete(transaction, Id);
    }

    public List<IProductCostProvider> GetProductCosts(ITransactionProvider transaction, Guid matCatId)
    {
      // Rows are filtered by both the given material category and this effective date's Id.
      return SqlProductCost.SelectAll((TransactionProvider)transaction, _connection, matCatId, _effectiveDate.Id);
    }

    public IProductCostProvider InsertProductCost(ITransactionProvider itransaction, ProductCost productCost)
    {
      var transaction = (TransactionProvider)itransaction;

      SqlProductCost.Insert(transaction, Id, productCost);

      // The new product cost provider is given this effective date's Id as its parent.
      return new ProductCostProvider(transaction.Connection, Id, productCost);
    }

    public EffectiveDateCosts LoadAllCosts()
    {
      // Takes no transaction argument, so the load runs only through the connection stored at
      // construction.
      return SqlEffectiveDate.LoadAllCosts(_connection, _effectiveDate);
    }
  }
}
