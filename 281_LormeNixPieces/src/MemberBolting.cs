using System;
using LormeNix.Geometry;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Pieces
{
	/// <remarks>
	/// <para>
	/// At its core, MemberFastening has an Fastener object which holds information
	/// having to do with manufacture of the fastener.  Additionally this object also holds
	/// information regarding the instance of the connection being modeled here.  This includes what 
    /// (in the Shared.Objects.Member class which level this member fastening should 
    /// belong to.  In addition to bolts and nails, MemberFastening may also represent web 
    /// reinforcement properties.
	/// </para>
	/// </remarks>
	[Serializable]
	public class MemberBolting : MemberFastening, ICloneable
	{
		private int count;

		public MemberBolting() {}
        /// <summary>
        /// Only the member is set; the fastener stays null.
        /// </summary>
        public MemberBolting(Member mp, int numberOfBolts) : base(mp)
		{
			Count = numberOfBolts;
		}
		/// <summary>
		/// Passes zeros for the pattern points and the design forces, and false for clinching and
		/// both-sided nailing.
		/// </summary>
		public MemberBolting( Member mp, IFastener fastener, int rows, float spacing, int count) :
			base( mp, fastener, rows, spacing, 0, 0, 0, 0, false, false, 0, 0 )
		{
			Count = count;
		}
        /// <summary>
        /// Initializes the variables to default values.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            Count = 0;
        }

        #region Properties
        
        public int Count 
		{ 
			get 
			{ 
				return count; 
			} 
			set 
			{ 
				count = value; 
			} 
		}
        #endregion Properties

        #region ICloneable members

        /// <summary>
        /// Count is copied only when the source is itself a MemberBolting; a plain MemberFastening
        /// source leaves Count unchanged.
        /// </summary>
        public override void Copy(MemberFastening from)
        {
            if (from == null || this == from)
            {
                return;
            }
            base.Copy(from);

            MemberBolting memberBolting = from as MemberBolting; 
            if (memberBolting != null)
            {
                this.Count = memberBolting.Count;
            }
        }
        #endregion
    }
}
