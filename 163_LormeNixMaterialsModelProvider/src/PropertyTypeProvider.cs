/*
 * Wraps one PropertyType together with its connection and writes edits and deletions through
 * SqlPropertyType. The wrapped value is not changed after construction, so an update produces a
 * new provider. Id is taken from the wrapped PropertyType.
 */
using System;

using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal class PropertyTypeProvider : IPropertyTypeProvider
    {
        #region fields

        private Connection _connection;
        private PropertyType _propertyType;

        #endregion fields

        #region IProvider implementation

        public Guid Id
        {
            get { return _propertyType.Id; }
        }

        public Connection Connection
        {
            get { return _connection; }
        }

        #endregion IProvider implementation

        #region IPropertyTypeProvider implementation

        public PropertyType PropertyType
        {
            get { return _propertyType; }
        }

        #endregion IPropertyTypeProvider implementation

        #region construction

        public PropertyTypeProvider(Connection connection, PropertyType propertyType)
        {
            _connection = connection;
            _propertyType = propertyType;
        }

        #endregion construction

        #region IPropertyTypeProvider implementation

        /// <summary>
        /// Same avoids a database round trip for an unchanged value. Any change rewrites every
        /// column of the row keyed by this.Id and returns a new provider wrapping propertyType.
        /// </summary>
        public IPropertyTypeProvider Update(ITransactionProvider itransaction, PropertyType propertyType)
        {
            if (_propertyType.Same(propertyType))
            {
                return this;
            }

            var transaction = (TransactionProvider)itransaction;
            SqlPropertyType.Update(transaction, this.Id, propertyType);
            return new PropertyTypeProvider(transaction.Connection, propertyType);
        }

        /// <summary>
        /// Deletes the property type row with this provider's Id; itransaction must be a
        /// TransactionProvider or the cast throws.
        /// </summary>
        public void Delete(ITransactionProvider itransaction, IPropertyTypeProvider self)
        {
            var transaction = (TransactionProvider)itransaction;
            SqlPropertyType.Delete(transaction, this.Id);
        }

        #endregion IPropertyTypeProvider implementation
    }
}
