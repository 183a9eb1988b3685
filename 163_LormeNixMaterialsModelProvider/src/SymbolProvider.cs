/*
 * Pairs one Symbol with the connection it was read through, and turns update and delete requests
 * into SqlSymbol calls inside a caller's TransactionProvider.
 */
using System;
using LormeNix.Foundation.Utilities.SymbolsLibrary;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    class SymbolProvider : ISymbolProvider
    {
        private readonly Connection _connection;

        private readonly Symbol _symbol;

        #region Accessors

        public Connection Connection
        {
            get { return _connection; }
        }

        public Symbol Symbol
        {
            get { return _symbol; }
        }

        #endregion

        #region Constructors

        public SymbolProvider(Connection connection, Symbol symbol)
        {
            _connection = connection;
            _symbol = symbol;
        }
        #endregion

        #region IProvider Pataterns
        
        public ISymbolProvider UpdateSymbol(ITransactionProvider itransaction, Symbol symbol)
        {
            // Equals, not Same as in the other providers, decides whether anything changed; an
            // equal symbol skips the database and returns this instance.
            if (_symbol.Equals(symbol))
            {
                return this;
            }

            var transaction = (TransactionProvider)itransaction;
            // SqlSymbol.Update keys the row by symbol.Id, so the new symbol's Id picks the row,
            // not the Id wrapped here.
            SqlSymbol.Update(transaction, symbol);
            return new SymbolProvider(transaction.Connection, symbol);
        }

        public void DeleteSymbol(ITransactionProvider itransaction, ISymbolProvider self)
        {
            SqlSymbol.Delete((TransactionProvider)itransaction, this.Symbol.Id);
        }

        #endregion Pataterns
    }
}
