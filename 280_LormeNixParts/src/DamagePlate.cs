/*
 * Records damage to a connector plate on a member: the face it affects and the kind of damage.
 * Besides one overall type it keeps optional per-face types, where the zero enum value means
 * unset. Setting the location fills any unset face on the damaged side with the overall type. The
 * face getters fall back to the overall type, or report PLATE_NOT_DAMAGED for a face the location
 * excludes. IPlateDamage reads the same values cast into its own enums.
 */
using System;

using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.FabricatedItems.Interfaces;

namespace LormeNix.Parts
{
	[Serializable]
	public class DamagePlate : Damage, IPlateDamage
	{
		#region Field Declarations
		private PLATEDAMAGE_TYPE backDamageType;
		private PLATEDAMAGE_TYPE frontDamageType;
		private DAMAGE_LOCATION plateDamageLocation = DAMAGE_LOCATION.DAMAGE_FRONT;
		private PLATEDAMAGE_TYPE plateDamageType = PLATEDAMAGE_TYPE.PLATE_MISSING;
		#endregion

		#region Constructor
		public DamagePlate()
		: base( true, false, null, null, null, null )
		{
			this.PlateDamageLocation = Damage.DAMAGE_LOCATION.DAMAGE_FRONT;
			this.PlateDamageType = Damage.PLATEDAMAGE_TYPE.PLATE_MISSING;
		}

		/// <summary>
		/// Repair defaults on, with no custom repair or materials. Location is set before type, so
		/// any face the location setter fills takes the type held at that moment (PLATE_MISSING
		/// from the field initializer), not eType.
		/// </summary>
		public DamagePlate( DAMAGE_LOCATION eLocation, PLATEDAMAGE_TYPE eType )
		: base( true, false, null, null, null, null )
		{
			this.PlateDamageLocation = eLocation;
			this.PlateDamageType = eType;
		}

		public DamagePlate( DAMAGE_LOCATION eLocation
											, PLATEDAMAGE_TYPE eType
											, bool bRepair
											, bool bCustomRepair
											, IWoodMaterial scabMaterial
											, IFastener scabFastener
											, IWoodMaterial gussetMaterial
											, IFastener gussetFastener )
											: base( bRepair, bCustomRepair, scabMaterial, scabFastener, gussetMaterial, gussetFastener )
		{
			this.PlateDamageLocation = eLocation;
			this.PlateDamageType = eType;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Resets location and then type, and then sets both face types outright (front
		/// PLATE_MISSING, back PLATE_NOT_DAMAGED), overwriting whatever the location setter filled
		/// in.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			this.damageType = DAMAGE_TYPE.DAMAGE_PLATE;
			this.PlateDamageLocation = DAMAGE_LOCATION.DAMAGE_FRONT;
			this.PlateDamageType = PLATEDAMAGE_TYPE.PLATE_MISSING;
			this.FrontPlateDamageType = PLATEDAMAGE_TYPE.PLATE_MISSING;
			this.BackPlateDamageType = PLATEDAMAGE_TYPE.PLATE_NOT_DAMAGED;
		}
		#endregion

		#region Properties
		public DAMAGE_LOCATION PlateDamageLocation
		{
			get { return plateDamageLocation; }
			set
			{
				plateDamageLocation = value;
				// Any location other than BACK involves the front face, and any location other
				// than FRONT involves the back face; only faces still at zero take the overall
				// type.
				if( ( plateDamageLocation != DAMAGE_LOCATION.DAMAGE_BACK ) && ( frontDamageType == 0 ) )
					frontDamageType = plateDamageType;
				if( ( plateDamageLocation != DAMAGE_LOCATION.DAMAGE_FRONT ) && ( backDamageType == 0 ) )
					backDamageType = plateDamageType;
			}
		}

		public PLATEDAMAGE_TYPE PlateDamageType
		{
			get { return plateDamageType; }
			set { plateDamageType = value; }
		}

		/// <summary>
		/// Example: with location BACK and backDamageType zero, this returns PlateDamageType; with
		/// location FRONT it returns PLATE_NOT_DAMAGED, whatever value was stored.
		/// </summary>
		public PLATEDAMAGE_TYPE BackPlateDamageType
		{
			get
			{
				if( this.plateDamageLocation != DAMAGE_LOCATION.DAMAGE_FRONT )
				{
					if( backDamageType != 0 )
						return backDamageType;

					return this.plateDamageType;
				}
				else
					return PLATEDAMAGE_TYPE.PLATE_NOT_DAMAGED;
			}
			set { backDamageType = value; }
		}

		public PLATEDAMAGE_TYPE FrontPlateDamageType
		{
			get
			{
				if( this.plateDamageLocation != DAMAGE_LOCATION.DAMAGE_BACK )
				{
					if( frontDamageType != 0 )
						return frontDamageType;

					return this.plateDamageType;
				}
				else
					return PLATEDAMAGE_TYPE.PLATE_NOT_DAMAGED;
			}
			set { frontDamageType = value; }
		}

		#region iPlateDamage
		/// <summary>
		/// Cast by numeric value, so DAMAGE_LOCATION and DamageFace must keep matching member
		/// values.
		/// </summary>
		DamageFace IPlateDamage.PlateDamageFace
		{
			get { return (DamageFace)plateDamageLocation; }
		}

		/// <summary>
		/// Goes through the face getter, so its fallbacks apply before the cast.
		/// </summary>
		PlateDamageType IPlateDamage.FrontFaceDamageType
		{
			get { return (PlateDamageType)this.FrontPlateDamageType; }
		}

		PlateDamageType IPlateDamage.BackFaceDamageType
		{
			get { return (PlateDamageType)this.BackPlateDamageType; }
		}
		#endregion
		#endregion

		#region Methods
		public override void Copy( Damage from )
		{
			if( ( from == null ) || ( this == from ) ) return;
			base.Copy( from );

			DamagePlate damagePlate = from as DamagePlate;
			if( damagePlate != null )
			{
				// Type and per-face types are assigned before location, so per-face types still
				// unset here inherit the copied type.
				this.PlateDamageType = damagePlate.PlateDamageType;
				this.frontDamageType = damagePlate.frontDamageType;
				this.backDamageType = damagePlate.backDamageType;
				this.PlateDamageLocation = damagePlate.PlateDamageLocation;
			}
		}
		#endregion

	}
}
