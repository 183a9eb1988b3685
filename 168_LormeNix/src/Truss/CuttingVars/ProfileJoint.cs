using LormeNix.Geometry;
using LormeNix.Pieces;

namespace LormeNix.Truss.CuttingVars
{
    /// <summary>
    /// Joint holder class
    /// </summary>
    public class ProfileJoint
    {
        /// <summary>
        /// Point2D is copied on each read of Pt or fpt, so changing the returned value does not
        /// move the joint.
        /// </summary>
        private Point2D _fpt;
        private MLine _lnpRef;
        /// <summary>
        /// Always two entries, one per member line meeting at the joint.
        /// </summary>
        private MLine[] _lnpMbr = new MLine[2];
        private int _iType;
        private int _nWebs;
        private const int MAX_WEBS = 6;
        /// <summary>
        /// Fixed room for MAX_WEBS web numbers; NWebs says how many are in use and nothing here
        /// stops it going past six.
        /// </summary>
        private int[] _iWebs = new int[MAX_WEBS];
        private int _iVertWeb;
        private int _iAllFromDir;

        /// <summary>
        /// Constructor
        /// </summary>
        public ProfileJoint(float x, float y, int itype,
                                MLine refln, MLine mp1, MLine mp2,
                                int nwebs, int allFromDir, int vertWeb)
        {
            _fpt.x = x;
            _fpt.y = y;
            _lnpRef = refln;
            _lnpMbr[0] = mp1;
            _lnpMbr[1] = mp2;
            IType = itype;
            // Starts with no webs; the nwebs argument is not stored, callers fill IWebs and NWebs
            // afterwards.
            _nWebs = 0;
            for (int i = 0; i < MAX_WEBS; i++)
                _iWebs[i] = 0;
            IVertWeb = vertWeb;
            IAllFromDir = allFromDir;
        }

        /// <summary>
        /// Gets or sets reference line
        /// </summary>
        public MLine lnpRef
        {
            get { return _lnpRef; }
            set { _lnpRef = value; }
        }

        /// <summary>
        /// Gets the member lines
        /// </summary>
        public MLine[] lnpMbr
        {
            get { return _lnpMbr; }
        }

        /// <summary>
        /// Gets the joint point
        /// </summary>
        public Point2D Pt
        {
            get { return _fpt; }
        }

        /// <summary>
        /// Same point as Pt.
        /// </summary>
        public Point2D fpt
        {
            get { return _fpt; }
        }

        public int IType
        {
            get { return _iType; }
            set { _iType = value; }
        }

        /// <summary>
        /// Gets or sets number of webs
        /// </summary>
        public int NWebs
        {
            get { return _nWebs; }
            set { _nWebs = value; }
        }

        /// <summary>
        /// Gets web numbers
        /// </summary>
        public int[] IWebs
        {
            get { return _iWebs; }
        }
        /// <summary>
        /// Gets or sets vertical web index
        /// </summary>
        public int IVertWeb
        {
            get { return _iVertWeb; }
            set { _iVertWeb = value; }
        }

        /// <summary>
        /// Gets or sets computation direction
        /// </summary>
        public int IAllFromDir
        {
            get { return _iAllFromDir; }
            set { _iAllFromDir = value; }
        }
    }
}
