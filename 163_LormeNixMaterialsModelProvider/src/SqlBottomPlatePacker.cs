/*
 * Reads every bottom plate packer from a parameterless procedure, builds one model per row, and
 * wraps each in a provider on the handle's connection; an empty result gives an empty list.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlBottomPlatePacker
    {
        private const string _sprocGetMaterials = "[LormeNix].[Get_BottomPlatePacker]";
        public static List<TypedMaterialProvider<BottomPlatePacker>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var result = new List<TypedMaterialProvider<BottomPlatePacker>>();
            using ( SqlCommand command = handle.CreateCommand(_sprocGetMaterials) )
            {
                using ( var reader = new TypedDataReader(command.ExecuteReader(), true) )
                {
                    while ( reader.Read() )
                    {
                        // The material key pairs the category id from appGroupMatCat with this
                        // row's id, and the same id selects the group.
                        var id = reader.GetGuid("MaterialsId");
                        // Length, thickness and width are all floats, so swapping them would still
                        // compile; they must stay in the constructor's order.
                        BottomPlatePacker con = new BottomPlatePacker(
                            new MaterialKey(appGroupMatCat.MatCatId, id),
                            reader.GetString("MaterialName"),
                            reader.GetString("Description"),
                            reader.GetString("Alias"),
                            appGroupMatCat.GetGroup(id),
                            reader.GetBoolean("IsObsolete"),
                            reader.GetGuid("ManufacturersId"),
                            reader.GetFloat("Length"),
                            reader.GetFloat("Thickness"),
                            reader.GetFloat("Width"));
                        result.Add(new TypedMaterialProvider<BottomPlatePacker>( handle.Connection, con ));
                    }
                }
            }
            return result;
        }
    }
}
