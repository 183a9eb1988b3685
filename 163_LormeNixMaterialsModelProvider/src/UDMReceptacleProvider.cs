/*
 * Exposes a receptacle material and updates it: Update writes changes within a transaction and
 * returns a new provider, leaving this one as it was.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal sealed class UDMReceptacleProvider : UserDefinedMaterialProvider, IUDMReceptacleProvider
    {
        public UDMReceptacle UDMReceptacle { get { return (UDMReceptacle)((IMaterialProvider)this).Material; } }

        public UDMReceptacleProvider(Connection connection, UDMReceptacle material) : base(connection, material) { }

        public IUDMReceptacleProvider Update(ITransactionProvider itransaction, UDMReceptacle material)
        {
            // When Same reports a match, nothing is written and this provider is returned.
            if (UserMaterial.Same((UserMaterial)material))
                return this;
            // The cast throws InvalidCastException unless the caller passes a TransactionProvider.
            var transaction = (TransactionProvider)itransaction;
            SqlUDMReceptacle.Update(transaction, Id, material);
            return new UDMReceptacleProvider(transaction.Connection, material);
        }
    }
}
