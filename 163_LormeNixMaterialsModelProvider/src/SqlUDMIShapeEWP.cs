/*
 * Loads, updates and inserts I-shaped joist materials, where one stored procedure returns both ND
 * and EWP rows for a category. SelectAll walks the result set and hands each row to Read, which
 * switches on the row's MaterialType column to build a UDMIShapeND or a UDMIShapeEWP. Each result
 * is wrapped in a UDMIShapeProvider on the handle's connection. Update and Insert each open their
 * own handle from the transaction and pass the joist's dimensions as Real parameters. Insert also
 * sends the EWP series when there is one.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlUDMIShapeEWP
	{
		/// <summary>
		/// Every column, Series included, is read before the type is examined, so each row goes
		/// through all the getters whatever its type. Only the switch decides which of those values
		/// reach the constructor.
		/// </summary>
		private static UDMIShape Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
		{
			MaterialType matType = (MaterialType)reader.GetByte("MaterialType");
			Guid materialId = reader.GetGuid("MaterialsId");
			MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, materialId);
			string materialName = reader.GetString("MaterialName");
			string description = reader.GetString("Description");
			ApplicationGroup group = appGroupMatCat.GetGroup(materialId);
			bool isObsolete = reader.GetBoolean("IsObsolete");
			float flangeDepth = reader.GetFloat("FlangeDepth");
			string grade = reader.GetString("Grade");
			float manufactureDepth = reader.GetFloat("ManufactureDepth");
			float manufactureWidth = reader.GetFloat("ManufactureWidth");
			string treatment = reader.GetString("Treatment");
			float webThickness = reader.GetFloat("WebThickness");
			float weight = reader.GetFloat("Weight");
			float maxLength = reader.GetFloat("MaxLength");
			string series = reader.GetString("Series");

			switch (matType)
			{
				// ND joists take the same values as EWP ones except Series, which is read above
				// but not used here.
				case MaterialType.IShapeUDM:
					{
						return new UDMIShapeND(
								key,
								materialName,
								description,
								group,
								isObsolete,
								flangeDepth,
								grade,
								manufactureDepth,
								manufactureWidth,
								treatment,
								webThickness,
								weight,
								maxLength);
					}
				case MaterialType.IShapeEWP:
					{
						return new UDMIShapeEWP(
								key,
								materialName,
								description,
								group,
								isObsolete,
								flangeDepth,
								grade,
								manufactureDepth,
								manufactureWidth,
								series,
								treatment,
								webThickness,
								weight,
								maxLength);
					}
				// A NullMaterial row becomes an ND joist keeping only weight and max length; the
				// dimensions, grade and treatment read above are replaced by zeros and empty
				// strings.
				case MaterialType.NullMaterial:
					{
						return new UDMIShapeND(
								key,
								materialName,
								description,
								group,
								isObsolete,
								0.0f,
								string.Empty,
								0.0f,
								0.0f,
								string.Empty,
								0.0f,
								weight,
								maxLength);
					}
			}
			// This line is reached by any MaterialType other than the three handled cases. One
			// such row throws out of SelectAll partway through the loop, so none of the list built
			// so far is returned.
			throw new ArgumentOutOfRangeException(string.Format("Unexpected material type {0}", matType));
		}

		private const string _sprocGetMaterials = "[LormeNix].[Get_IShapeEWPsByMaterialCategory]";
		/// <summary>
		/// Each row becomes one provider, whichever concrete joist class Read chose for it. An
		/// empty result gives an empty list.
		/// </summary>
		public static List<UDMIShapeProvider> SelectAll(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			List<UDMIShapeProvider> list = new List<UDMIShapeProvider>();

			using (SqlCommand cmd = handle.CreateCommand(_sprocGetMaterials))
			{
				cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;
				using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
				{
					while (reader.Read())
					{
						list.Add(new UDMIShapeProvider(handle.Connection, Read(appGroupMatCat, reader)));
					}
				}
			}

			return list;
		}

		private const string _sprocUpdateIShapeEWP = "[LormeNix].[Update_IShapeEWP]";
		public static void Update(TransactionProvider transaction, Guid materialId, UDMIShape material)
		{
			using (Handle handle = transaction.CreateHandle())
			{
				using (SqlCommand cmd = handle.CreateCommand(_sprocUpdateIShapeEWP))
				{
					// The target row comes from materialId, not material.Id. MaterialType and
					// Series are not passed to this procedure.
					cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
					cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					// Weight is filled from MassPerLength. Width, depth, thickness and flange go
					// under the shorter names Width, Depth, Thickness and Flange rather than the
					// column names that Read uses.
					cmd.Parameters.Add("@Weight", SqlDbType.Real).Value = material.MassPerLength;
					cmd.Parameters.Add("@Grade", SqlDbType.NVarChar).Value = material.Grade;
					cmd.Parameters.Add("@Treatment", SqlDbType.NVarChar).Value = material.Treatment;
					cmd.Parameters.Add("@Width", SqlDbType.Real).Value = material.ManufactureWidth;
					cmd.Parameters.Add("@Depth", SqlDbType.Real).Value = material.ManufactureDepth;
					cmd.Parameters.Add("@Thickness", SqlDbType.Real).Value = material.WebThickness;
					cmd.Parameters.Add("@Flange", SqlDbType.Real).Value = material.FlangeDepth;
					cmd.Parameters.Add("@MaxLength", SqlDbType.Real).Value = material.MaxLength;

					cmd.ExecuteNonQuery();
				}
			}
		}

		private const string _sprocInsertIShapeEWP = "[LormeNix].[Insert_IShapeEWP]";
		public static void Insert(TransactionProvider transaction, UDMIShape material)
		{
			// The cast gives null for an ND joist, and the Series line below turns that into an
			// empty string. For example, a UDMIShapeND is inserted with Series equal to
			// string.Empty, while an EWP sends its own series, or an empty string if that series
			// is null.
			UDMIShapeEWP ewp = material as UDMIShapeEWP;

			using (Handle handle = transaction.CreateHandle())
			{
				using (SqlCommand cmd = handle.CreateCommand(_sprocInsertIShapeEWP))
				{
					cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = material.Id;
					cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					// The material reports its own type, and the MaterialType column written here
					// is the one Read later switches on to choose the ND or EWP class.
					cmd.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = (byte)material.MaterialType;
					cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = material.MaterialCategoryId;
					cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					cmd.Parameters.Add("@Grade", SqlDbType.NVarChar).Value = material.Grade;
					cmd.Parameters.Add("@Series", SqlDbType.NVarChar).Value = ewp?.Series ?? string.Empty;
					cmd.Parameters.Add("@Treatment", SqlDbType.NVarChar).Value = material.Treatment;
					cmd.Parameters.Add("@Weight", SqlDbType.Real).Value = material.MassPerLength;
					cmd.Parameters.Add("@Width", SqlDbType.Real).Value = material.ManufactureWidth;
					cmd.Parameters.Add("@Depth", SqlDbType.Real).Value = material.ManufactureDepth;
					cmd.Parameters.Add("@Thickness", SqlDbType.Real).Value = material.WebThickness;
					cmd.Parameters.Add("@Flange", SqlDbType.Real).Value = material.FlangeDepth;
					cmd.Parameters.Add("@MaxLength", SqlDbType.Real).Value = material.MaxLength;

					cmd.ExecuteNonQuery();
				}
			}
		}
	}
}
