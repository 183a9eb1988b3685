/*
 * Extends the base stress modification factors with seven AllowStress objects, a load-sharing
 * index and a load-sharing table. Initialize has to run before Copy, because Copy writes into the
 * existing AllowStress objects and table through their own Copy methods instead of replacing them.
 * Clone works the other way round: it starts from the base clone and gives the copy its own
 * instances of those objects, so the original and the clone do not share them.
 */
using System;
using System.Linq;
using LormeNix.DisplayProperties;


namespace LormeNix.Defaults
{
    [Serializable]
    public class StressModificationFactors: AlmedexStressModificationFactors
    {
        #region Member variables

        private AllowStress _fPreserveTreat;
        private AllowStress _fIncisedTreat;
        private AllowStress _fFireTreat;
        private AllowStress _fGreenFireTreat;
        private AllowStress _fTopChord;
        private AllowStress _fBotChord;
        private AllowStress _fWebChord;

        /// <summary>
        /// Set to -1 by Initialize, which is no valid position in the table; the table itself
        /// starts empty.
        /// </summary>
        private Int32 _iLoadSharingIndex;
        private ExtendedList<AllowStressCRTableItem> _fLoadSharingTable;

        #endregion

        #region Properties

        public AllowStress fPreserveTreat
        {
            get
            {
                return this._fPreserveTreat;
            }
            set
            {
                this._fPreserveTreat = value;
            }
        }

        public AllowStress fIncisedTreat
        {
            get
            {
                return this._fIncisedTreat;
            }
            set
            {
                this._fIncisedTreat = value;
            }
        }

        public AllowStress fFireTreat
        {
            get
            {
                return this._fFireTreat;
            }
            set
            {
                this._fFireTreat = value;
            }
        }

        public AllowStress fGreenFireTreat
        {
            get
            {
                return this._fGreenFireTreat;
            }
            set
            {
                this._fGreenFireTreat = value;
            }
        }

        public AllowStress fTopChord
        {
            get
            {
                return this._fTopChord;
            }
            set
            {
                this._fTopChord = value;
            }
        }

        public AllowStress fBotChord
        {
            get
            {
                return this._fBotChord;
            }
            set
            {
                this._fBotChord = value;
            }
        }

        public AllowStress fWebChord
        {
            get
            {
                return this._fWebChord;
            }
            set
            {
                this._fWebChord = value;
            }
        }


        public Int32 iLoadSharingIndex
        {
            get { return this._iLoadSharingIndex; }
            set { this._iLoadSharingIndex = value; }
        }

        public ExtendedList<AllowStressCRTableItem> fLoadSharingTable
        {
            get { return this._fLoadSharingTable; }
            set { this._fLoadSharingTable = value; }
        }

        #endregion

        #region Methods
        public override void Initialize()
        {
            base.Initialize();

            // loadSharing and wetService are inherited fields; they get fresh objects after
            // base.Initialize, so whatever the base assigned to them is dropped.
            this.loadSharing = new AllowStress();
            this.wetService = new AllowStress();

            this.fPreserveTreat = new AllowStress();
            this.fIncisedTreat = new AllowStress();
            this.fFireTreat = new AllowStress();
            this.fGreenFireTreat = new AllowStress();

            this.fTopChord = new AllowStress();
            this.fBotChord = new AllowStress();
            this.fWebChord = new AllowStress();

            this.iLoadSharingIndex = -1;
            this.fLoadSharingTable = new ExtendedList<AllowStressCRTableItem>();
        }

        public override void Copy(AlmedexStressModificationFactors from)
        {
            if (from == null || this == from)
            {
                return;
            }

            base.Copy(from);

            // A source that is only an AlmedexStressModificationFactors gets just base.Copy; the
            // members below stay as they were.
            StressModificationFactors objFrom = from as StressModificationFactors;
            if (objFrom != null)
            {
                // Values go into the existing objects, so anyone holding a reference to
                // this.fTopChord or the others sees the new values. These fields must be non-null,
                // which Initialize ensures unless a setter later assigned null.
                this.fPreserveTreat.Copy(objFrom.fPreserveTreat);
                this.fIncisedTreat.Copy(objFrom.fIncisedTreat);
                this.fFireTreat.Copy(objFrom.fFireTreat);
                this.fGreenFireTreat.Copy(objFrom.fGreenFireTreat);
                this.fTopChord.Copy(objFrom.fTopChord);
                this.fBotChord.Copy(objFrom.fBotChord);
                this.fWebChord.Copy(objFrom.fWebChord);
                this.iLoadSharingIndex = objFrom.iLoadSharingIndex;
                this.fLoadSharingTable.Copy(objFrom.fLoadSharingTable);
            }
        }

        public override object Clone()
        {
            // The cast needs base.Clone to return an object of this runtime type; otherwise it
            // throws InvalidCastException.
            StressModificationFactors clone = (StressModificationFactors)base.Clone();

            // Replaces the references copied by the base clone with independent copies, so later
            // changes through Copy on either object do not reach the other.
            clone.fPreserveTreat = (AllowStress)this.fPreserveTreat.Clone();
            clone.fIncisedTreat = (AllowStress)this.fIncisedTreat.Clone();
            clone.fFireTreat = (AllowStress)this.fFireTreat.Clone();
            clone.fGreenFireTreat = (AllowStress)this.fGreenFireTreat.Clone();
            clone.fTopChord = (AllowStress)this.fTopChord.Clone();
            clone.fBotChord = (AllowStress)this.fBotChord.Clone();
            clone.fWebChord = (AllowStress)this.fWebChord.Clone();

            // The table is cloned the same way; iLoadSharingIndex is a value type and needs no
            // extra step.
            clone.fLoadSharingTable = (ExtendedList<AllowStressCRTableItem>)this.fLoadSharingTable.Clone();

            return clone;
        }
        #endregion
    }
}
