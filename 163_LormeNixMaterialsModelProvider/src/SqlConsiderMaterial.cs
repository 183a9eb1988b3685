/*
 * Reads and rewrites the list of materials attached to one consider group through stored
 * procedures. Select queries only when the group has no children, keeps each row whose
 * manufacturer is empty or licensed, and wraps the kept keys and the connection in a
 * ConsiderMaterialListProvider. Update replaces the whole list inside the caller's transaction: it
 * deletes every row of the group, then inserts the given ids one at a time with a running order
 * number. The delete and the inserts all run through the same transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Security;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlConsiderMaterial
	{
		private static readonly string _sprocGetConsiderMaterialsByConsiderListsIds = "[LormeNix].[Get_ConsiderMaterialsByConsiderListsId]";
		private static readonly string _sprocInsertConsiderMaterials = "[LormeNix].[Insert_ConsiderMaterials]";
		private static readonly string _sprocDelConsiderMaterialsByConsiderListsId = "[LormeNix].[Del_ConsiderMaterialsByConsiderListsId]";

		/// <summary>
		/// A group with children gets an empty key list and no database call, but a provider is
		/// still returned.
		/// </summary>
		public static ConsiderMaterialListProvider Select(Connection connection, ConsiderGroupKey considerListKey, bool groupHasChildren)
		{
			var materialKeys = new List<MaterialKey>();

			if (!groupHasChildren)
			{
				using (var handle = connection.CreateHandle())
				using (var cmd = handle.CreateCommand(_sprocGetConsiderMaterialsByConsiderListsIds))
				{
					cmd.Parameters.Add(@"@ConsiderListsId", SqlDbType.UniqueIdentifier).Value = considerListKey.EntityID;
					using (var reader = new TypedDataReader(cmd.ExecuteReader(), false))
					{
						// One helper is created per read and reused for every row.
						var licenseHelper = new LicenseHelper(null);
						while (reader.Read())
						{
							var materialId = reader.GetGuid("MaterialsId");
							var categoryId = reader.GetGuid("MaterialCategoriesId");
							var manufacturerId = reader.GetGuid("ManufacturersId");

							// A row with Guid.Empty as manufacturer is kept without a license
							// check; any other row is kept only if licensed and is otherwise
							// skipped without notice.
							if (manufacturerId == Guid.Empty || licenseHelper.IsManufacturerLicensed(manufacturerId))
							{
								materialKeys.Add(new MaterialKey(categoryId, materialId));
							}
						}
					}
				}
			}

			return new ConsiderMaterialListProvider(connection, materialKeys);
		}

		/// <summary>
		/// Delete must come before insert; the other way round would remove the rows just written.
		/// An empty materialIds leaves the group with no materials.
		/// </summary>
		public static void Update(TransactionProvider transaction, ConsiderGroupKey key, IEnumerable<Guid> materialIds)
		{
			var considerId = key.EntityID;

			DeleteByConsiderGroup(transaction, considerId);
			InsertMaterials(transaction, considerId, materialIds);
		}

		public static void InsertMaterials(TransactionProvider transaction, Guid considerListId, IEnumerable<Guid> materialIds)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocInsertConsiderMaterials))
			{
				cmd.Parameters.Add(@"@ConsiderListsId", SqlDbType.UniqueIdentifier).Value = considerListId;
				// The parameters are created once and reused, so each pass changes only their
				// values.
				var materialParam = cmd.Parameters.Add(@"@MaterialsId", SqlDbType.UniqueIdentifier);
				var materialOrderParam = cmd.Parameters.Add(@"@MaterialOrder", SqlDbType.Int);

				// Order starts at 0 and follows enumeration order: ids a, b, c get 0, 1, 2.
				var order = 0;
				foreach (var materialId in materialIds)
				{
					materialParam.Value = materialId;
					materialOrderParam.Value = order++;
					// One call is made per material, so an empty list sends no insert.
					cmd.ExecuteNonQuery();
				}
			}
		}

		public static void DeleteByConsiderGroup(TransactionProvider transaction, Guid considerListId)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocDelConsiderMaterialsByConsiderListsId))
			{
				cmd.Parameters.Add(@"@ConsiderListsId", SqlDbType.UniqueIdentifier).Value = considerListId;
				cmd.ExecuteNonQuery();
			}
		}
	}
}
