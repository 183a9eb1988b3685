/*
 * Binds the generic category provider to nail plates. It forwards construction arguments to the
 * base and supplies the query that yields typed nail plate providers.
 */
using System.Collections.Generic;
using LormeNix.Materials.Model;
using LormeNix.Materials.Security;

namespace LormeNix.Materials.ModelProvider
{
    internal sealed class NailPlateCategoryProvider : TypedMaterialCategoryProvider<LormeNix.Materials.Model.NailPlate>
    {
        public NailPlateCategoryProvider(Connection connection, LormeNix.Materials.Model.MaterialCategory materialCategory) : base(connection, materialCategory) { }
        protected override List<TypedMaterialProvider<LormeNix.Materials.Model.NailPlate>> DoSql(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            // The handle and application group filter go straight to SelectAll, and its list
            // returns unchanged.
            return SqlNailPlate.SelectAll(handle, appGroupMatCat);
        }
    }
}
