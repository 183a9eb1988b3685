/*
 * Models a hanger assembly as a composite. It snapshots the given linked-assembly ids and
 * connector pieces into arrays, and CompositeMemberIds walks them lazily to list every referenced
 * material id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class HangerAssembly : SystemMaterial, ILormeNixComposite
	{
		#region Constructor

		public HangerAssembly(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup
			, bool isObsolete, Guid manufacturerId, IEnumerable<Guid> linkedHangerAssemblies, IEnumerable<ConnectorPiece> connectorPieces)
			: base(key, name, description, alias, applicationGroup, isObsolete)
		{
			_manufacturerId = manufacturerId;
			// ToArray copies the sequences, so later changes to the caller's collections are not
			// seen; a null argument throws ArgumentNullException.
			_linkedHangerAssemblies = linkedHangerAssemblies.ToArray();
			_connectorPieces = connectorPieces.ToArray();
		}
		#endregion

		public override MaterialType MaterialType { get { return MaterialType.Hanger; } }

		public Guid ManufacturerId { get { return _manufacturerId; } }

		public IEnumerable<Guid> LinkedHangerAssemblies { get { return _linkedHangerAssemblies; } }

		public IEnumerable<ConnectorPiece> ConnectorPieces { get { return _connectorPieces; } }

		public IEnumerable<Guid> CompositeMemberIds
		{
			get
			{
				// Ids come out in this order: each piece's member id, then that piece's fastener
				// ids, then all linked assemblies, with duplicates kept. For example, two pieces,
				// the first with two fixings, plus one link, yield P1, F1, F2, P2, L1; the walk
				// reruns on each enumeration.
				foreach (ConnectorPiece cp in _connectorPieces)
				{
					yield return cp.MemberMaterialId;
					foreach (ConnectionFixingInfo x in cp.Fixings)
						yield return x.FastenerId;
				}

				foreach (Guid y in _linkedHangerAssemblies)
					yield return y;
			}
		}

		#region private fields

		private readonly Guid _manufacturerId;
		private readonly Guid[] _linkedHangerAssemblies;
		private readonly ConnectorPiece[] _connectorPieces;

		#endregion
	}
}
