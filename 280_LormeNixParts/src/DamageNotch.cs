/*
 * Records a notch cut into a member as a Damage: the face it is on, its center, width, depth and
 * thickness, and the distance to the notch center. The two constructors that take a point build a
 * notch 1.5 wide, 1.5 deep and 0.75 thick on the top face at that point and offset, while the
 * parameterless one zeroes every size. Initialize resets the geometry to zero, puts the face at
 * DAMAGE_FRONT and tags the type DAMAGE_NOTCH. Readers see the notch through INotchDamage, as a
 * face and an offset, and through IMemberDamage, where the width serves as the damage length.
 */
using System;

using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Geometry;
using LormeNix.FabricatedItems.Interfaces;

namespace LormeNix.Parts
{
	#region Class DamageNotch
	[Serializable]
	public class DamageNotch : Damage, INotchDamage
	{
		#region Field Declarations
		private DAMAGE_LOCATION damageNotchLocation;
		private Point2D notchCenter;
		private float notchWidth;
		private float notchDepth;
		private float notchThickness = 0;
		private float distanceToCenterOfNotch;
		#endregion

		#region Constructor
		/// <summary>
		/// Repair on, no custom repair, no scab or gusset material or fastener, and a zero-size
		/// notch at the origin on the top face.
		/// </summary>
		public DamageNotch()
			: base( true
						, false
						, null
						, null
						, null
						, null )
		{
			this.DamageNotchLocation = DAMAGE_LOCATION.DAMAGE_TOP;
			this.NotchCenter = new Point2D( 0.0f, 0.0f );
			this.NotchDepth = 0.0f;
			this.NotchWidth = 0.0f;
			this.NotchThickness = 0.0f;
			this.DistanceToCenterOfNotch = 0.0f;
		}

		/// <summary>
		/// Only the point and offset come from the caller. The size is fixed at 1.5 wide, 1.5 deep
		/// and 0.75 thick on the top face, and callers change it afterwards through the setters.
		/// </summary>
		public DamageNotch( Point2D pntLoc
											, float foffset
											, bool bRepair
											, bool bCustomRepair
											, IWoodMaterial scabMaterial
											, IFastener scabFastener
											, IWoodMaterial gussetMaterial
											, IFastener gussetFastener )
											: base( bRepair, bCustomRepair, scabMaterial, scabFastener, gussetMaterial, gussetFastener )
		{
			this.DamageNotchLocation = DAMAGE_LOCATION.DAMAGE_TOP;
			this.NotchCenter = new Point2D( pntLoc.X, pntLoc.Y );
			this.NotchDepth = 1.5f;
			this.NotchWidth = 1.5f;
			this.NotchThickness = 0.75f;
			this.DistanceToCenterOfNotch = foffset;
		}

		/// <summary>
		/// Same fixed notch size as above, with custom repair off and no repair materials or
		/// fasteners.
		/// </summary>
		public DamageNotch( Point2D pntLoc
											, float foffset
											, bool bRepair )
											: base( bRepair, false, null, null, null, null )
		{
			this.DamageNotchLocation = DAMAGE_LOCATION.DAMAGE_TOP;
			this.NotchCenter = new Point2D( pntLoc.X, pntLoc.Y );
			this.NotchDepth = 1.5f;
			this.NotchWidth = 1.5f;
			this.NotchThickness = 0.75f;
			this.DistanceToCenterOfNotch = foffset;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Unlike the constructors, which use the top face, the reset puts the notch on
		/// DAMAGE_FRONT.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			this.damageType = DAMAGE_TYPE.DAMAGE_NOTCH;
			this.DamageNotchLocation = DAMAGE_LOCATION.DAMAGE_FRONT;
			this.NotchCenter = new Point2D();
			this.NotchWidth = 0.0f;
			this.NotchDepth = 0.0f;
			this.notchThickness = 0;
			this.DistanceToCenterOfNotch = 0.0f;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Exposes the location enum as a DamageFace, which numbers the faces alike.
		/// </summary>
		DamageFace INotchDamage.NotchFace
		{
			get { return (DamageFace)DamageNotchLocation; }
		}

		public Point2D NotchCenter
		{
			get { return notchCenter; }
			set { notchCenter = value; }
		}

		public float NotchWidth
		{
			get { return notchWidth; }
			set { notchWidth = value; }
		}

		public float NotchDepth
		{
			get { return notchDepth; }
			set { notchDepth = value; }
		}

		public float NotchThickness
		{
			get { return notchThickness; }
			set { notchThickness = value; }
		}

		/// <summary>
		/// Read-only through the interface; DistanceToCenterOfNotch is the settable form.
		/// </summary>
		float INotchDamage.NotchOffset
		{
			get { return DistanceToCenterOfNotch; }
		}

		#region IDamageMember
		Point2D IMemberDamage.DamagePoint
		{
			get { return NotchCenter; }
		}

		float IMemberDamage.DamageLength
		{
			get { return NotchWidth; }
		}
		#endregion


		public DAMAGE_LOCATION DamageNotchLocation
		{
			get { return damageNotchLocation; }
			set { damageNotchLocation = value; }
		}

		public float DistanceToCenterOfNotch
		{
			get { return distanceToCenterOfNotch; }
			set { distanceToCenterOfNotch = value; }
		}
		#endregion

		/// <summary>
		/// Copies base data first, then copies the notch fields only when the source is another
		/// DamageNotch. A null source or the object itself is a no-op.
		/// </summary>
		public override void Copy( Damage from )
		{
			if( ( from == null ) || ( this == from ) ) return;
			base.Copy( from );

			DamageNotch damageNotch = from as DamageNotch;
			if( damageNotch != null )
			{
				this.DamageNotchLocation = damageNotch.DamageNotchLocation;
				this.NotchCenter = damageNotch.NotchCenter;
				this.NotchWidth = damageNotch.NotchWidth;
				this.notchDepth = damageNotch.NotchDepth;
				this.NotchThickness = damageNotch.NotchThickness;
				this.DistanceToCenterOfNotch = damageNotch.DistanceToCenterOfNotch;
			}
		}
	}
	#endregion
}
