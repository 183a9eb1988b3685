using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    /// <summary>
    /// Provider of PreDefinedUserMaterials
    /// </summary>
    internal abstract class PredefinedUserMaterialCategoryProvider<T> : UserMaterialCategoryProvider, IPredefinedUserMaterialCategoryProvider<T> where T : PredefinedUserMaterial
    {
        #region IPredefinedUserMaterialCategoryProvider Members

        /// <summary>
        /// Returns providers to all the PredefinedUserMaterials managed by this Provider.
        /// </summary>
        public abstract IEnumerable<IPredefinedUserMaterialProvider<T>> GetPredefinedUserMaterials();
        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="LormeNix.Materials.ModelProvider.PredefinedUserMaterialCategoryProvider"/>.
        /// Do not call this constructor directly.  Call <see cref="Connection.CreateMaterialCategoryProvider"/> or Provider's CreateManager.
        /// </summary>
        /// <param name="connection">Open connection to the database.</param>
        /// <param name="materialCategory">Model object to be managed.</param>
        public PredefinedUserMaterialCategoryProvider(Connection connection, MaterialCategory materialCategory)
            : base(connection, materialCategory)
        {
        }
    }
}
