/*
 * Describes a fastening on one Member as a sealed settable record. It holds the fastener's ID,
 * rows, spacing and quantity, start and end points, clinched and both-sides flags, a CorrectRows
 * count, and separate nail and bolt design forces. The constructor assigns each argument
 * unchanged.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class MemberFastening
    {
        public System.Guid? ID { get; set; }

        public System.Guid? FastenerID { get; set; }

        /// <summary>
        /// Holds the Member object itself, not its ID, so the fastening shares that member instance
        /// with whatever passed it in.
        /// </summary>
        public Member Member { get; set; }

        public int? Rows { get; set; }

        public float? Spacing { get; set; }

        public int? Quantity { get; set; }

        public Point2D Start { get; set; }

        public Point2D End { get; set; }

        public bool? Clinched { get; set; }

        public bool? NailedFromBothSides { get; set; }

        /// <summary>
        /// Sits beside Rows and is not derived from it here, so the two can differ.
        /// </summary>
        public int? CorrectRows { get; set; }

        public float? NailDesignForce { get; set; }

        /// <summary>
        /// The nail and bolt forces are separate values, and nothing here makes them exclusive, so
        /// both may be set at once.
        /// </summary>
        public float? BoltDesignForce { get; set; }

        public MemberFastening()
        {
        }

        public MemberFastening(System.Guid? id, System.Guid? fastenerID, Member member, int? rows, float? spacing, int? quantity, Point2D start, Point2D end, bool? clinched, bool? nailedFromBothSides, int? correctRows, float? nailDesignForce, float? boltDesignForce)
        {
            ID = id;
            FastenerID = fastenerID;
            Member = member;
            Rows = rows;
            Spacing = spacing;
            Quantity = quantity;
            Start = start;
            End = end;
            Clinched = clinched;
            NailedFromBothSides = nailedFromBothSides;
            CorrectRows = correctRows;
            NailDesignForce = nailDesignForce;
            BoltDesignForce = boltDesignForce;
        }
    }
}
