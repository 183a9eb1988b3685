/*
 * Pairs one PropertyData value with the Connection it came from and turns updates and deletes into
 * SqlPropertyData calls. An instance is not changed after construction: Id reads through to the
 * wrapped PropertyData, and Update returns either the same instance or a new one.
 */
using System;

using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal class PropertyDataProvider : IPropertyDataProvider
    {
        #region fields

        private Connection _connection;
        private PropertyData _propertyData;

        #endregion fields

        #region IProvider implementation

        public Guid Id
        {
            get { return _propertyData.Id; }
        }

        public Connection Connection
        {
            get { return _connection; }
        }

        #endregion IProvider implementation

        #region IPropertyDataProvider implementation

        public PropertyData PropertyData
        {
            get { return _propertyData; }
        }

        #endregion IPropertyDataProvider implementation

        #region construction

        public PropertyDataProvider(Connection connection, PropertyData propertyData)
        {
            _connection = connection;
            _propertyData = propertyData;
        }

        #endregion construction

        #region IPropertyDataProvider implementation

        /// <summary>
        /// When Same reports no change, nothing is written and this is returned. Otherwise the row
        /// with this Id is overwritten, and the caller must switch to the returned provider because
        /// this one still holds the old data. The cast throws unless itransaction is a
        /// TransactionProvider.
        /// </summary>
        public IPropertyDataProvider Update(ITransactionProvider itransaction, PropertyData propertyData)
        {
            if (_propertyData.Same(propertyData))
            {
                return this;
            }

            var transaction = (TransactionProvider)itransaction;
            SqlPropertyData.Update(transaction, this.Id, propertyData);
            return new PropertyDataProvider(transaction.Connection, propertyData);
        }

        /// <summary>
        /// Deletes by this provider's own Id inside the given transaction.
        /// </summary>
        public void Delete(ITransactionProvider itransaction, IPropertyDataProvider self)
        {
            var transaction = (TransactionProvider)itransaction;
            SqlPropertyData.Delete(transaction, this.Id);
        }

        #endregion IPropertyDataProvider implementation
    }
}
