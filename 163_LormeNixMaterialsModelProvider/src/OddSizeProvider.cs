using System.Data.SqlClient;
using System.Linq;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelProvider
{
    /// <summary>
    /// Provider of user defined OddSize
    /// </summary>
    class OddSizeProvider : PredefinedUserMaterialProvider<OddSize>, IOddSizeProvider
    {
        /// <summary>
        /// Reference to the managed OddSize model object
        /// </summary>
        public OddSize OddSize
        {
            // The cast assumes the base class holds an OddSize; the constructor only accepts one.
            get { return (OddSize)((IMaterialProvider)this).Material; }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="LormeNix.Materials.ModelProvider.OddSizeProvider"/>.
        /// Do not call this constructor directly.  Call <see cref="Connection.CreateMaterialProvider"/> or Provider's CreateManager.
        /// </summary>
        /// <param name="connection">Open connection to the database.</param>
        /// <param name="material">OddSize object to be managed.</param>
        public OddSizeProvider(Connection connection, OddSize material)
            : base(connection, material)
        {
        }

        #region IOddSizeProvider Members

        /// <summary>
        /// Update this OddSize in the database with new attributes from OddSize and return a new OddSizeProvider that manages this OddSize. 
        /// </summary>
        /// <param name="transaction">Open transaction that will be used on ALL subsequent database calls.</param>
        /// <param name="material">An OddSize whose attributes overwrite of this one's.</param>
        /// <returns>A new OddSizeProvider object that manages material. This object remains valid but manages 
        /// stale data. Discard it and use the new object.</returns>
        public IOddSizeProvider Update(ITransactionProvider transaction, OddSize material)
        {
            // If the stored material already matches the incoming one, nothing is written and this
            // same provider is returned unchanged.
            if (this.UserMaterial.Same(material)) return this;

            // The cast requires the concrete TransactionProvider; any other ITransactionProvider
            // implementation throws InvalidCastException here.
            var transactionProvider = (TransactionProvider)transaction;

            // The row is written under this provider's existing Id, so the database identity is
            // kept while its attributes are replaced.
            SqlOddSize.Update(transactionProvider, this.Id, material);

            // The new provider wraps the passed-in material; this instance still holds the old
            // values and should be discarded.
            return new OddSizeProvider(transactionProvider.Connection, material);
        }

        #endregion
    }
}
