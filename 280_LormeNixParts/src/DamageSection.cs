/*
 * Records a damaged stretch of a member as a DamageBreak with an end point, plus a flag saying
 * whether the whole piece is damaged. The begin point goes to DamageBreak along with a zero second
 * value. This class adds only DamageEndPoint and EntirePiece, which Initialize resets along with
 * the DAMAGE_SECTION type tag and which Copy carries over.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Geometry;
using LormeNix.FabricatedItems.Interfaces;

namespace LormeNix.Parts
{
	#region Class DamageSection
	[Serializable]
	public class DamageSection : DamageBreak, ISectionDamage
	{
		#region Field Declarations
		private bool entirePiece;
		private Point2D damageEndPoint = new Point2D( 0.0f, 0.0f );
		#endregion

		#region Constructor
		/// <summary>
		/// Leaves the begin point and repair settings to DamageBreak's parameterless constructor
		/// and clears only the fields added here.
		/// </summary>
		public DamageSection()
		{
			this.DamageEndPoint = new Point2D( 0.0f, 0.0f );
			this.EntirePiece = false;
		}

		public DamageSection( Point2D fptBegin
												, Point2D fptEnd
												, bool bEntire
												, bool bRepair
												, bool bCustomRepair
												, IWoodMaterial scabMaterial
												, IFastener scabFastener
												, IWoodMaterial gussetMaterial
												, IFastener gussetFastener )
												: base( fptBegin, 0.0f, bRepair, bCustomRepair, scabMaterial, scabFastener, gussetMaterial, gussetFastener )
		{
			this.DamageEndPoint = new Point2D( fptEnd.X, fptEnd.Y );
			this.EntirePiece = bEntire;
		}

		/// <summary>
		/// Short form: custom repair is off and there are no scab or gusset materials or fasteners.
		/// </summary>
		public DamageSection( Point2D fptBegin
												, Point2D fptEnd
												, bool bEntire
												, bool bRepair )
												: base( fptBegin, 0.0f, bRepair, false, null, null, null, null )
		{
			this.DamageEndPoint = new Point2D( fptEnd.X, fptEnd.Y );
			this.EntirePiece = bEntire;
		}
		#endregion

		#region Methods
		public override void Initialize()
		{
			base.Initialize();

			this.damageType = DAMAGE_TYPE.DAMAGE_SECTION;
			this.DamageEndPoint = new Point2D();
			this.EntirePiece = false;
		}
		#endregion

		#region Properties
		public Point2D DamageEndPoint
		{
			get { return damageEndPoint; }
			set { damageEndPoint = value; }
		}

		#region IDamageSection
		bool ISectionDamage.IsEntirePiece
		{
			get { return EntirePiece; }
		}
		#endregion

		public bool EntirePiece
		{
			get { return entirePiece; }
			set { entirePiece = value; }
		}

		#endregion

		#region Methods
		/// <summary>
		/// The base Copy chain runs first. Section fields are copied only from another
		/// DamageSection, and a null source or the object itself returns early.
		/// </summary>
		public override void Copy( Damage from )
		{
			if( ( from == null ) || ( this == from ) ) return;
			base.Copy( from );

			DamageSection damageSection = from as DamageSection;
			if( damageSection != null )
			{
				this.DamageEndPoint = damageSection.DamageEndPoint;
				this.EntirePiece = damageSection.EntirePiece;
			}
		}
		#endregion
	}
	#endregion
}
