using LormeNix.Pieces;

namespace LormeNix.Truss.CuttingVars
{
    /// <summary>
    /// A web between two joints, given by From and To indices.
    /// </summary>
    public class ProfileWeb
    {
        private int _iFrom;
        private int _iTo;
        private bool _bVertical;
        private Member _mp;
        /// <summary>
        /// Solved marks whether this web has already been worked out.
        /// </summary>
        private bool _bSolved;

        /// <summary>
        /// Constructor
        /// </summary>
        public ProfileWeb(int ifr, int ito, bool vert, bool solved, Member mp)
        {
            _iFrom = ifr;
            _iTo = ito;
            _bVertical = vert;
            _mp = mp;
            _bSolved = solved;
        }
        /// <summary>
        /// Gets a member pointer
        /// </summary>
        public Member mp
        {
            get { return _mp; }
            set { _mp = value; }
        }

        /// <summary>
        /// Gets the jont from
        /// </summary>
        public int From
        {
            get { return _iFrom; }
            set { _iFrom = value; }
        }

        /// <summary>
        /// Gets the joint to
        /// </summary>
        public int To
        {
            get { return _iTo; }
            set { _iTo = value; }
        }

        /// <summary>
        /// Gets and sets solved state
        /// </summary>
        public bool Solved
        {
            get { return _bSolved; }
            set { _bSolved = value; }
        }

        /// <summary>
        /// Gets or sets vertical state.  Used to determine from and to for joint
        /// </summary>
        public bool BVertical
        {
            get { return _bVertical; }
            set { _bVertical = value; }
        }

        /// <summary>
        /// Gets or sets vertical state.  Used to determine from and to for joint
        /// </summary>
        public bool Vertical
        {
            get { return _bVertical; }
            set { _bVertical = value; }
        }
    }
}
