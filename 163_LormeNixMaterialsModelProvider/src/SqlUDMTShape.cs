using System;
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using DataReader = global::LormeNix.Infrastructure.DAC.TypedDataReader;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System.Data;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
	/// <summary>
	/// The SQL subsystem for User Defined T Shapes.
	/// </summary>
	internal static class SqlUDMTShape
	{
		#region private static class methods

		/// <summary>
		/// Constructs a new User Defined Material Type that reads its properties from the SQL result set.
		/// </summary>
		/// <param name="appGroupMatCat">	The application id and material category with data. </param>
		/// <param name="reader">		The SQL <tt>DataReader</tt>. </param>
		/// <returns>
		/// An UDMTShape.
		/// </returns>
		/// <exception cref="ArgumentOutOfRangeException">   Thrown when the requested value is outside the valid range. </exception>
		static UDMTShape Read(ApplicationGroupMatCat appGroupMatCat, DataReader reader)
		{
			// The identifier is read first because the group lookup and the material key both
			// depend on it.
			var id = reader.GetGuid("MaterialsId");
			// MaterialType is stored as a tinyint, so it is read as a byte and cast to the enum.
			var type = (MaterialType)reader.GetByte("MaterialType");
			// Only UDMT rows can be turned into a UDMTShape; any other type in the result set
			// aborts the whole load.
			switch (type)
			{
			case MaterialType.TShapeUDM:
				// The column order here must match the UDMTShape constructor parameters, and every
				// float column is read as a single-precision value.
				return new UDMTShape(
					new MaterialKey(appGroupMatCat.MatCatId, id),
					reader.GetString("MaterialName"),
					reader.GetString("Description"),
					appGroupMatCat.GetGroup(id),
					reader.GetBoolean("IsObsolete"),
					reader.GetFloat("FlangeDepth"),
					reader.GetString("Grade"),
					reader.GetFloat("ManufactureDepth"),
					reader.GetFloat("ManufactureWidth"),
					reader.GetString("Treatment"),
					reader.GetFloat("WebThickness"),
					reader.GetFloat("Weight"),
					reader.GetFloat("MaxLength"));
			default:
				// The exception names the unexpected type so a wrong category or procedure can be
				// traced from the message.
				throw new ArgumentOutOfRangeException(
					@"Expecting material class type of TShapeUDM but encountered " + type);
			}
		}

		// get all of the material definition records
		const string _sprocGetMaterials = @"[LormeNix].[Get_TShapesByMaterialCategory]";

		/// <summary>
		/// Select all.
		/// </summary>
		/// <param name="handle">			The handle. </param>
		/// <param name="appGroupMatCat">	The application id and material category with data. </param>
		/// <returns>
		/// A List&lt;UDMTShapeProvider&gt;
		/// </returns>
		public static List<UDMTShapeProvider> SelectAll(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			// collect list
			var list = new List<UDMTShapeProvider>();

			// create command
			using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
			{
				// set sproc parameters
				command.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;

				// execute query
				using (DataReader reader = new DataReader(command.ExecuteReader(), true))
				{
					// An empty result set yields an empty list rather than null.
					while (reader.Read())
					{
						// Each provider keeps the handle's connection, not the handle, because the
						// handle is disposed when this method returns.
						list.Add(new UDMTShapeProvider(handle.Connection, Read(appGroupMatCat, reader)));
					}
				}
			}

			// done
			return list;
		}

		// update a2k_tshape request
		const string _sprocUpdateTShape = @"[LormeNix].[Update_TShape]";

		/// <summary>
		/// Updates the data in the underlying data source.
		/// </summary>
		/// <param name="transaction">	The transaction. </param>
		/// <param name="materialId">	Identifier for the material. </param>
		/// <param name="material">		The material. </param>
		public static void Update(TransactionProvider transaction, Guid materialId, UDMTShape material)
		{
			// The handle joins the caller's transaction, so the update commits or rolls back with
			// the rest of that transaction.
			using (Handle handle = transaction.CreateHandle())
			{
				using (SqlCommand command = handle.CreateCommand(_sprocUpdateTShape))
				{
					// the UID is what we want to use when writing - but it is okay to read the ID from the DB
					command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
					// The update procedure takes no material type or category; only descriptive
					// and dimensional fields can change.
					command.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					command.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					command.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					// MassPerLength is sent as @Weight, which matches the Weight column read back
					// in Read.
					command.Parameters.Add("@Weight", SqlDbType.Real).Value = material.MassPerLength;
					command.Parameters.Add("@Grade", SqlDbType.NVarChar).Value = material.Grade;
					command.Parameters.Add("@Treatment", SqlDbType.NVarChar).Value = material.Treatment;
					// Width, depth, thickness and flange use shorter parameter names than the
					// column names read back in Read; a renamed parameter must still line up with
					// the procedure.
					command.Parameters.Add("@Width", SqlDbType.Real).Value = material.ManufactureWidth;
					command.Parameters.Add("@Depth", SqlDbType.Real).Value = material.ManufactureDepth;
					command.Parameters.Add("@Thickness", SqlDbType.Real).Value = material.WebThickness;
					command.Parameters.Add("@Flange", SqlDbType.Real).Value = material.FlangeDepth;
					command.Parameters.Add("@MaxLength", SqlDbType.Real).Value = material.MaxLength;
					// The affected row count is not checked, so an unknown materialId passes
					// without an error.
					command.ExecuteNonQuery();
				}
			}
		}

		const string _sprocInsertTShape = @"[LormeNix].[Insert_TShape]";

		/// <summary>
		/// Inserts the data into the underlying data source.
		/// </summary>
		/// <param name="transaction">	The transaction. </param>
		/// <param name="material">	The material. </param>
		public static void Insert(TransactionProvider transaction, UDMTShape material)
		{
			// The handle is created from the caller's transaction, so the insert is not committed
			// here.
			using (Handle handle = transaction.CreateHandle())
			{
				using (SqlCommand command = handle.CreateCommand(_sprocInsertTShape))
				{
					// The material's own Id becomes the key, so a new identifier must already be
					// assigned before calling.
					command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = material.Id;
					command.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					// The type is written as a tinyint, which Read later casts back; anything
					// other than UDMT would be rejected on reload.
					command.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = (byte)material.MaterialType;
					command.Parameters.Add("@MaterialCategoriesId",
						SqlDbType.UniqueIdentifier).Value = material.MaterialCategoryId;
					command.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					command.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					command.Parameters.Add("@Grade", SqlDbType.NVarChar).Value = material.Grade;
					// T-shapes have no series, so an empty string is sent to satisfy the procedure
					// parameter.
					command.Parameters.Add("@Series", SqlDbType.NVarChar).Value = string.Empty;
					command.Parameters.Add("@Treatment", SqlDbType.NVarChar).Value = material.Treatment;
					command.Parameters.Add("@Weight", SqlDbType.Real).Value = material.MassPerLength;
					command.Parameters.Add("@Width", SqlDbType.Real).Value = material.ManufactureWidth;
					command.Parameters.Add("@Depth", SqlDbType.Real).Value = material.ManufactureDepth;
					command.Parameters.Add("@Thickness", SqlDbType.Real).Value = material.WebThickness;
					command.Parameters.Add("@Flange", SqlDbType.Real).Value = material.FlangeDepth;
					command.Parameters.Add("@MaxLength", SqlDbType.Real).Value = material.MaxLength;
					command.ExecuteNonQuery();
				}
			}
		}
		#endregion
	}
}
