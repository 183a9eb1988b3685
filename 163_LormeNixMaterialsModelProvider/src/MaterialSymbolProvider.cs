/*
 * Holds one MaterialSymbol with its Connection and turns edits into writes through
 * SqlMaterialSymbol inside a transaction the caller supplies; both fields are readonly, so an
 * update that writes returns a fresh provider.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
  class MaterialSymbolProvider : IMaterialSymbolProvider
  {
    readonly Connection _connection;
    readonly MaterialSymbol _materialSymbol;

    public Connection Connection
    {
      get { return _connection; }
    }

    public MaterialSymbol MaterialSymbol
    {
      get { return _materialSymbol; }
    }

    public MaterialSymbolProvider(
      Connection connection,
      MaterialSymbol materialSymbol)
    {
      _connection = connection;
      _materialSymbol = materialSymbol;
    }

    public IMaterialSymbolProvider Update(
      ITransactionProvider itransaction,
      MaterialSymbol materialSymbol)
    {
      // An unchanged symbol skips the database and returns this same instance.
      if (_materialSymbol.Same(materialSymbol))
        return this;

      var transaction = (TransactionProvider) itransaction;

      SqlMaterialSymbol.Update(transaction, materialSymbol);

      return new MaterialSymbolProvider(transaction.Connection, materialSymbol);
    }

    public void Delete(
      ITransactionProvider itransaction,
      IMaterialSymbolProvider self)
    {
      // The self argument is not read; the row removed is the one keyed by this provider's own
      // symbol.
      SqlMaterialSymbol.Delete((TransactionProvider) itransaction, _materialSymbol.Key);
    }
  }
}
