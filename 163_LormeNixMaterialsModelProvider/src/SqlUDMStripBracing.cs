/*
 * Loads the strip bracing user-defined materials of one category and writes single materials back
 * through stored procedures. SelectAll reads each row of the category query into a UDMStripBracing
 * via Read and wraps it in a provider bound to the handle's connection. Update and Insert each
 * take a fresh handle from the transaction, send the material's fields and execute once.
 * Fire-retardant rows leave grade, thickness and width empty or zero.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	#region SQL-UDMStripBracing

	/// <summary>
	/// Provides support to update Materials in the Strip Bracing UDM by issuing commands to the data base with which this 
	/// class is constructed.
	/// </summary>
	internal static class SqlUDMStripBracing
	{
		#region Constants

		/// <summary>
		/// Procedure names for the category query, the insert and the update.
		/// </summary>
		private const string _sprocGetMaterials = "[LormeNix].[GET_StripBracingByMaterialCategory]";
		private const string _sprocInsertStripBracing = "[LormeNix].[Insert_StripBracing]";
		private const string _sprocUpdateStripBracing = "[LormeNix].[Update_StripBracing]";
		#endregion

		#region Methods


		private static UDMStripBracing Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
		{
			// The type is read as a raw byte and compared with the enum's integer value, so no
			// enum conversion takes place.
			var materialClass = reader.GetByte("MaterialType");

			var materialsId = reader.GetGuid("MaterialsId");

            var grade = string.Empty;
            float thickness = 0;
            float width = 0;

            // Grade, thickness and width are read only for rows that are not fire-retardant.
            // Weight, name, description and the obsolete flag come from every row.
            if (materialClass != (int)MaterialType.FireRetardant)
            {
                grade = reader.GetString("Grade");
                thickness = reader.GetFloat("Thickness");
                width = reader.GetFloat("Width");
            }

            return new UDMStripBracing(new MaterialKey(appGroupMatCat.MatCatId, materialsId),
				 reader.GetString("MaterialName"),
				 reader.GetString("Description"),
				 appGroupMatCat.GetGroup(materialsId),
				 reader.GetBoolean("IsObsolete"),
                 grade,
				 thickness,
				 reader.GetFloat("Weight"),
				 width);
		}

		/// <summary>
		/// Returns one provider per returned row, in procedure order; an empty result gives an
		/// empty list. The handle is used here but not disposed.
		/// </summary>
		public static List<UDMStripBracingProvider> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			List<UDMStripBracingProvider> list = new List<UDMStripBracingProvider>();
			using (SqlCommand sqlCmd = handle.CreateCommand(_sprocGetMaterials))
			{
				sqlCmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;
				using (TypedDataReader reader = new TypedDataReader(sqlCmd.ExecuteReader(), true))
				{
					while (reader.Read())
					{
						list.Add(new UDMStripBracingProvider(handle.Connection, Read(appGroupMatCat, reader)));
					}
				}
			}
			return list;
		}
		/// <summary>
		/// Sends name, description, obsolete flag, weight, width, thickness and grade. Category and
		/// type are not sent, so the update procedure cannot change them.
		/// </summary>
		public static void Update(TransactionProvider transaction, System.Guid id, UDMStripBracing material)
		{
			using (var handle = transaction.CreateHandle())
			{
				using (var sqlCmd = handle.CreateCommand(_sprocUpdateStripBracing))
				{
					sqlCmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = material.Id;
					sqlCmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					sqlCmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					sqlCmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					// Mass per length is stored in the Weight column, which Read loads back.
					sqlCmd.Parameters.Add("@Weight", SqlDbType.Real).Value = material.MassPerLength;
					sqlCmd.Parameters.Add("@Width", SqlDbType.Real).Value = material.Width;
					sqlCmd.Parameters.Add("@Thickness", SqlDbType.Real).Value = material.Thickness;
					// A null grade is sent as an empty string rather than as a null parameter
					// value.
					sqlCmd.Parameters.Add("@Grade", SqlDbType.NVarChar).Value = material.Grade ?? string.Empty;

					sqlCmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Insert adds the category id and type byte that Update leaves out.
		/// </summary>
		public static void Insert(TransactionProvider transaction, UDMStripBracing material)
		{
			using (var handle = transaction.CreateHandle())
			{
				using (var sqlCmd = handle.CreateCommand(_sprocInsertStripBracing))
				{
					sqlCmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = material.Id;
					sqlCmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = material.MaterialCategoryId;
					sqlCmd.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = (byte)material.MaterialType;
					sqlCmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					sqlCmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					sqlCmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					sqlCmd.Parameters.Add("@Weight", SqlDbType.Real).Value = material.MassPerLength;
					sqlCmd.Parameters.Add("@Width", SqlDbType.Real).Value = material.Width;
					sqlCmd.Parameters.Add("@Thickness", SqlDbType.Real).Value = material.Thickness;
					// Applies the same null-to-empty substitution for grade as Update.
					sqlCmd.Parameters.Add("@Grade", SqlDbType.NVarChar).Value = material.Grade ?? string.Empty;

					sqlCmd.ExecuteNonQuery();
				}
			}
		}

		#endregion Methods


	}
	#endregion SQL-UDMStripBracing
}
