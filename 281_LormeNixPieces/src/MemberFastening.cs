using System;
using LormeNix.Geometry;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Pieces
{
    /// <summary>
    /// A class to hold the information about a nail connecting members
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
	public class MemberFastening : Piece, IPiece, ICloneable, IMemberFastening
	{
		#region Class Member Variables

        /// <summary>
        /// The fastener object is not serialized, only its ID, so after deserialization Fastener is
        /// null until it is reassigned.
        /// </summary>
        [NonSerialized]
        private IFastener fastener;
		private Guid fastenerID = Guid.Empty;

        private Member member;

        /// <summary>
        /// Number of rows of fasteners.
        /// </summary>
        private int rows;
		/// <summary>
		/// Spacing between the rows of nails. Col
		/// member end or another row.
		/// </summary>
		private float spacing;

        /// <summary>
        /// number of fasteners in this collection
        /// </summary>
        private int quantity;

        /// <summary>
        /// Represents the start of the nail pattern, or the first fastener.
        /// </summary>
        private Point2D start;

        /// <summary>
        /// Represents the end of the nail pattern. Current in the COMPU form, this will always
        /// be the two fasteners that are farthest apart.
        /// </summary>
		private Point2D end;
		private bool clinched;
		private bool nailedFromBothSides;
		
		private int correctRows;
		private float nailDesignForce;
		/// <summary>
		/// Design force for bolt placed at top brace, perpendicular to bottome bore.
		/// </summary>
		private float boltDesignForce;
		
		

        #endregion Class Member Variables

        #region Construction

        /// <summary>
        /// Does not call Initialize, so start and end stay null until they are set.
        /// </summary>
        public MemberFastening() {}
        public MemberFastening(Member mp)
        {
            this.Member = mp;
        }
        public MemberFastening(Member mp, IFastener nail)
		{
			this.Member = mp;
			this.Fastener = nail;
		}
		/// <summary>
		/// Leaves the design forces and correctRows at 0; the member is assigned directly rather
		/// than through the property.
		/// </summary>
		public MemberFastening(Member mp, IFastener fastener, int rows, float spacing, float startX, float startY, float endX, float endY, bool clinched, bool nailedFromBothSides)
		{
            member = mp;
			Fastener = fastener;
			this.spacing = spacing;
			this.rows = rows;
			start = new Point2D(startX, startY);
			end = new Point2D(endX, endY);
			this.clinched = clinched;
			this.nailedFromBothSides = nailedFromBothSides;
		}
        
        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        /// <param name="mp"></param>
        /// <param name="fastener"></param>
        public MemberFastening(Member mp, IFastener fastener, int rows, float spacing, float startX, float startY, float endX, float endY, bool clinched, bool nailedFromBothSides, float nailDesignForce, float boltDesignForce)
        {
            this.Member = mp;
            this.Fastener = fastener;
            this.Spacing = spacing;
            this.Rows = rows;
            this.Start = new Point2D(startX, startY);
            this.End = new Point2D(endX, endY);
            this.Clinched = clinched;
            this.NailedFromBothSides = nailedFromBothSides;
            this.NailDesignForce = nailDesignForce;
            this.BoltDesignForce = boltDesignForce;
        }

        /// <summary>
        /// Initializes the variables and collections to default values.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Assigning through the properties keeps fastenerID cleared together with the
            // fastener.
            Fastener = null;
            this.Member = null;
            Rows = 0;
            Spacing = 0.0f;
            Start = new Point2D(0, 0);
            End = new Point2D(0, 0);
            Clinched = false;
            NailedFromBothSides = false;
            CorrectRows = 0;
            NailDesignForce = 0.0f;
            BoltDesignForce = 0.0f;
        }
        #endregion Construction

        #region Properties
        /// <summary>
		/// Sets and retrieves the IFastener for this MemberFastening instance.
		/// </summary>
		public IFastener Fastener
        {
            get
            {
                return fastener;
            }
            // Keeps fastenerID in step with the assigned fastener, and null sets the ID to empty.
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

        public Member Member { get { return member;} set { member = value;} }
        /// <summary>
        /// The explicit interface member exposes the same member read-only through
        /// IMemberFastening.
        /// </summary>
        FabricatedItems.IMember IMemberFastening.Member { get { return member; } }

        /// <summary>
        /// Gets and sets the number of rows for these fasteners
        /// </summary>
        public int Rows { get { return rows; } set { rows = value; } }

        /// <summary>
        /// Gets and sets the spacing between rows (or columns) for this group of fasteners
        /// </summary>
		public float Spacing { get { return spacing; } set { spacing = value; } }

        /// <summary>
        /// FastenerQuantity -- or how many fasteners are in this group
        /// </summary>
        public int Quantity { get { return quantity; } set { quantity = value; } }

        /// <summary>
        /// Gets or sets the start of the nail pattern
        /// </summary>
        public Point2D Start { get { return start; } set { start = value; } }

        /// <summary>
        /// Gets or sets the end (farthermost fastener) of the nail pattern
        /// </summary>
		public Point2D End { get { return end; } set { end = value; } }
		/// <summary>
		/// Sets and retrieves the field for clinching.
		/// </summary>
		public bool Clinched { get { return clinched; } set { clinched = value; } }
		/// <summary>
		/// Sets and retrieves whether the nails are placed from both sides.
		/// </summary>
		public bool NailedFromBothSides { get { return nailedFromBothSides; } set { nailedFromBothSides = value; } }
		
		/// <summary>
        /// Label for the piece.  Defaults to nail for convenience
        /// </summary>
        public override string Label
        {
            get
            {
                // Requires a non-null fastener; this throws after deserialization or Initialize
                // until one is assigned.
                return this.fastener.Name;
            }
        }

        /// <summary>
        /// Material used in the piece.  Default for this piece will be the nail used to apply it.
        /// </summary>
        public override IMaterial Material
        {
            get
            {
                return this.fastener;
            }

            // The setter ignores assignments, so Material always follows the fastener.
            set
            {
            }
        }

		/// <summary>
		/// Sets or retrieves the number of correct rows for this fastener.
		/// </summary>
		public int CorrectRows { get { return correctRows; } set { correctRows = value; } }
		/// <summary>
		/// Sets and retrieves the nail design force.
		/// </summary>
		public float NailDesignForce { get { return nailDesignForce; } set { nailDesignForce = value; } }
		public float BoltDesignForce { get { return boltDesignForce; } set { boltDesignForce = value; } }
        #endregion Properties

        #region ICloneable members
        /// <summary>
        /// Directly copies variables and collections.
        /// </summary>
        /// <param name="from">The master.</param>
        public virtual void Copy(MemberFastening from)
        {
            if (from == null || this == from)
            {
                return;
            }
            // Going through the Fastener setter recomputes fastenerID from the fastener, so a null
            // source fastener gives an empty ID even if the source had one.
            this.Fastener = from.Fastener;

            this.Rows = from.Rows;
            this.Spacing = from.Spacing;
            this.CorrectRows = from.CorrectRows;
            this.Quantity = from.Quantity;

            this.Clinched = from.Clinched;
            this.NailedFromBothSides = from.NailedFromBothSides;
            this.NailDesignForce = from.NailDesignForce;
            // The Point2D values are assigned rather than duplicated, and the Member reference is
            // shared with the source.
            this.Start = from.Start;
            this.End = from.End;
            this.BoltDesignForce = from.BoltDesignForce;
            this.Member = from.Member;
        }
        /// <summary>
        /// Shallow copy.
        /// </summary>
        /// <returns>Returns the clones of the MemberFastening class.</returns>
        public virtual object Clone()
        {
            // The shallow copy shares the member, the fastener and the points with the original.
            return (this.MemberwiseClone());
        }
        #endregion ICloneable members

	}

}
