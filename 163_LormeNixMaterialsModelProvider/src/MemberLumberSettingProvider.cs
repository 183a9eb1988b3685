/*
 * Holds one member lumber setting and the connection it came from, turning Update and Delete into
 * calls on SqlMemberLumberSetting keyed by the setting's Id. Both writes cast the given
 * ITransactionProvider to TransactionProvider, so any other implementation fails with an
 * InvalidCastException. An update with an unchanged setting skips the database and returns this
 * instance. Otherwise a new provider wraps the new setting on the transaction's connection.
 */
using System;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    class MemberLumberSettingProvider : IMemberLumberSettingProvider
    {
        #region Private Variables

        private Connection _connection;

        private MemberLumberSetting _memberLumberSetting;

        #endregion Private Variables

        #region Accessors

        /// <summary>
        /// Returns the TrussTypeSettingsId
        /// </summary>
        public Guid Id
        {
            get { return _memberLumberSetting.Id; }
        }

        public Connection Connection
        {
            get { return _connection; }
        }

        public MemberLumberSetting MemberLumberSetting
        {
            get
            {
                return _memberLumberSetting;
            }
        }
        #endregion Accessors

        #region Constructors

        public MemberLumberSettingProvider(Connection connection, MemberLumberSetting memberLumberSetting)
        {
            _connection = connection;
            _memberLumberSetting = memberLumberSetting;
        }
        #endregion Constructors

        #region IMaterialSettingProvider
        public IMemberLumberSettingProvider Update(ITransactionProvider itransaction,
            MemberLumberSetting memberLumberSetting)
        {
            if(_memberLumberSetting.Same(memberLumberSetting))
            {
                return this;
            }

            var transaction = (TransactionProvider)itransaction;
            // The update is keyed by the Id of the setting wrapped here, not by
            // memberLumberSetting.Id.
            SqlMemberLumberSetting.Update(transaction, Id, memberLumberSetting);
            return new MemberLumberSettingProvider(transaction.Connection, memberLumberSetting);
        }

        public void Delete(ITransactionProvider itransaction, IMemberLumberSettingProvider self)
        {
            SqlMemberLumberSetting.Delete((TransactionProvider)itransaction,Id);
        }
        #endregion IMaterialSettingProvider
    }
}
