namespace LormeNix.Serialization.Truss
{

    /// <summary>
    /// Defines a truss joint with connection properties for LormeNix computations
    /// </summary>
    public sealed class ConnectionJoint
    {
        #region Constructor
        /// <summary>
        /// Defult Connection joint class constructor
        /// </summary>
        public ConnectionJoint()
        {
        }

        /// <summary>
        /// Sets every property from its argument as given, with no checks, so null values and an ID
        /// that breaks the consecutive-from-one rule are stored unchanged and must be checked by
        /// the caller.
        /// </summary>
        public ConnectionJoint(System.Nullable<bool> hasFieldCutAtJnt, System.Nullable<int> id, System.Nullable<SquareCut> sqCutStatus, System.Nullable<bool> scabEnd, System.Nullable<bool> nonTriangEV, System.Nullable<bool> sAWedgeAtJnt, Point2D fpt, Point2D fptAnalog, Rect2D rect, Rect2D rectSL, System.Collections.Generic.List<Bearing> bearings, System.Collections.Generic.List<Connection> connections, ConnectionJoint jnt2EVpartner, ConnectionJoint nextConnectionJoint, Joint2 joint2)
        {
            this.HasFieldCutAtJnt = hasFieldCutAtJnt;
            this.ID = id;
            this.sqCutStatus = sqCutStatus;
            this.scabEnd = scabEnd;
            this.nonTriangEV = nonTriangEV;
            this.SAWedgeAtJnt = sAWedgeAtJnt;
            this.fpt = fpt;
            this.fptAnalog = fptAnalog;
            this.rect = rect;
            this.rectSL = rectSL;
            // The two lists are stored by reference, not copied, so later changes to the caller's
            // lists show up in this joint, and the reverse.
            this.bearings = bearings;
            // Connections must already be in counterclockwise order starting with the top chord,
            // because this constructor does not sort them.
            this.connections = connections;
            // jnt2EVpartner and nextConnectionJoint are plain references to other joints, so two
            // joints may point at each other, and any code that walks or serializes them must
            // handle cycles.
            this.jnt2EVpartner = jnt2EVpartner;
            this.nextConnectionJoint = nextConnectionJoint;
            // joint2 is kept only for the caller, and nothing in this class reads it.
            this.joint2 = joint2;
        }

        #endregion Constructor


        #region Properties
        /// <summary>
        /// Field cut at joint
        /// </summary>
        public System.Nullable<bool> HasFieldCutAtJnt { get; set; }

        /// <summary>
        /// Unique integer ID for the connection joint. Must be consecutive and start at one.
        /// </summary>
        public System.Nullable<int> ID { get; set; }

        /// <summary>
        /// Square cut status 
        /// </summary>
        public System.Nullable<SquareCut> sqCutStatus { get; set; }

        /// <summary>
        /// Indicates if scab is needed due evenetip logic or for joint cleanup 
        /// when field cutting (if alpha computed simple field cut max = 25urh stock length)
        /// </summary>
        public System.Nullable<bool> scabEnd { get; set; }

        /// <summary>
        /// Indicates that this joint was created by fixEvenTips() function and was previously
        /// an enforced even tip that is no longer possible to do without field cuts or scabs
        /// </summary>
        public System.Nullable<bool> nonTriangEV { get; set; }

        /// <summary>
        /// Indicates SAWedge is needed to accommodate alpha at joint
        /// </summary>
        public System.Nullable<bool> SAWedgeAtJnt { get; set; }

        /// <summary>
        /// Face top/bottom intersection point.  This field is for output only.
        /// </summary>
        public Point2D fpt { get; set; }

        /// <summary>
        /// LSR analog of fpt
        /// </summary>
        public Point2D fptAnalog { get; set; }

        /// <summary>
        /// Rectangle point array giving the joint's geometry.  See JointRectErrState.
        /// This field is for output only.
        /// </summary>
        public Rect2D rect { get; set; }

        /// <summary>
        /// Rectangle point array giving the joint's geometry.  See JointRectErrState.
        /// This field is for output only.
        /// </summary>
        public Rect2D rectSL { get; set; }

        /// <summary>
        /// Consumer created/managed list to do more complex and detailed bearing member intersections.  
        /// This list has an arbitrary order - see Bearing object definition.
        /// </summary>
        public System.Collections.Generic.List<Bearing> bearings { get; set; }

        /// <summary>
        /// PanelConnection created/managed list to keep track of the members directly connected to the joint.
        /// These are in counterclockwise order starting with the top chord.
        /// </summary>
        public System.Collections.Generic.List<Connection> connections { get; set; }

        /// <summary>
        /// Two evenTipPartners follow each 2ndary chord mbr.  This ptr gives the EVpartner at the other end.
        /// This field is for output only.
        /// </summary>
        public ConnectionJoint jnt2EVpartner { get; set; }

        /// <summary>
        /// Not null for squarecut joints
        /// </summary>
        public ConnectionJoint nextConnectionJoint { get; set; }


        /// <summary>
        /// User added property for future use to store values from context
        /// </summary>
        public Joint2 joint2 { get; set; }
        #endregion

    }
}
