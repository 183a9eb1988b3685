/*
 * Loads the rectangular user-defined materials of one material category from the database and
 * writes single materials back through stored procedures. SelectAll runs the category query on a
 * handle the caller supplies. It passes each row to Read, which uses the stored type byte to
 * choose one of three concrete classes, and wraps the result in a provider bound to that handle's
 * connection. Update and Insert test the material's concrete class, flatten its properties into
 * one long positional argument list and pass it to SetValues. SetValues takes a handle from the
 * transaction, fills the chosen procedure's parameters and executes it.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    #region SQL-UDMRectangular

    /// <summary>
    /// Provides support to update Materials in the Rectangular UDM by issuing commands to the data base with which this 
    /// class is constructed.
    /// </summary>
    internal static class SqlUDMRectangular
    {
        /// <summary>
        /// Stored procedure names. SelectAll uses the first; SetValues chooses between the update
        /// and insert procedures from its CRUD argument.
        /// </summary>
        private const string _sprocGetMaterials = "[LormeNix].[Get_RectangularByMaterialCategory]";
        private const string _sprocUpdateRectangular = "[LormeNix].[Update_Rectangular]";
        private const string _sprocInsertRectangular = "[LormeNix].[Insert_Rectangular]";

        /// <summary>
        /// Builds one material from the current reader row. The key pairs the category id from
        /// appGroupMatCat with the row's MaterialsId, and the group is looked up in appGroupMatCat
        /// rather than read from the row.
        /// </summary>
        private static UDMRectangular Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
        {
            // Every column below is read for each row before the type is examined, so rows of
            // every type go through the same reads.
            var materialsId = reader.GetGuid("MaterialsId");
            var materialType = ((MaterialType)reader.GetByte("MaterialType"));
            var key = new MaterialKey(appGroupMatCat.MatCatId, materialsId);
            var name = reader.GetString("MaterialName");
            var description = reader.GetString("Description");
            var group = appGroupMatCat.GetGroup(materialsId);
            var obsolete = reader.GetBoolean("IsObsolete");
            var depth = reader.GetFloat("Depth");
            var width = reader.GetFloat("Width");
            var condition = reader.GetString("Condition");
            var designDepth = reader.GetFloat("DesignDepth");
            var designUsage = ((DesignUsageTypes)reader.GetByte("DesignUsage"));
            var designWidth = reader.GetFloat("DesignWidth");
            var grade = reader.GetString("Grade");
            var nominalDepth = reader.GetFloat("NominalDepth");
            var nominalWidth = reader.GetFloat("NominalWidth");
            var size = reader.GetString("Size");
            var species = reader.GetString("SpeciesShortName");
            var treatment = reader.GetString("Treatment");
            var weight = reader.GetFloat("Weight");
            var maxLength = reader.GetFloat("MaxLength");
            var canBeRotated = reader.GetBoolean("CanBeRotated");
            var series = reader.GetString("Series");

            // The type byte picks the concrete class; DimensionalLumberUDM, RectangularUDM and
            // RectangularEWPUDM each pass a different subset of the columns read above.
            switch (materialType)
            {
                case MaterialType.DimensionalLumberUDM:
                    {                     
                        // Timber is the only class given the design depth and width and the
                        // species short name.
                        return new UDMRectangularTimber(key, name, description, group, obsolete, depth, width, condition, designDepth, designUsage, designWidth, grade, nominalDepth, nominalWidth, size, species, treatment, weight, maxLength, canBeRotated);
                    }
                case MaterialType.RectangularUDM:
                    {
                        // The non-dimensional class gets nominal sizes but no design values,
                        // species or series.
                        return new UDMRectangularND(key, name, description, group, obsolete, condition, grade, depth, width, nominalDepth, nominalWidth, size, treatment, weight, maxLength, canBeRotated);
                    }
                case MaterialType.RectangularEWPUDM:
                    {
                        // EWP gets series and design usage, but no nominal sizes, design depth,
                        // design width or species.
                        return new UDMRectangularEWP(key, name, description, group, obsolete, condition, designUsage, grade, depth, width, series, size, treatment, weight, maxLength, canBeRotated);
                    }
                case MaterialType.FireRetardant:
                    {
                       // A fire-retardant row is built as the non-dimensional class with empty
                       // strings and zero sizes. Only weight, maximum length and the rotation flag
                       // come from the row, even though the other columns were read above.
                       return new UDMRectangularND(key, name, description, group, obsolete, string.Empty, string.Empty, 0, 0, 0, 0, string.Empty, string.Empty, weight, maxLength, canBeRotated);
                    }
                default:
                    {
                        // Any other type byte stops the whole load, because the exception leaves
                        // SelectAll before its list is returned.
                        throw new System.ArgumentOutOfRangeException($"Unexpected material class type {materialType}");
                    }
            }
        }

        /// <summary>
        /// Returns one provider per row for the category, in the order the procedure returns them;
        /// an empty result gives an empty list. The handle is used here but not disposed, and each
        /// provider keeps the handle's connection.
        /// </summary>
        public static List<UDMRectangularProvider> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            List<UDMRectangularProvider> list = new List<UDMRectangularProvider>();
            using (SqlCommand sqlCmd = handle.CreateCommand(_sprocGetMaterials))
            {
                sqlCmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;
                // Doubles whatever timeout the handle set on the command; for example, 30 seconds
                // becomes 60.
                sqlCmd.CommandTimeout *= 2;
                using (TypedDataReader reader = new TypedDataReader(sqlCmd.ExecuteReader(), true))
                {
                    while (reader.Read())
                    {
                        list.Add(new UDMRectangularProvider(handle.Connection, Read(appGroupMatCat, reader)));
                    }
                }
            }
            return list;
        }

		/// <summary>
		/// Writes the row for materialId through the update procedure. The type byte 0 and empty
		/// category passed here are dropped by SetValues, which sends those two values only on
		/// insert.
		/// </summary>
		public static void Update(TransactionProvider transaction, System.Guid materialId, UDMRectangular material)
		{
            // The type tests run EWP first, then timber. Anything else is cast to the
            // non-dimensional class, so any other subtype would throw InvalidCastException at that
            // cast.
            if (material is UDMRectangularEWP udmEwp)
            {
                // For EWP, nominal sizes are sent as zero and the species as empty, and the actual
                // width and depth are sent again as the design width and depth.
                SetValues(transaction, CRUD.Update, materialId, udmEwp.Name, 0, System.Guid.Empty, udmEwp.Description, udmEwp.IsObsolete, udmEwp.Series, udmEwp.Grade, udmEwp.Size, udmEwp.Condition, udmEwp.Treatment, string.Empty, udmEwp.MassPerLength, udmEwp.ActualWidth, udmEwp.ActualDepth, 0, 0, udmEwp.ActualWidth, udmEwp.ActualDepth, (int)udmEwp.DesignUsage, udmEwp.MaxLength, udmEwp.CanBeRotated);
            }
			else if (material is UDMRectangularTimber udmTimber)
			{
				// Timber sends the species abbreviation and every size set, with the series left
				// empty.
				SetValues(transaction, CRUD.Update, materialId, udmTimber.Name, 0, System.Guid.Empty, udmTimber.Description, udmTimber.IsObsolete, string.Empty, udmTimber.Grade, udmTimber.Size, udmTimber.Condition, udmTimber.Treatment, udmTimber.SpeciesAbbr, udmTimber.MassPerLength, udmTimber.ActualWidth, udmTimber.ActualDepth, udmTimber.NominalWidth, udmTimber.NominalDepth, udmTimber.DesignWidth, udmTimber.DesignDepth, (int)udmTimber.DesignUsage, udmTimber.MaxLength, udmTimber.CanBeRotated);
			}
			else
			{
                var udm = (UDMRectangularND)material;
				// The non-dimensional class sends zeros for design width, depth and usage, and
				// empty series and species.
				SetValues(transaction, CRUD.Update, materialId, udm.Name, 0, System.Guid.Empty, udm.Description, udm.IsObsolete, string.Empty, udm.Grade, udm.Size, udm.Condition, udm.Treatment, string.Empty, udm.MassPerLength, udm.ActualWidth, udm.ActualDepth, udm.NominalWidth, udm.NominalDepth, 0, 0, 0, udm.MaxLength, udm.CanBeRotated);
			}
		}

		/// <summary>
		/// Adds a new row keyed on material.Id, with its type byte and category id, using the same
		/// three-way class dispatch as Update.
		/// </summary>
		public static void Insert(TransactionProvider transaction, UDMRectangular material)
		{
			if (material is UDMRectangularEWP udmEwp)
			{
				// Unlike Update, the EWP insert sends zero for the design width and depth.
				SetValues(transaction, CRUD.Insert, material.Id, udmEwp.Name, (byte)material.MaterialType, material.MaterialCategoryId, udmEwp.Description, udmEwp.IsObsolete, udmEwp.Series, udmEwp.Grade, udmEwp.Size, udmEwp.Condition, udmEwp.Treatment, string.Empty, udmEwp.MassPerLength, udmEwp.ActualWidth, udmEwp.ActualDepth, 0, 0, 0, 0, (int)udmEwp.DesignUsage, udmEwp.MaxLength, udmEwp.CanBeRotated);
			}
			else if (material is UDMRectangularTimber udmTimber)
			{
				SetValues(transaction, CRUD.Insert, material.Id, udmTimber.Name, (byte)material.MaterialType, material.MaterialCategoryId, udmTimber.Description, udmTimber.IsObsolete, string.Empty, udmTimber.Grade, udmTimber.Size, udmTimber.Condition, udmTimber.Treatment, udmTimber.SpeciesAbbr, udmTimber.MassPerLength, udmTimber.ActualWidth, udmTimber.ActualDepth, udmTimber.NominalWidth, udmTimber.NominalDepth, udmTimber.DesignWidth, udmTimber.DesignDepth, (int)udmTimber.DesignUsage, udmTimber.MaxLength, udmTimber.CanBeRotated);
			}
			else
			{
				var udm = (UDMRectangularND)material;

				SetValues(transaction, CRUD.Insert, material.Id, udm.Name, (byte)material.MaterialType, material.MaterialCategoryId, udm.Description, udm.IsObsolete, string.Empty, udm.Grade, udm.Size, udm.Condition, udm.Treatment, string.Empty, udm.MassPerLength, udm.ActualWidth, udm.ActualDepth, udm.NominalWidth, udm.NominalDepth, 0, 0, 0, udm.MaxLength, udm.CanBeRotated);
			}
		}

		/// <summary>
		/// Arguments are positional and many share a type, so swapping two sizes still compiles.
		/// Every call must keep this order: width, depth, nominal width, nominal depth, design
		/// width, design depth.
		/// </summary>
		static void SetValues(TransactionProvider transaction, CRUD crud, System.Guid id, string name, byte materialClassType, System.Guid materialCategoryId, string description, bool isObsolete, string series, string grade, string size, string condition, string treatment, string speciesShortName, float massPerLength, float width, float depth, float nominalWidth, float nominalDepth, float designWidth, float designDepth, int designUsage, float maxLength, bool canBeRotated)
		{
			var sprocCMD = (crud == CRUD.Update) ? ModelProvider.SqlUDMRectangular._sprocUpdateRectangular : ModelProvider.SqlUDMRectangular._sprocInsertRectangular;

			// Each call takes its own handle from the transaction and disposes it after the single
			// command runs.
			using (var handle = transaction.CreateHandle())
			{
				using (var sqlCmd = handle.CreateCommand(sprocCMD))
				{
					sqlCmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = id;
					sqlCmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = name;

					// The update procedure receives no type or category parameters, so those two
					// values cannot be changed through Update.
					if (crud == CRUD.Insert)
					{
						sqlCmd.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = materialClassType;
						sqlCmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = materialCategoryId;
					}

					sqlCmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = description;
					sqlCmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = isObsolete;
					sqlCmd.Parameters.Add("@Series", SqlDbType.NVarChar).Value = series;
					sqlCmd.Parameters.Add("@Grade", SqlDbType.NVarChar).Value = grade;
					sqlCmd.Parameters.Add("@Size", SqlDbType.NVarChar).Value = size;
					sqlCmd.Parameters.Add("@Condition", SqlDbType.NVarChar).Value = condition;
					sqlCmd.Parameters.Add("@Treatment", SqlDbType.NVarChar).Value = treatment;
					sqlCmd.Parameters.Add("@SpeciesShortName", SqlDbType.NVarChar).Value = speciesShortName;
					// Mass per length is stored in the Weight column, the same column Read loads
					// into weight.
					sqlCmd.Parameters.Add("@Weight", SqlDbType.Real).Value = massPerLength;
					sqlCmd.Parameters.Add("@Width", SqlDbType.Real).Value = width;
					sqlCmd.Parameters.Add("@Depth", SqlDbType.Real).Value = depth;
					sqlCmd.Parameters.Add("@NominalWidth", SqlDbType.Real).Value = nominalWidth;
					sqlCmd.Parameters.Add("@NominalDepth", SqlDbType.Real).Value = nominalDepth;
					sqlCmd.Parameters.Add("@DesignWidth", SqlDbType.Real).Value = designWidth;
					sqlCmd.Parameters.Add("@DesignDepth", SqlDbType.Real).Value = designDepth;
					sqlCmd.Parameters.Add("@DesignUsage", SqlDbType.Real).Value = designUsage;
					sqlCmd.Parameters.Add("@MaxLength", SqlDbType.Real).Value = maxLength;
					sqlCmd.Parameters.Add("@CanBeRotated", SqlDbType.Bit).Value = canBeRotated;

					// Runs the procedure without reading results; the affected-row count it
					// returns is not checked.
					sqlCmd.ExecuteNonQuery();
				}
			}
		}

        #endregion
	}
}
