/*
 * Wraps one material default scheme and the connection it was read through, and turns edits into
 * stored-procedure calls. Update and Delete act on the scheme's own row, while
 * GetTrussLumberDefaults and Insert reach the truss lumber default rows that belong to it, keyed
 * by the scheme's Id. Each write method casts its ITransactionProvider to TransactionProvider
 * before handing it to the SQL helpers, so any other implementation throws InvalidCastException.
 * The wrapped scheme is never changed in place; a real update yields a new provider.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    class MaterialDefaultSchemeProvider : IMaterialDefaultSchemeProvider
    {
        private readonly Connection _connection;

        private readonly MaterialDefaultScheme _materialDefaultScheme;

        public Guid Id
        {
            get { return _materialDefaultScheme.Id; }
        }

        public Connection Connection
        {
            get { return _connection; }
        }

        public MaterialDefaultScheme MaterialDefaultScheme
        {
            get { return _materialDefaultScheme; }
        }

        public MaterialDefaultSchemeProvider(Connection connection, MaterialDefaultScheme materialDefaultScheme)
        {
            _connection = connection;
            _materialDefaultScheme = materialDefaultScheme;
        }

        #region IMemberProvider

        public IMaterialDefaultSchemeProvider Update(ITransactionProvider itransaction, MaterialDefaultScheme materialDefaultScheme)
        {
            // When Same reports no change, no SQL runs and this same instance is returned.
            if(_materialDefaultScheme.Same(materialDefaultScheme))
            {
                return this;
            }

            var transaction = (TransactionProvider)itransaction;
            SqlMaterialDefaultScheme.Update(transaction, Id, materialDefaultScheme);
            // The new provider is bound to the transaction's connection rather than _connection.
            // The update above was keyed by the old Id, while the new provider's Id comes from
            // materialDefaultScheme.Id.
            return new MaterialDefaultSchemeProvider(transaction.Connection, materialDefaultScheme);
        }

        public void Delete(ITransactionProvider itransaction, IMaterialDefaultSchemeProvider self)
        {
            SqlMaterialDefaultScheme.Delete((TransactionProvider)itransaction, Id);
        }
        #endregion


        #region IMaterialDefaultSchemeProvider Implementation

        public List <ITrussLumberDefaultProvider> GetTrussLumberDefaults()
        {
            // Runs a fresh query on each call through the connection held here; nothing is cached.
            return SqlTrussLumberDefault.SelectAll(_connection, _materialDefaultScheme.Id);
        }

        public ITrussLumberDefaultProvider Insert(ITransactionProvider itransaction, TrussLumberDefault trussLumberDefault)
        {
            var transaction = (TransactionProvider)itransaction;
            // This scheme's Id is stored as the parent of the new row.
            SqlTrussLumberDefault.Insert(transaction, Id, trussLumberDefault);
            return new TrussLumberDefaultProvider(transaction.Connection, trussLumberDefault);
        }
        
        public void DeleteChildren(ITransactionProvider itransaction)
        {
            SqlMaterialDefaultScheme.DeleteChildren((TransactionProvider)itransaction, Id);
        }
        #endregion IMaterialDefaultSchemeProvider Implementation
    }
}
