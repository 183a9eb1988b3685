using System.Data.SqlClient;
using System.Linq;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelProvider
{
    /// <summary>
    /// Provider of user defined Hybrid
    /// </summary>
    class HybridProvider : PredefinedUserMaterialProvider<Hybrid>, IHybridProvider
    {
        /// <summary>
        /// Returns a reference to the managed Hybrid model object
        /// </summary>
        public Hybrid Hybrid
        {
            // The cast assumes the base class holds a Hybrid; the constructor only accepts one, so
            // it cannot fail for objects built here.
            get { return (Hybrid)((IMaterialProvider)this).Material; }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="LormeNix.Materials.ModelProvider.HybridProvider"/>.
        /// Do not call this constructor directly.  Call <see cref="Connection.CreateMaterialProvider"/> or Provider's CreateManager.
        /// </summary>
        /// <param name="connection">Open connection to the database.</param>
        /// <param name="material">Model object to be managed.</param>
        public HybridProvider(Connection connection, Hybrid material)
            : base(connection, material)
        {
        }

        #region IHybridProvider Members

        /// <summary>
        /// Update this Hybrid in the database with new attributes from Hybrid and return a new HybridProvider that manages this Hybrid. 
        /// </summary>
        /// <param name="transaction">Open transaction that will be used on ALL subsequent database calls.</param>
        /// <param name="material">A Hybrid whose attributes overwrite of this one's.</param>
        /// <returns>A new HybridProvider object that manages material. This object remains valid but manages 
        /// stale data. Discard it and use the new object.</returns>
        public IHybridProvider Update(ITransactionProvider transaction, Hybrid material)
        {
            // If the stored material already matches the incoming one, nothing is written and this
            // same provider is returned, so callers get back either this object or a new one.
            if (this.UserMaterial.Same(material)) return this;

            // The cast requires the concrete TransactionProvider; any other ITransactionProvider
            // implementation throws InvalidCastException here.
            var transactionProvider = (TransactionProvider)transaction;

            // The row is written under this provider's existing Id, so the database identity is
            // kept while its attributes are replaced.
            SqlHybrid.Update(transactionProvider, this.Id, material);

            // The new provider wraps the passed-in material, not this one's, so this instance
            // keeps the old values after the update.
            return new HybridProvider(transactionProvider.Connection, material);
        }

        #endregion
    }
}
