/*
 * Wraps one Facility and the connection it was loaded on, and reaches data scoped to that
 * facility: its block, its part-code materials, all its part codes and its cost category keys.
 * Reads without a transaction use the stored connection. GetPartCodeMaterial and
 * InsertPartCodeMaterial go through a transaction, and the insert binds its new provider to the
 * transaction's connection.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal sealed class FacilityProvider : IFacilityProvider
    {
        private readonly Connection _connection;
        private readonly Facility _facility;

        #region IProvider Implementation

        public Guid Id
        {
            get { return _facility.Id; }
        }

        #endregion

        #region IFacilityProvider Implementation

        public Connection Connection
        {
            get { return _connection; }
        }

        public Facility Facility
        {
            get { return _facility; }
        }

        /// <summary>
        /// Returns the same value as Id.
        /// </summary>
        public Guid FacilityId
        {
            get { return _facility.Id; }
        }

        public FacilityProvider(Connection connection, Facility facility)
        {
            _connection = connection;
            _facility = facility;
        }

        public IBlockProvider GetBlock()
        {
            //-- Serve-up a block if we have one, else serve-up null

            if (_facility.BlockId == Guid.Empty)
            {
                return null;
            }
            // As in BusinessProvider, the block provider is built from the id alone, without a
            // query.
            return new BlockProvider(_connection, new Block(_facility.BlockId));
        }

        public List<IPartCodeMaterialProvider> GetPartCodeMaterials(Guid matCatId)
        {
            // Filtered by material category and by this facility, on the stored connection outside
            // any transaction.
            return SqlPartCodeMaterial.SelectFacility(_connection, matCatId, this.Id);
        }

        public IPartCodeMaterialProvider GetPartCodeMaterial(ITransactionProvider transaction, Guid materialId)
        {
            return SqlPartCodeMaterial.SelectFacilityMaterial((TransactionProvider)transaction, _connection, materialId, this.Id);
        }

        public IPartCodeMaterialProvider InsertPartCodeMaterial(ITransactionProvider itransaction, PartCodeMaterial partCodeMaterial)
        {
            TransactionProvider transaction = (TransactionProvider)itransaction;
            // The insert is keyed by this facility's Id; the returned provider wraps the caller's
            // object.
            SqlPartCodeMaterial.InsertFacility(transaction, Id, partCodeMaterial);
            return  new PartCodeMaterialProvider(transaction.Connection, partCodeMaterial.Id, partCodeMaterial, true);
        }

        public List<PartCodeAll> GetAllPartCodes()
        {
            return SqlPartCodeAll.SelectAll(_connection, this.Id);
        }

        public IEnumerable<DualKey> GetCostCategoryKeys()
        {
            // Yields pairs of block id and cost category id read by SqlFacility.
            return SqlFacility.SelectCostCategoryKeysByFacility(this._connection, this.Id);
        }

        #endregion
    }
}
