using System;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.EntityType.BusinessEntities;

namespace LormeNix.Pieces
{
	/// <summary>
	/// ScabFastening class
	/// </summary>
	[Serializable]
	public class ScabFastening : MemberFastening, IScabFastening
	{
		#region Data

		#region Private Data

		/// <summary>
		/// Private Data
		/// </summary>
		private Member member2 = null;

		#endregion //Private Data

		#endregion //Data

		#region Initialization

		/// <summary>
		/// Constructor
		/// </summary>
		public ScabFastening()
		{
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="mp"></param>
		/// <param name="mp2"></param>
		public ScabFastening(Member mp, Member mp2)
			: this(mp, mp2, null, 0, 0f, 0f, 0f, 0f, 0f, false, false)
		{
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="mp"></param>
		/// <param name="mp2"></param>
		/// <param name="fastener"></param>
		/// <param name="rows"></param>
		/// <param name="spacing"></param>
		/// <param name="startX"></param>
		/// <param name="startY"></param>
		/// <param name="endX"></param>
		/// <param name="endY"></param>
		/// <param name="clinched"></param>
		/// <param name="nailedFromBothSides"></param>
		public ScabFastening(Member mp, Member mp2, IFastener fastener, int rows, float spacing,
			float startX, float startY, float endX, float endY, bool clinched, bool nailedFromBothSides)
			: base(mp, fastener, rows, spacing, startX, startY, endX, endY, clinched, nailedFromBothSides, 0f, 0f)
		{
			// The base constructor receives only the first member; the second scab is kept here
			// and may stay null.
			this.Member2 = mp2;
		}
		/// <summary>
		/// Initialize
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			// Runs after base.Initialize so the second scab is reset along with the base state.
			this.Member2 = null;
		}

		#endregion //Initialization

		#region Public properties

		/// <summary>
		/// NoOfScabs property
		/// </summary>
		public int NoOfScabs
		{
			get
			{
				// The count comes only from Member2: one scab when it is null, two otherwise,
				// whether or not Member is set.
				if (this.Member2 != null)
					return 2;
				else
					return 1;
			}
		}
		/// <summary>
		/// Member2 property
		/// </summary>
		public Member Member2
		{
			get { return member2; }
			set { member2 = value; }
		}

		#endregion //Public properties

		#region Public Methods
		/// <summary>
		/// Scab
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public Member Scab(int i)
		{
			// Any index other than 0 returns Member2, so 5 or -1 give the same result as 1.
			if (i == 0)
				return this.Member;
			else
				return this.Member2;
		}

		#region IScabFastening Members

		/// <summary>
		/// Returns the scabs assoiciated with this fastening.
		/// </summary>
		/// <returns></returns>
		public IMember[] GetScabs()
		{
			// Always holds two slots; the second is null when there is only one scab, so callers
			// must skip nulls.
			return new IMember[] { this.Member, this.Member2 };
		}

		#endregion

		#region Copy

		/// <summary>
		/// Copies from specified instance.
		/// </summary>
		/// <param name="from">If null, nothing is done.</param>
		public override void Copy(MemberFastening from)
		{
			if ((from == null) || (this == from))
				return;

			// The base copy runs first, then Member2 is copied only when the source is also a
			// ScabFastening.
			base.Copy(from);

			ScabFastening sf = from as ScabFastening;
			if (sf != null)
			{
				// Member2 is copied by reference, so both fastenings point to the same Member
				// instance.
				this.Member2 = sf.Member2;
			}
		}

		#endregion	// Copy

		#endregion //Public Methods

	}
}
