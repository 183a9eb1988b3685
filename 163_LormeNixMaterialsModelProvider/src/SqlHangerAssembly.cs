/*
 * Loads hanger assemblies for one category from a procedure that returns one row per fixing, then
 * folds those rows into assemblies. SelectAll streams rows into Read, which groups them by
 * material id into MaterialTemp objects. Each MaterialTemp groups its fixings by connector piece
 * id into PieceTemp objects. Only after the reader is exhausted does MaterialTemp.Create build the
 * assemblies, turning each piece into a ConnectorPiece.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlHangerAssembly
	{
		/// <summary>
		/// Holds one assembly's header values, taken from its first row, plus all of its pieces
		/// keyed by connector piece id.
		/// </summary>
		private sealed class MaterialTemp
		{
			private readonly MaterialKey _key;
			private readonly string _name;
			private readonly string _description;
			private readonly string _alias;
			private readonly bool _isObsolete;
			private readonly Guid _manufacturerId;
			private readonly float _weight;
			private readonly short _prioritySort;

			private readonly Dictionary<Guid, PieceTemp> _connectorPieces = new Dictionary<Guid, PieceTemp>();

			public MaterialTemp(MaterialKey key, string name, string description, string alias, bool isObsolete, Guid manufacturerId, float weight, short prioritySort)
			{
				_key = key;
				_name = name;
				_description = description;
				_alias = alias;
				_isObsolete = isObsolete;
				_manufacturerId = manufacturerId;
				_weight = weight;
				_prioritySort = prioritySort;
			}

			/// <summary>
			/// The first row seen for a piece fixes its quantity and member material. Later rows
			/// for that piece only add fixings, so any differing values on them are ignored.
			/// Example: three rows for piece P with quantities 2, 2 and 4 give one piece with
			/// quantity 2 and three fixings.
			/// </summary>
			public void AddFixing(Guid connectorPieceId, byte quantity, Guid memberMaterialId, ConnectionFixingInfo hangerFixingInfo)
			{
				PieceTemp pieceInfo;
				if (!_connectorPieces.TryGetValue(connectorPieceId, out pieceInfo))
				{
					pieceInfo = new PieceTemp(connectorPieceId, quantity, memberMaterialId);
					_connectorPieces.Add(connectorPieceId, pieceInfo);
				}
				pieceInfo.Add(hangerFixingInfo);
			}

			public HangerAssembly Create(ApplicationGroupMatCat appGroupMatCat)
			{
				// Every assembly built here gets an empty top group.
				var topGroup = Enumerable.Empty<Guid>();

				// This Select is deferred, so PieceTemp.Create runs each time the sequence is
				// enumerated, not at this line.
				var connectorPieces = _connectorPieces
					.Select(p => p.Value.Create());

				return new HangerAssembly(_key, _name, _description, _alias, appGroupMatCat.GetGroup(_key.EntityID), _isObsolete, _manufacturerId, topGroup, connectorPieces);
			}
		}

		/// <summary>
		/// Collects the fixings of one connector piece in the order their rows were read.
		/// </summary>
		private sealed class PieceTemp
		{
			private readonly Guid _connectorPieceId;
			private readonly byte _quantity;
			private readonly Guid _memberMaterialId;
			private readonly List<ConnectionFixingInfo> _fixings = new List<ConnectionFixingInfo>();

			public PieceTemp(Guid idConnectorPiece, byte quantity, Guid idMemberMaterial)
			{
				_connectorPieceId = idConnectorPiece;
				_quantity = quantity;
				_memberMaterialId = idMemberMaterial;
			}

			public void Add(ConnectionFixingInfo hangerFixingInfo)
			{
				_fixings.Add(hangerFixingInfo);
			}

			public ConnectorPiece Create()
			{
				return new ConnectorPiece(_connectorPieceId, _quantity, _memberMaterialId, _fixings);
			}
		}

		private const string _sprocGetMaterials = "[LormeNix].[Get_ConnectorsByMaterialCategory]";

		/// <summary>
		/// Every row yields one fixing. The header columns (name, description, alias, obsolete
		/// flag, manufacturer) are read only on the first row for a material id, and later rows'
		/// header values are never looked at.
		/// </summary>
		private static void Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader, Dictionary<Guid, MaterialTemp> tempStorage)
		{
			var materialId = reader.GetGuid("MaterialsId");

			var pieceId = reader.GetGuid("ConnectorPiecesId");
			var memberMaterialId = reader.GetGuid("HangersId");
			var quantity = reader.GetByte("ConnectorQuantity");

			var fixingId = reader.GetGuid("HangerFixingInfoId");
			var fastenerId = reader.GetGuid("FastenersId");
			var materialPartsId = reader.GetString("HangerPartsId");
			var positionOrder = reader.GetInt32("PositionOrder");
			var sideEnum = reader.GetInt32("SideEnum");
			var isRemovable = reader.GetBoolean("IsRemovable");
			var posX = (float)reader.GetDouble("PosX");
			var posY = (float)reader.GetDouble("PosY");
			var count = reader.GetInt32("Count");

			var hangerFixingInfo = new ConnectionFixingInfo(fixingId, pieceId, materialPartsId, count, fastenerId, isRemovable, positionOrder, posX, posY, (FixingSideType)sideEnum);

			MaterialTemp materialInfo;
			if (!tempStorage.TryGetValue(materialId, out materialInfo))
			{
				materialInfo = new MaterialTemp(
					new MaterialKey(appGroupMatCat.MatCatId, materialId),
					reader.GetString("MaterialName"),
					reader.GetString("Description"),
					reader.GetString("Alias"),
					reader.GetBoolean("IsObsolete"),
					reader.GetGuid("ManufacturersId"),
					reader.GetFloat("Weight"),
					reader.GetInt16("PrioritySort"));

				tempStorage.Add(materialId, materialInfo);
			}
			materialInfo.AddFixing(pieceId, quantity, memberMaterialId, hangerFixingInfo);
		}

		public static List<TypedMaterialProvider<HangerAssembly>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			var tempStorage = new Dictionary<Guid, MaterialTemp>();

			using (var cmd = handle.CreateCommand(_sprocGetMaterials))
			{
				cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;

				using (var reader = new TypedDataReader(cmd.ExecuteReader()))
				{
					while (reader.Read())
						Read(appGroupMatCat, reader, tempStorage);
				}
			}

			// Yields one provider per distinct material id; a category with no rows gives an empty
			// list.
			return tempStorage
				.Select(p => new TypedMaterialProvider<HangerAssembly>(handle.Connection, p.Value.Create(appGroupMatCat)))
				.ToList();
		}
	}
}
