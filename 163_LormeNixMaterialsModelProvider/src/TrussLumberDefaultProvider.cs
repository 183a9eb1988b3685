/*
 * Wraps one truss lumber default row and the connection it came from, and leads to that row's
 * member lumber settings. Update and Delete act on the row itself by its Id, and
 * GetMemberLumberSettings and Insert use the same Id as the parent SchemeTrussTypeId. Writes cast
 * the given ITransactionProvider to TransactionProvider, so other implementations throw
 * InvalidCastException.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    class TrussLumberDefaultProvider : ITrussLumberDefaultProvider
    {
        #region Private Variables

        private Connection _connection;

        private TrussLumberDefault _trussLumberDefault;

        #endregion Private Variables

        #region Accessors

        /// <summary>
        /// Returns the SchemeTrussTypeId
        /// </summary>
        public Guid Id
        {
            get { return _trussLumberDefault.Id; }
        }

        public Connection Connection
        {
            get { return _connection; }
        }

        public TrussLumberDefault TrussLumberDefault
        {
            get { return _trussLumberDefault; }
        }
        #endregion Accessors

        #region Constructors

        public TrussLumberDefaultProvider(Connection connection, TrussLumberDefault trussLumberDefault)
        {
            _connection = connection;
            _trussLumberDefault = trussLumberDefault;
        }
        #endregion Constructors

        #region ISchemeTrussTypeProvider

        /// <summary>
        /// Update a SchemeTrussTypeProvider
        /// </summary>
        /// <param name="itransaction"></param>
        /// <param name="trussLumberDefault"></param>
        public ITrussLumberDefaultProvider Update(ITransactionProvider itransaction, TrussLumberDefault trussLumberDefault)
        {
            // When Same finds no change, no SQL runs and this instance is returned.
            if (_trussLumberDefault.Same(trussLumberDefault))
            {
                return this;
            }

            var transaction = (TransactionProvider)itransaction;
            SqlTrussLumberDefault.Update(transaction, Id, trussLumberDefault);
            // The new provider uses the transaction's connection, so its later child queries run
            // there rather than on _connection.
            return new TrussLumberDefaultProvider(transaction.Connection, trussLumberDefault);
        }

        /// <summary>
        /// Delete a SchemeTrussTypeProvider
        /// </summary>
        /// <param name="itransaction"></param>
        /// <param name="self"></param>
        public void Delete(ITransactionProvider itransaction, ITrussLumberDefaultProvider self)
        {
            SqlTrussLumberDefault.Delete((TransactionProvider)itransaction, Id);
        }

        public List<IMemberLumberSettingProvider> GetMemberLumberSettings()
        {
            // Runs a fresh query on each call through _connection; the result is not cached.
            return SqlMemberLumberSetting.SelectAll(_connection, _trussLumberDefault.Id);
        }


        public IMemberLumberSettingProvider Insert(ITransactionProvider itransaction, MemberLumberSetting memberLumberSetting)
        {
            var transaction = (TransactionProvider)itransaction;
            // This row's Id becomes the new setting's parent, the value GetMemberLumberSettings
            // filters on.
            SqlMemberLumberSetting.Insert(transaction, Id, memberLumberSetting);
            // The returned provider is bound to the transaction's connection, not to _connection.
            return new MemberLumberSettingProvider(transaction.Connection, memberLumberSetting);
        }
        #endregion ISchemeTrussTypeProvider
    }
}
