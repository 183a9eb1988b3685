/*
 * Holds the state of one splice carried over from an earlier design: a Member reference, removed,
 * checked and failed flags, an end index, three end-cut lines and two points, plus failure
 * details. The constructor fills everything except the failure details, which callers set
 * afterwards through their properties. Every property is a plain get and set with no validation,
 * so values such as IEnd are kept exactly as passed.
 */
using LormeNix.Pieces;
using LormeNix.Geometry;

namespace LormeNix.Objects.Truss.Truss
{
    public class PreviousSplice
    {
        private Member _mpMbr;
        private bool _removed;
        private bool _checked;
        private bool _failed;
        private int _iEnd;
        private MLine[] _endCuts;
        private Point2D _fpSplEdge;
        private Point2D _fpSplCntr;

		private string _failureMessage;
		private bool _isFailureOverridable;
		private SpliceFailureType _failureType;

        /// <summary>
        /// FailureMessage, IsFailureOverridable and FailureType are not set here, so they start as
        /// null, false and the enum's zero value.
        /// </summary>
        public PreviousSplice(Member mpMbr, bool removed, bool chcked, bool failed, int iEnd, MLine endCut1, MLine endCut2, MLine endCut3, Point2D fpSplEdge, Point2D fpSplCntr)
        {
            this.MpMbr = mpMbr;
            this.Removed = removed;
            this.Checked = chcked;
            this.Failed = failed;
            this.IEnd = iEnd;
            // The three end cuts are packed into a new three-element array in argument order; null
            // arguments stay as null entries, and the EndCuts setter may later replace it with an
            // array of any length.
            this.EndCuts = new MLine[] { endCut1, endCut2, endCut3 };
            this.FpSplEdge = fpSplEdge;
            this.FpSplCntr = fpSplCntr;
        }

        public bool Removed
        {
            get { return this._removed; }
            set { this._removed = value; }
        }

        public bool Failed
        {
            get { return this._failed; }
            set { this._failed = value; }
        }

        public int IEnd
        {
            get { return this._iEnd; }
            set { this._iEnd = value; }
        }

        public Member MpMbr
        {
            get { return this._mpMbr; }
            set { this._mpMbr = value; }
        }

        public bool Checked
        {
            get { return this._checked; }
            set { this._checked = value; }
        }

        public Point2D FpSplEdge
        {
            get { return this._fpSplEdge; }
            set { this._fpSplEdge = value; }
        }

        public Point2D FpSplCntr
        {
            get { return this._fpSplCntr; }
            set { this._fpSplCntr = value; }
        }

        /// <summary>
        /// The getter hands out the stored array itself, so a caller that changes its entries
        /// changes this splice's end cuts.
        /// </summary>
        public MLine[] EndCuts
        {
            get { return this._endCuts; }
            set { this._endCuts = value; }
        }

		/// <summary>
		/// Gets and sets the failure message if a failure occurred
		/// </summary>
		public string FailureMessage
		{
			get { return _failureMessage; }
			set { _failureMessage = value; }
		}

		/// <summary>
		/// Gets and sets the is failure overridable
		/// </summary>
		public bool IsFailureOverridable
		{
			get { return _isFailureOverridable; }
			set { _isFailureOverridable = value; }
		}

		/// <summary>
		/// Gets or sets the failure type.
		/// </summary>
		public SpliceFailureType FailureType
		{
			get { return _failureType; }
			set { _failureType = value; }
		}


    }
}
