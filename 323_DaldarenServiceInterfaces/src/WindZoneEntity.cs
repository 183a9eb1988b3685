/*
 * Defines an abstract wind-load zone on top of PressureZoneEntity, with the same localized naming,
 * family type and icon pattern as the snow zone. It adds two settable flags: whether a user wind
 * load is allowed, and whether the zone is an overhang zone. Each concrete subclass must also
 * supply a matching tornado zone.
 */
using System;
using Daldaren.BuildingCode;
using Daldaren.Computations.Shared;
using Daldaren.DisplayProperties;
using Daldaren.Drawing;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Material;
using Daldaren.ServiceInterfaces.TrussModel;
using Daldaren.Truss.Helper.Interfaces;
using Daldaren.TrussModel;
using Daldaren.Utility;

namespace Daldaren.ServiceInterfaces
{
	/// <summary>
	/// Class defines a wind zone placedEntities that
	/// contains the information about the zone.
	/// </summary>
	[Serializable]
	public abstract class WindZoneEntity : PressureZoneEntity
	{
		#region fields
		/// <summary>
		/// Has no initializer, so it is false until IsUserWindLoadAllowed is set.
		/// </summary>
		private bool _isUserWindLoadAllowed;
		private bool _isOverHangZone = false;
		#endregion //fields

		#region methods
		/// <summary>
		/// Each concrete subclass returns the tornado zone that corresponds to this wind zone,
		/// typed only as a PressureZoneEntity.
		/// </summary>
		public abstract PressureZoneEntity GetCorrespondingTornadoZoneEntity();
		#endregion //methods

		#region constructors
		protected WindZoneEntity(Polygon3DImmutable polygon, IPressureCase[] pressureCases, EntityCollection supporters)
			: base(polygon, pressureCases, supporters)
		{
		}
		#endregion //constructors

		#region serialization
		/// <summary>
		/// Only forwards to the base and reads neither flag from the serialization info.
		/// </summary>
		protected WindZoneEntity(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
		#endregion serialization

		#region properties

		/// <summary>
		/// Shares its localized string with EntityTypeName.
		/// </summary>
		public override string EntityName
		{
			get { return Strings.Text(Strings.ID.MRWallApplyWindArea); }
		}

		public override string EntityTypeName
		{
			get { return Strings.Text(Strings.ID.MRWallApplyWindArea); }
		}

		protected override FamilyType FamilyType
		{
			// Marks entities of every subclass as the WindZone family.
			get { return FamilyType.WindZone; }
		}

		protected override string FamilyTypeImageLocalName
		{
			get { return "analysisanddesign.enterWindZoneMode.ico"; }
		}

		/// <summary>
		/// Stores any value as given, with no checks.
		/// </summary>
		public bool IsUserWindLoadAllowed
		{
		  get { return _isUserWindLoadAllowed; }
			set { _isUserWindLoadAllowed = value; }
		}

		public bool IsOverHangZone
		{
			get { return _isOverHangZone; }
			set { _isOverHangZone = value; }
		}

		#endregion // properties

	}
}
