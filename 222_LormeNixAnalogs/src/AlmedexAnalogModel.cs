/*
 * Holds a truss analog as two lists, chords and joints, plus a signature and a signature status.
 * Panels are not stored here; they are reached through each chord's panels list. Derived classes
 * decide how joints are added, while chords are appended directly. Lookups scan the lists in order
 * and return the first match, or null (or -1 for an index) when nothing matches. Clone and Copy
 * treat the signature objects differently from the lists: signatures are cloned or copied into
 * existing objects, while the lists are refilled with the same chord and joint objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Defaults;

namespace LormeNix.Analogs
{
    /// <summary>
    /// A full, self-contained visual element of a truss design. Analog is to truss what image
    /// is to film and analog watches are to digital. Analog provides a complete visual description
    /// of a truss, including information about members, joints, footprints and connections.
    /// </summary>
    [Serializable]
    public abstract class AlmedexAnalogModel<TChord2, TJoint2, TPanel2> : IAnalogModel, ICloneable
        where TChord2 : AlmedexChord2<TJoint2, TPanel2>
        where TJoint2 : AlmedexJoint2
        where TPanel2 : AlmedexPanel2
    {
        #region IAnalogModel implementation

        /// <summary>
        /// Cast is evaluated lazily, so the interface view reflects the list at enumeration time
        /// and throws InvalidCastException then if an element does not implement IChord2.
        /// </summary>
        IEnumerable<IChord2> IAnalogModel.Chords => Chords.Cast<IChord2>();

        IEnumerable<IJoint2> IAnalogModel.Joints => Joints.Cast<IJoint2>();

        #endregion

        #region Constructor(s)

        public AlmedexAnalogModel()
        {
            signature = null;
            signatureStatus = null;
            _chords = new List<TChord2>();
            _joints = new List<TJoint2>();
        }
        #endregion

        #region Initializers

        public virtual void Initialize()
        {
            signature = null;
            signatureStatus = null;
            // Existing lists are cleared rather than replaced, so references to Chords or Joints
            // held elsewhere see the model become empty.
            if (Chords == null)
                Chords = new List<TChord2>();
            else
                Chords.Clear();

            if (Joints == null)
                Joints = new List<TJoint2>();
            else
                Joints.Clear();
        }

        #endregion

        #region Public Operators

        public virtual object Clone()
        {
            AlmedexAnalogModel<TChord2, TJoint2, TPanel2> analoge = (AlmedexAnalogModel<TChord2, TJoint2, TPanel2>)MemberwiseClone();
            // Signature and status are cloned so the copy can change them without touching this
            // model; the chord and joint lists go through ShallowClone, and every other field is
            // shared as MemberwiseClone left it.
            analoge.signature = signature == null ? null : (AlmedexSignature)signature.Clone();
            analoge.signatureStatus = signatureStatus == null ? null : (AlmedexSignatureStatus)signatureStatus.Clone();
            analoge.Chords = CloneHelper.ShallowClone(Chords);
            analoge.Joints = CloneHelper.ShallowClone(Joints);
            return (analoge);
        }

        public virtual void Copy(AlmedexAnalogModel<TChord2, TJoint2, TPanel2> from)
        {
            if (from == null || this == from)
                return;

            // When both sides have a signature, the existing object is updated in place via Copy,
            // so references to this model's signature stay valid; a clone is made only when this
            // side has none.
            if (from.signature == null)
                signature = null;
            else if (signature == null)
                signature = (AlmedexSignature)from.signature.Clone();
            else
                signature.Copy(from.signature);

            if (from.signatureStatus == null)
                signatureStatus = null;
            else if (signatureStatus == null)
                signatureStatus = (AlmedexSignatureStatus)from.signatureStatus.Clone();
            else
                signatureStatus.Copy(from.signatureStatus);

            // Requires Chords and Joints to be non-null on both models; the lists are emptied and
            // refilled with the same chord and joint objects as the source, so the two models then
            // share those elements.
            Chords.Clear();
            Chords.AddRange(from.Chords);
            Joints.Clear();
            Joints.AddRange(from.Joints);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Joint insertion is left to derived classes; the chord overload further down simply
        /// appends.
        /// </summary>
        public abstract void Add(TJoint2 joint);
        #endregion

        #region Private Fields

        private List<TChord2> _chords;
        private List<TJoint2> _joints;
        private AlmedexSignature _signature;
        private AlmedexSignatureStatus _signatureStatus;
        #endregion

        #region Properties

        public AlmedexSignature signature
        {
            get { return _signature; }
            set { _signature = value; }
        }

        public AlmedexSignatureStatus signatureStatus
        {
            get { return _signatureStatus; }
            set { _signatureStatus = value; }
        }

        public List<TChord2> Chords
        {
            get { return _chords; }
            set { _chords = value; }
        }

        public List<TJoint2> Joints
        {
            get { return _joints; }
            set { _joints = value; }
        }

        /// <summary>
        /// Number of joints in this design.
        /// </summary>
        public int nJoints
        {
            get { return _joints.Count; }
        }

        /// <summary>
        /// Number of chords.
        /// </summary>
        public int nChords
        {
            get { return _chords.Count; }
        }

        /// <summary>
        /// Number of panels.
        /// </summary>
        public int nPanels
        {
            get
            {
                // Sums the panel counts of all chords, e.g. chords with 3 and 2 panels give 5;
                // with no chords the result is 0.
                int nPanels = 0;
                for (int iChord = 0, nChords = Chords.Count; iChord < nChords; iChord++)
                    nPanels += Chords[iChord].panels.Count;

                return nPanels;
            }
        }

        #endregion

        #region Public Methods

        public void Add(TChord2 chord)
        {
            Chords.Add(chord);
        }

        public TJoint2 GetFirstJoint()
        {
            if (Joints.Count > 0)
                return Joints[0];

            return null;
        }

        public TChord2 GetFirstChord()
        {
            if (Chords.Count > 0)
                return Chords[0];

            return null;
        }

        public int GetJointIndex(TJoint2 jnt2)
        {
            int jntIndex = -1;
            // A null joint, or one not found, leaves the result at -1; otherwise the loop stops at
            // the first matching position.
            if (jnt2 != null)
                for (var iJ = 0; iJ < Joints.Count; iJ++)
                {
                    if (Joints[iJ] != jnt2)
                        continue;

                    jntIndex = iJ;
                    break;
                }
            return (jntIndex);
        }

        public TJoint2 GetJoint(int? jointID)
        {
            TJoint2 jnt2 = null;

            // A null ID yields null without scanning; otherwise the int overload does the search.
            if (jointID != null)
                jnt2 = GetJoint((int)jointID);

            return (jnt2);
        }

        public TJoint2 GetJoint(int jointID)
        {
            TJoint2 jnt2 = null;
            // Matches on iID and returns the first joint found, so if IDs repeat, later joints
            // with the same ID are never returned.
            for (int iJ = 0; iJ < Joints.Count; iJ++)
            {
                if (Joints[iJ].iID != jointID)
                    continue;

                jnt2 = Joints[iJ];
                break;
            }
            return (jnt2);
        }

        public TChord2 GetChord(int chordID)
        {
            TChord2 chord2 = null;
            foreach (TChord2 chord in Chords)
            {
                if (chord.iID != chordID)
                    continue;
                chord2 = chord;
                break;
            }
            return (chord2);
        }

        public TPanel2 GetPanel(int panelNo)
        {
            TPanel2 panel = null;
            // The inner break only leaves the panel loop; the null check after it then ends the
            // chord loop, so the first panel with that number in chord order is returned.
            foreach (TChord2 chord in Chords)
            {
                foreach (TPanel2 p in chord.panels)
                {
                    if (p.iPanelNo != panelNo)
                        continue;
                    panel = p;
                    break;
                }
                if (panel != null)
                    break;
            }
            return (panel);
        }

        public TChord2 GetChord(TPanel2 panel)
        {
            // Returns the first chord whose panels contain the given panel, or null if none does.
            return (Chords.Where(c => c.panels.Contains(panel)).FirstOrDefault());
        }

        public TChord2 FindFirstChord(ChordType chordType)
        {
            TChord2 chord2 = null;
            foreach (TChord2 chord in Chords)
            {
                if (chord.iType != chordType)
                    continue;
                chord2 = chord;
                break;
            }
            return (chord2);
        }

        public TChord2 FindNextChord(ChordType chordType, TChord2 startChord)
        {
            TChord2 analogChord = null;
            // Only chords positioned after startChord in the list are considered, with no
            // wrap-around; e.g. for [A top, B bottom, C top], searching for top from A gives C,
            // from C gives null, and a startChord not in the list gives null.
            if (startChord != null)
            {
                var bPrevFound = false;
                foreach (TChord2 c in Chords)
                    if (c == startChord)
                        bPrevFound = true;
                    else if (bPrevFound && c.iType == chordType)
                    {
                        analogChord = c;
                        break;
                    }
            }
            return (analogChord);
        }

        #endregion
    }
}
