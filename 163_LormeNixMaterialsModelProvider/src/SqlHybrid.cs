/*
 * Reads, inserts and updates hybrid materials, which each refer to other materials. SelectAll
 * reads two result sets from one call: the first gives reference pairs, gathered per material id,
 * and the second gives the hybrids' own columns, matched to those references. Insert and Update
 * each open a handle from the given transaction and send the material's fields plus three
 * reference slots. GetReferenceMaterialId turns a missing key into a database null.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlHybrid
	{
		private const string _sprocGetHybridMaterials = "[LormeNix].[Get_HybridMaterials]";
		private const string _sprocUpdateHybrid = "[LormeNix].[Update_HybridById]";
		private const string _sprocInsertHybrid = "[LormeNix].[Insert_Hybrid]";

		public static List<HybridProvider> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			var result = new List<HybridProvider>();

			using (var cmd = handle.CreateCommand(_sprocGetHybridMaterials))
			using (var reader = new TypedDataReader(cmd.ExecuteReader()))
			{
				// If the first result set has no rows, the second set is never read and the list
				// comes back empty.
				if (reader.HasRows)
				{
					var tempStorage = new Dictionary<Guid, List<MaterialKey>>();

					while (reader.Read())
					{
						var materialId = reader.GetGuid("MaterialsId");
						var referenceMaterialId = reader.GetGuid("ReferencedMaterialsId");
						// Each reference key takes the category from its row, so a reference can
						// point into a category other than the one being loaded.
						var materialCategory = reader.GetGuid("MaterialCategoriesId");

						List<MaterialKey> referenceMaterials;
						if (!tempStorage.TryGetValue(materialId, out referenceMaterials))
						{
							referenceMaterials = new List<MaterialKey>();
							tempStorage.Add(materialId, referenceMaterials);
						}
						referenceMaterials.Add(new MaterialKey(materialCategory, referenceMaterialId));
					}

					// Moves on to the second result set. All references must be gathered before
					// this point because each hybrid is built in a single step.
					reader.NextResult();

					while (reader.Read())
					{
						var materialId = reader.GetGuid("MaterialsId");

						List<MaterialKey> referenceMaterials;
						// A hybrid is built only if it has at least two references; a material
						// with fewer is skipped without error. Example: A with reference rows B
						// and C is built, while D with only E is not.
						if (tempStorage.TryGetValue(materialId, out referenceMaterials) && referenceMaterials.Count >= 2)
						{
							var materialInfo = new Hybrid(
								new MaterialKey(appGroupMatCat.MatCatId, materialId),
								reader.GetString("MaterialName"),
								reader.GetString("Description"),
								reader.GetString("Alias"),
								appGroupMatCat.GetGroup(materialId),
								reader.GetBoolean("IsObsolete"),
								referenceMaterials.ToArray());

							result.Add(new HybridProvider(handle.Connection, materialInfo));
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The row is chosen by the materialId argument, not material.Id. Unlike Insert, no type or
		/// category is sent.
		/// </summary>
		public static void Update(TransactionProvider transaction, Guid materialId, Hybrid material)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocUpdateHybrid))
			{
				cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
				cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
				cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
				cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;

				// Only reference indices 0 to 2 are sent, one parameter each.
				cmd.Parameters.Add("@ReferencedMaterialsId0", SqlDbType.UniqueIdentifier).Value = GetReferenceMaterialId(material.GetReferenceMaterialKey(0));
				cmd.Parameters.Add("@ReferencedMaterialsId1", SqlDbType.UniqueIdentifier).Value = GetReferenceMaterialId(material.GetReferenceMaterialKey(1));
				cmd.Parameters.Add("@ReferencedMaterialsId2", SqlDbType.UniqueIdentifier).Value = GetReferenceMaterialId(material.GetReferenceMaterialKey(2));

				cmd.ExecuteNonQuery();
			}
		}

		public static void Insert(TransactionProvider transaction, Hybrid material)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocInsertHybrid))
			{
				cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = material.Id;
				cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;

				cmd.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = (byte)material.MaterialType;
				cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = material.MaterialCategoryId;

				cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
				cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;

				cmd.Parameters.Add("@ReferencedMaterialsId0", SqlDbType.UniqueIdentifier).Value = GetReferenceMaterialId(material.GetReferenceMaterialKey(0));
				cmd.Parameters.Add("@ReferencedMaterialsId1", SqlDbType.UniqueIdentifier).Value = GetReferenceMaterialId(material.GetReferenceMaterialKey(1));
				cmd.Parameters.Add("@ReferencedMaterialsId2", SqlDbType.UniqueIdentifier).Value = GetReferenceMaterialId(material.GetReferenceMaterialKey(2));

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// A null key becomes DBNull.Value so the parameter reaches the procedure as SQL NULL.
		/// Otherwise only the key's entity id is sent, not its category.
		/// </summary>
		private static object GetReferenceMaterialId(MaterialKey key)
		{
			return key == null
				? DBNull.Value
				: (object)key.EntityID;
		}
	}
}
