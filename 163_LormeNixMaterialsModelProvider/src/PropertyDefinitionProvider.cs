/*
 * Wraps one PropertyDefinition, which links a property type to a display unit, together with its
 * connection, and writes changes through SqlPropertyDefinition. Instances are not changed after
 * construction: Update returns either the same instance or a new provider for the new value, and
 * Delete removes the row keyed by the wrapped definition's Id.
 */
using System;

using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal class PropertyDefinitionProvider : IPropertyDefinitionProvider
    {
        #region fields

        private Connection _connection;
        private PropertyDefinition _propertyDefinition;

        #endregion fields

        #region IProvider implementation

        public Guid Id
        {
            get { return _propertyDefinition.Id; }
        }

        public Connection Connection
        {
            get { return _connection; }
        }

        #endregion IProvider implementation

        #region IPropertyDefinitionProvider implementation

        public PropertyDefinition PropertyDefinition
        {
            get { return _propertyDefinition; }
        }

        #endregion IPropertyDefinitionProvider implementation

        #region construction

        public PropertyDefinitionProvider(Connection connection, PropertyDefinition propertyDefinition)
        {
            _connection = connection;
            _propertyDefinition = propertyDefinition;
        }

        #endregion construction

        #region IPropertyDefinitionProvider implementation

        /// <summary>
        /// If Same reports no change, no SQL runs and this is returned. Otherwise the row with this
        /// Id gets the new property type and display unit. The result is a new provider; this one
        /// keeps the previous definition.
        /// </summary>
        public IPropertyDefinitionProvider Update(ITransactionProvider itransaction, PropertyDefinition propertyDefinition)
        {
            if (_propertyDefinition.Same(propertyDefinition))
            {
                return this;
            }

            var transaction = (TransactionProvider)itransaction;
            SqlPropertyDefinition.Update(transaction, this.Id, propertyDefinition);
            return new PropertyDefinitionProvider(transaction.Connection, propertyDefinition);
        }

        /// <summary>
        /// Removes the definition row whose id is this provider's Id, inside the caller's
        /// transaction.
        /// </summary>
        public void Delete(ITransactionProvider itransaction, IPropertyDefinitionProvider self)
        {
            var transaction = (TransactionProvider)itransaction;
            SqlPropertyDefinition.Delete(transaction, this.Id);
        }

        #endregion IPropertyDefinitionProvider implementation
    }
}
