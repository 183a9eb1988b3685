/*
 * Wraps one MaterialSymbolList with the Connection it came through, and uses the list's BlockId
 * and DisplayIndex to pick out its symbols. Reads go through SqlMaterialSymbol on the held
 * connection. Insert writes inside the caller's transaction and returns a symbol provider bound to
 * that transaction's connection.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
  class MaterialSymbolListProvider : IMaterialSymbolListProvider
  {
    Connection _connection;
    MaterialSymbolList _materialSymbolList;

    public Guid BlockId
    {
      get { return _materialSymbolList.BlockId; }
    }

    public byte DisplayIndex
    {
      get { return _materialSymbolList.DisplayIndex; }
    }

    public Connection Connection
    {
      get { return _connection; }
    }

    public MaterialSymbolList MaterialSymbolList
    {
      get { return _materialSymbolList; }
    }

    public MaterialSymbolListProvider(
      Connection connection,
      MaterialSymbolList materialSymbolList)
    {
      _connection = connection;
      _materialSymbolList = materialSymbolList;
    }

    public IMaterialSymbolListProvider Update(
      ITransactionProvider itransaction,
      MaterialSymbolList materialSymbolList)
    {
      // When Same reports no difference, the existing provider is returned and nothing is written;
      // any other list reaches the exception below.
      if (_materialSymbolList.Same(materialSymbolList))
        return this;

      throw new NotImplementedException("Current requirements limit material symbol list to just primary and secondary.");
    }

    public List<IMaterialSymbolProvider> GetMaterialSymbols()
    {
      return SqlMaterialSymbol.SelectAll(_connection, BlockId, DisplayIndex);
    }

    public IMaterialSymbolProvider Insert(
      ITransactionProvider itransaction,
      MaterialSymbol materialSymbol)
    {
      // Passing any other ITransactionProvider type makes this cast throw InvalidCastException.
      var transaction = (TransactionProvider) itransaction;

      SqlMaterialSymbol.Insert(transaction, materialSymbol);

      return new MaterialSymbolProvider(transaction.Connection, materialSymbol);
    }
  }
}
