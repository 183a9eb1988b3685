/*
 * Binds the generic category provider to diaphragm assemblies. The constructor passes its
 * connection and category to the base. The one override fetches the typed providers from the SQL
 * layer.
 */
using System.Collections.Generic;
using LormeNix.Materials.Model;
using LormeNix.Materials.Security;

namespace LormeNix.Materials.ModelProvider
{
    internal sealed class DiaphragmAssemblyCategoryProvider : TypedMaterialCategoryProvider<LormeNix.Materials.Model.DiaphragmAssembly>
    {
        public DiaphragmAssemblyCategoryProvider(Connection connection, LormeNix.Materials.Model.MaterialCategory materialCategory) : base(connection, materialCategory) { }
        protected override List<TypedMaterialProvider<LormeNix.Materials.Model.DiaphragmAssembly>> DoSql(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            // The same open handle and application group pass straight to SelectAll, and its list
            // returns as is.
            return SqlDiaphragmAssembly.SelectAll(handle, appGroupMatCat);
        }
    }
}
