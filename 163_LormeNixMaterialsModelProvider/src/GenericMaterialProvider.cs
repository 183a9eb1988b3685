/*
 * Wraps one GenericMaterial together with its connection and turns edits into updates through
 * SqlGenericMaterial.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal class GenericMaterialProvider : UserDefinedMaterialProvider, IGenericMaterialProvider
    {
        public GenericMaterial GenericMaterial
        {
            // The constructor always gives the base a GenericMaterial, so this cast back from the
            // base Material holds.
            get { return (GenericMaterial)((IMaterialProvider)this).Material; }
        }

        #region construction

        public GenericMaterialProvider(Connection connection, GenericMaterial material)
            : base(connection, material)
        {
        }

        #endregion construction

        #region IUserMaterialProvider implementation

        /// <summary>
        /// An unchanged material returns this with no database call. Otherwise the row keyed by
        /// this.Id is rewritten and a new provider is returned, while this instance keeps the old
        /// value.
        /// </summary>
        public IGenericMaterialProvider Update(ITransactionProvider itransaction, GenericMaterial genericMaterial)
        {
            if(GenericMaterial.Same(genericMaterial))
            {
                return this;
            }

            var transaction = (TransactionProvider)itransaction;
            SqlGenericMaterial.Update(transaction, this.Id, genericMaterial);
            return new GenericMaterialProvider(transaction.Connection, genericMaterial);
        }

        #endregion IUserMaterialProvider implementation
    }
}
