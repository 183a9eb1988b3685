using System;
using LormeNix.Geometry;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Pieces
{
    /// <summary>
    /// Represents a connector that joins a web brace and the web identifying the brace for fabrication purposes.
    /// </summary>
	/// <remarks>
	/// <para>
    /// At its core, MemberFastening has an IFastener object which holds information
    /// having to do with manufacture of the fastener.  Additionally this object also holds
    /// information regarding the instance of the connection being modeled here.  This includes what 
    /// (in the Shared.Objects.Member class which level this member fastening should belong to.  In addition
    /// to bolts and nails, MemberFastening may also represent web reinforcement properties.
	/// </para>
	/// </remarks>
    [Serializable]
    public class BraceFastening : Piece, IPiece, ICloneable
    {
		#region Class Member Variables

        /// <summary>
        /// The fastener object is not serialized, only its ID, so after deserialization Fastener is
        /// null until it is set again; FastenerID survives.
        /// </summary>
        [NonSerialized]
        private IFastener fastener;
		private Guid fastenerID = Guid.Empty;

		/// <summary>
		/// The count.
		/// </summary>
		private int count;

		#endregion


        #region Construction

        public BraceFastening()
        {
            Initialize();
        }
        /// <summary>
        /// Skips Initialize and the base initialization. The fastener is set through the Fastener
        /// property, so the fastener ID follows the fastener passed in.
        /// </summary>
        public BraceFastening(IFastener fastener, int count)
        {
            this.Fastener = fastener;
            this.count = count;
        }
        /// <summary>
        /// Initializes the variables to default values.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            Fastener = null;
            Count = 0;
        }

        #endregion Construction

        #region Properties

        public IFastener Fastener
        {
            get
            {
                return fastener;
            }
            // Setting the fastener also keeps fastenerID in step with it, and null sets the ID to
            // empty.
            set
            {
                if (value != null)
                {
                    fastener = value;
                    fastenerID = fastener.Id;
                }
                else
                {
                    fastener = null;
                    fastenerID = Guid.Empty;            
                }
            }
        }
		public Guid FastenerID
		{
			get { return fastenerID; }
		}
		
		public int Count { get { return count; } set { count = value; } }

        public override string Label
        {
            get
            {
                // Reads the fastener directly, so this requires a non-null fastener.
                return this.fastener.Name;
            }
        }

        public override IMaterial Material
        {
            get
            {
                return this.fastener;
            }

            // The setter ignores assignments; Material always reflects the current fastener.
            set
            {
            }
        }
        #endregion Properties

        #region ICloneable members

        public virtual void Copy(BraceFastening from)
        {
            if (from == null || this == from)
            {
                return;
            }
            
            // Assigns the backing fields directly, bypassing the setter, so the ID is copied as it
            // stands rather than read from the fastener.
            this.fastener = from.fastener;
            this.fastenerID = from.fastenerID;
            this.count = from.count;
			
        }

        /// <summary>
        /// Shallow copy.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            return( this.MemberwiseClone() );
        }

        #endregion ICloneable members
    }

}
