/*
 * Provides one system material of type T together with its design data. TypedMaterial casts the
 * stored material back to T, which the constructor required. GetDesignDataList queries
 * SqlDesignData by that material's Id over the provider's connection, outside any transaction.
 */
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    /// <summary>
    /// Typed material provider.
    /// </summary>
    internal class TypedMaterialProvider<T> : SystemMaterialProvider, ITypedMaterialProvider<T>, IDesignMaterialProvider
        where T : SystemMaterial
    {
        public T TypedMaterial
        {
            get { return (T)((IMaterialProvider)this).Material; }
        }

        public TypedMaterialProvider(Connection connection, T material) :
            base(connection, material)
        {
        }

        #region IDesignMaterialProvider Members

        public List<IDesignDataProvider> GetDesignDataList()
        {
            return SqlDesignData.SelectByMaterial(Connection, TypedMaterial.Id);
        }

        #endregion
    }
}
