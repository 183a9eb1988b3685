/*
 * Reads, updates and inserts user-defined C-shape materials through three stored procedures.
 * SelectAll sends the caller's category ID to the query, accepts only rows whose MaterialType is
 * CShapeUDM, and wraps each shape in a UDMCShapeProvider on the caller's connection. Update and
 * Insert instead take a TransactionProvider, create their own handle from it and send the shape's
 * fields as typed parameters. The write parameters are named Width, Depth, Thickness and Flange,
 * while the read columns are ManufactureWidth, ManufactureDepth, WebThickness and FlangeDepth.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlUDMCShape
	{
		private static readonly string _sprocGetMaterials = "[LormeNix].[Get_CShapesByMaterialCategory]";

		private static readonly string _sprocUpdateCShape = "[LormeNix].[Update_CShape]";
		private static readonly string _sprocInsertCShape = "[LormeNix].[Insert_CShape]";

		public static List<UDMCShapeProvider> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
            List<UDMCShapeProvider> materials = new List<UDMCShapeProvider>();

			using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
			{
				command.Parameters.Add("@MaterialCategoriesId", System.Data.SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;

				using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
				{
					while (reader.Read())
					{
						Guid guid = reader.GetGuid("MaterialsId");
						MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, guid);

						// The byte is cast without a range check, so the default branch catches
						// both other defined types and values with no matching member.
						MaterialType materialType = (MaterialType)reader.GetByte("MaterialType");
						switch (materialType)
						{
							case (MaterialType.CShapeUDM):
								// No Alias or ManufacturersId column is read for these shapes.
								UDMCShape cShapeMaterial = new UDMCShape(key,
																		reader.GetString("MaterialName"),
																		reader.GetString("Description"),
																		appGroupMatCat.GetGroup(guid),
																		reader.GetBoolean("IsObsolete"),
																		reader.GetFloat("FlangeDepth"),
																		reader.GetString("Grade"),
																		reader.GetFloat("ManufactureDepth"),
																		reader.GetFloat("ManufactureWidth"),
																		reader.GetString("Treatment"),
																		reader.GetFloat("WebThickness"),
																		reader.GetFloat("Weight"),
																		reader.GetFloat("MaxLength"));
								materials.Add(new UDMCShapeProvider(handle.Connection, cShapeMaterial));
								break;

							default:
								// Throwing here leaves both using blocks, which disposes the
								// reader and command and discards the partly built list, so one
								// unexpected row fails the whole load.
								throw new ArgumentOutOfRangeException(String.Format("Expecting material class type of CShapeUDM but encountered {0}", materialType));
						}
					}
				}
			}

			return materials;
		}

		/// <summary>
		/// Overwrites the C-shape identified by materialId, which is passed separately instead of
		/// being read from the material. Category and MaterialType are not among the parameters
		/// sent. String values are assigned as they are, with no null-to-DBNull conversion here.
		/// </summary>
		public static void Update(TransactionProvider transaction, Guid materialId, UDMCShape material) 
		{
			// The handle is disposed after the single statement runs, and nothing here commits or
			// rolls back.
			using (Connection.Handle handle = transaction.CreateHandle())
			{
				using (SqlCommand command = handle.CreateCommand(_sprocUpdateCShape))
				{
					command.Parameters.Add("@MaterialsId", System.Data.SqlDbType.UniqueIdentifier).Value = materialId;
					command.Parameters.Add("@MaterialName", System.Data.SqlDbType.NVarChar).Value = material.Name;
					command.Parameters.Add("@Description", System.Data.SqlDbType.NVarChar).Value = material.Description;
					command.Parameters.Add("@IsObsolete", System.Data.SqlDbType.Bit).Value = material.IsObsolete;
					// MassPerLength is sent as @Weight, the same column SelectAll reads back as
					// Weight.
					command.Parameters.Add("@Weight", System.Data.SqlDbType.Real).Value = material.MassPerLength;
					command.Parameters.Add("@Grade", System.Data.SqlDbType.NVarChar).Value = material.Grade;
					command.Parameters.Add("@Treatment", System.Data.SqlDbType.NVarChar).Value = material.Treatment;
					command.Parameters.Add("@Width", System.Data.SqlDbType.Real).Value = material.ManufactureWidth;
					command.Parameters.Add("@Depth", System.Data.SqlDbType.Real).Value = material.ManufactureDepth;
					command.Parameters.Add("@Thickness", System.Data.SqlDbType.Real).Value = material.WebThickness;
					command.Parameters.Add("@Flange", System.Data.SqlDbType.Real).Value = material.FlangeDepth;
					command.Parameters.Add("@MaxLength", System.Data.SqlDbType.Real).Value = material.MaxLength;
					command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Adds a new C-shape under the material's own Id and MaterialCategoryId, so the caller
		/// must set both before calling.
		/// </summary>
		public static void Insert(TransactionProvider transaction, UDMCShape material)
		{
			using (Connection.Handle handle = transaction.CreateHandle())
			{
				using (SqlCommand command = handle.CreateCommand(_sprocInsertCShape))
				{
					command.Parameters.Add("@MaterialsId", System.Data.SqlDbType.UniqueIdentifier).Value = material.Id;
					command.Parameters.Add("@MaterialName", System.Data.SqlDbType.NVarChar).Value = material.Name;
					// The enum is narrowed to byte for the TinyInt parameter, matching the GetByte
					// read in SelectAll.
					command.Parameters.Add("@MaterialType", System.Data.SqlDbType.TinyInt).Value = (byte)material.MaterialType;
					command.Parameters.Add("@MaterialCategoriesId", System.Data.SqlDbType.UniqueIdentifier).Value = material.MaterialCategoryId;
					command.Parameters.Add("@Description", System.Data.SqlDbType.NVarChar).Value = material.Description;
					command.Parameters.Add("@IsObsolete", System.Data.SqlDbType.Bit).Value = material.IsObsolete;
					command.Parameters.Add("@Grade", System.Data.SqlDbType.NVarChar).Value = material.Grade;
					// Series is not taken from the material; every insert sends String.Empty.
					command.Parameters.Add("@Series", System.Data.SqlDbType.NVarChar).Value = String.Empty;
					command.Parameters.Add("@Treatment", System.Data.SqlDbType.NVarChar).Value = material.Treatment;
					command.Parameters.Add("@Weight", System.Data.SqlDbType.Real).Value = material.MassPerLength;
					command.Parameters.Add("@Width", System.Data.SqlDbType.Real).Value = material.ManufactureWidth;
					command.Parameters.Add("@Depth", System.Data.SqlDbType.Real).Value = material.ManufactureDepth;
					command.Parameters.Add("@Thickness", System.Data.SqlDbType.Real).Value = material.WebThickness;
					command.Parameters.Add("@Flange", System.Data.SqlDbType.Real).Value = material.FlangeDepth;
					command.Parameters.Add("@MaxLength", System.Data.SqlDbType.Real).Value = material.MaxLength;
					command.ExecuteNonQuery();
				}
			}
		}
	}
}
