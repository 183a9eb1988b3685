/*
 * Serves as an abstract base for connector materials, adding a manufacturer id and a
 * ConnectorApplicationTypes value to the SystemMaterial identity fields.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public abstract class ConnectorMaterial : SystemMaterial
    {
        private readonly Guid _manufacturerId;
        private readonly ConnectorApplicationTypes _application;

        public ConnectorMaterial(
            MaterialKey key,
            string name,
            string description,
            string alias,
            ApplicationGroup applicationGroup,
            bool isObsolete,
            Guid manufacturerId,
            ConnectorApplicationTypes application)
            : base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            _application = application;
        }

        public Guid ManufacturerId => _manufacturerId;

        /// <summary>
        /// Returns the same field as ManufacturerId; both names read one value.
        /// </summary>
        public Guid ManufacturersId => _manufacturerId;
        public ConnectorApplicationTypes Application => _application;
    }
}
