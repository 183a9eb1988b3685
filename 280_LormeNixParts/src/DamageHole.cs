/*
 * Records a round hole in a member as a Damage: a center point, a diameter and a distance to the
 * center line. IMemberDamage readers see the hole as a point plus a length, and the length is the
 * diameter. The constructors fill these values, Initialize zeroes them and tags the damage type,
 * and Copy carries them over from another hole.
 */
using System;

using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Geometry;
using LormeNix.FabricatedItems.Interfaces;

namespace LormeNix.Parts
{
	#region Class DamageHole
	[Serializable]
	public class DamageHole : Damage, IHoleDamage
	{
		private Point2D holeCenter;
		private float holeDiameter;
		private float distanceToCenterLineHole;


		#region Constructor
		/// <summary>
		/// Defaults: repair on, no custom repair, no scab or gusset material or fastener, and a
		/// zero-size hole at the origin.
		/// </summary>
		public DamageHole()
			: base(true, false, null, null, null, null)
		{
			this.HoleCenter = new Point2D(0.0f, 0.0f);
			this.HoleDiameter = 0.0f;
			this.DistanceToCenterLineHole = 0.0f;
		}

		public DamageHole(Point2D fptCenter
												, float fDiameter
												, float fDistance
												, bool bRepair
												, bool bCustomRepair
												, IWoodMaterial scabMaterial
												, IFastener scabFastener
												, IWoodMaterial gussetMaterial
												, IFastener gussetFastener)
												: base(bRepair, bCustomRepair, scabMaterial, scabFastener, gussetMaterial, gussetFastener)
		{
			// Builds a new Point2D from the caller's X and Y instead of storing the passed point.
			this.HoleCenter = new Point2D(fptCenter.X, fptCenter.Y);
			this.HoleDiameter = fDiameter;
			this.DistanceToCenterLineHole = fDistance;
		}

		/// <summary>
		/// Short form that takes only the repair flag; custom repair is off and the scab and gusset
		/// materials and fasteners are null.
		/// </summary>
		public DamageHole(Point2D fptCenter
												, float fDiameter
												, float fDistance
												, bool bRepair)
												: base(bRepair, false, null, null, null, null)
		{
			this.HoleCenter = new Point2D(fptCenter.X, fptCenter.Y);
			this.HoleDiameter = fDiameter;
			this.DistanceToCenterLineHole = fDistance;
		}
		#endregion

		/// <summary>
		/// Calls the base reset first, then zeroes the hole geometry and marks the damage type as
		/// DAMAGE_HOLE.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			this.HoleCenter = new Point2D();
			this.HoleDiameter = 0.0f;
			this.DistanceToCenterLineHole = 0.0f;
			this.damageType = DAMAGE_TYPE.DAMAGE_HOLE;
		}

		#region Properties
		public Point2D HoleCenter
		{
			get { return holeCenter; }
			set { holeCenter = value; }
		}

		public float HoleDiameter
		{
			get { return holeDiameter; }
			set { holeDiameter = value; }
		}

		/// <summary>
		/// Read-only alias of DistanceToCenterLineHole; change the offset through that property.
		/// </summary>
		public float HoleOffset
		{
			get { return DistanceToCenterLineHole; }
		}

		#region IDamageMember
		Point2D IMemberDamage.DamagePoint
		{
			get { return HoleCenter; }
		}

		/// <summary>
		/// For a hole, the generic damage length is its diameter.
		/// </summary>
		float IMemberDamage.DamageLength
		{
			get { return HoleDiameter; }
		}
		#endregion

		public float DistanceToCenterLineHole
		{
			get { return distanceToCenterLineHole; }
			set { distanceToCenterLineHole = value; }
		}
		#endregion


		#region Methods
		/// <summary>
		/// Base data is copied for any Damage, but the hole fields only when the source is a
		/// DamageHole, so copying another kind of damage leaves them unchanged. A null source or
		/// the object itself returns at once.
		/// </summary>
		public override void Copy( Damage from )
		{
			if( ( from == null ) || ( this == from ) ) return;
			base.Copy( from );

			DamageHole damageHole = from as DamageHole;
			if( damageHole != null )
			{
				this.HoleCenter = damageHole.HoleCenter;
				this.HoleDiameter = damageHole.HoleDiameter;
				this.DistanceToCenterLineHole = damageHole.DistanceToCenterLineHole;
			}
		}
		#endregion
	}
	#endregion
}
