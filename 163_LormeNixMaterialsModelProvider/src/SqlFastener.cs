/*
 * Loads all fasteners for one material category through a stored procedure and turns each row into
 * a concrete fastener subtype chosen by the row's Type column. SelectAll owns the command and
 * reader and calls Read once per row while the reader is on it. Read only pulls columns and never
 * advances the reader. Each result is wrapped in a TypedMaterialProvider bound to the handle's
 * connection.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System.Collections.Generic;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlFastener
	{
		private const string _sprocGetMaterials = "[LormeNix].[Get_FastenersByMaterialCategory]";

		/// <summary>
		/// Reads the shared columns once and then picks the subtype. Every branch gets the same
		/// key, group and dimension values, so a new column must be read before the switch to reach
		/// all subtypes.
		/// </summary>
		private static Fastener Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
		{
			var id = reader.GetGuid("MaterialsId");
			// The key pairs the requested category with the row's material id; the row's own
			// category is not read.
			var key = new MaterialKey(appGroupMatCat.MatCatId, id);

			var type = (FastenerType)reader.GetInt32("Type");
			var name = reader.GetString("MaterialName");
			var description = reader.GetString("Description");
			var alias = reader.GetString("Alias");
			var group = appGroupMatCat.GetGroup(id);
			var isObsolete = reader.GetBoolean("IsObsolete");
			var manufacturerId = reader.GetGuid("ManufacturersId");

			var diameter = reader.GetFloat("Diameter");
			var length = reader.GetFloat("Length");
			var weight = reader.GetFloat("Weight");

			Fastener result;
			switch (type)
			{
				case FastenerType.Nail:
					result = new Nail(key, name, description, alias, group, isObsolete, manufacturerId, diameter, length, weight);
					break;

				case FastenerType.Bolt:
					result = new Bolt(key, name, description, alias, group, isObsolete, manufacturerId, diameter, length, weight);
					break;

				case FastenerType.Nut:
					{
						// Nuts get a thickness of zero, because no thickness column is read for
						// them.
						var thickness = 0f;
						result = new Nut(key, name, description, alias, group, isObsolete, manufacturerId, diameter, thickness, length, weight);
					}
					break;

				case FastenerType.Screw:
					result = new Screw(key, name, description, alias, group, isObsolete, manufacturerId, diameter, length, weight);
					break;

				case FastenerType.Washer:
					{
						var thickness = 0f;
						// Washers likewise get zero thickness and a round shape, whatever the row
						// holds.
						var shape = Washer.WasherShapeEnum.Round;
						result = new Washer(key, name, description, alias, group, isObsolete, manufacturerId, diameter, thickness, length, shape, weight);
					}
					break;

				case FastenerType.Epoxy:
					result = new Epoxy(key, name, description, alias, group, isObsolete, manufacturerId, diameter, length, weight);
					break;

				case FastenerType.Misc:
					result = new Misc(key, name, description, alias, group, isObsolete, manufacturerId, diameter, length, weight);
					break;

				case FastenerType.Tensioner:
					result = new Tensioner(key, name, description, alias, group, isObsolete, manufacturerId, diameter, length, weight);
					break;

				// A Type value without its own case still yields an object, an UndefinedFastener,
				// instead of failing.
				default:
					result = new UndefinedFastener(key, name, description, alias, group, isObsolete, manufacturerId, diameter, length, weight);
					break;
			}

			return result;
		}

		public static List<TypedMaterialProvider<Fastener>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			var result = new List<TypedMaterialProvider<Fastener>>();

			using (var cmd = handle.CreateCommand(_sprocGetMaterials))
			{
				// This category id is the only parameter, and Read reuses it for every key and
				// group lookup.
				cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;

				using (var reader = new TypedDataReader(cmd.ExecuteReader()))
				{
					while (reader.Read())
						result.Add(new TypedMaterialProvider<Fastener>(handle.Connection, Read(appGroupMatCat, reader)));
				}
			}

			return result;
		}
	}
}
