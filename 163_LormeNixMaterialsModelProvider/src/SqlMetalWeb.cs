/*
 * Loads metal web materials through a parameterless stored procedure and wraps each one in a typed
 * provider on the caller's connection. SelectAll runs the reader loop and Read maps one row to a
 * Model.MetalWeb. Before mapping the other columns, Read turns the comma separated Polygon column
 * into a shape of at least twelve points.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using static LormeNix.Materials.Model.ModelEntity;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlMetalWeb
    {
        private static readonly string _sprocGetMaterials = "[LormeNix].[Get_PosiStruts]";

        /// <summary>
        /// Reads the current row only. Thickness is not taken from the result set, so every
        /// MetalWeb built here gets 0.
        /// </summary>
        private static Model.MetalWeb Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
        {
            List<Model.Shape.Point> polygonPoints = new List<Model.Shape.Point>();
            string polygon = reader.GetString("Polygon");
            if (!string.IsNullOrEmpty(polygon))
            {
                // Values alternate x, y. Empty entries are dropped, so "1,2,,3,4" gives the same
                // four items as "1,2,3,4".
                string[] items = polygon.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                int itemIndex = 0;
                // Integer division pairs the items and drops a trailing odd one: "0,0,10,0,10"
                // yields only the points (0,0) and (10,0).
                for (int i = 0; i < items.Length / 2; ++i)
                {
                    float x = To.Float(items[itemIndex++]);
                    float y = To.Float(items[itemIndex++]);
                    polygonPoints.Add(new Model.Shape.Point(x, y));
                }
            }

            // guarantee a shape with at least the proper number of points
            for (int i = polygonPoints.Count; i < 12; ++i)
            {
                // Example: a polygon of 5 points gets 7 origin points appended, while a polygon of
                // 12 or more points is left unchanged. An empty or missing Polygon gives twelve
                // (0,0) points.
                polygonPoints.Add(new Model.Shape.Point(0, 0));
            }
            Model.Shape modelShape = new Model.Shape(polygonPoints.ToArray());

            Guid id = reader.GetGuid("MaterialsId");
            return new Model.MetalWeb(
                key: new MaterialKey(appGroupMatCat.MatCatId, id),
                name: reader.GetString("MaterialName"),
                description: reader.GetString("Description"),
                alias: reader.GetString("Alias"),
                applicationGroup: appGroupMatCat.GetGroup(id),
                isObsolete: reader.GetBoolean("IsObsolete"),
                manufacturerId: reader.GetGuid("ManufacturersId"),
                depth: reader.GetFloat("MetalWebDepth"),
                length: reader.GetFloat("MetalWebLength"),
                shape: modelShape,
                stdChordDepth: reader.GetFloat("StdChordDepth"),
                teethClusterLength: reader.GetFloat("TeethClusterLength"),
                thickness: 0,
                weight: reader.GetFloat("Weight"));
        }

        /// <summary>
        /// Uses the caller's handle without disposing it. An empty result gives an empty list.
        /// </summary>
        public static List<TypedMaterialProvider<Model.MetalWeb>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            List<TypedMaterialProvider<Model.MetalWeb>> materials = new List<TypedMaterialProvider<Model.MetalWeb>>();

            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                {
                    while (reader.Read())
                    {
                        materials.Add(new TypedMaterialProvider<Model.MetalWeb>(handle.Connection, Read(appGroupMatCat, reader)));
                    }
                }
            }

            return materials;
        }
    }
}
