/*
 * Per-state choices for a job: whether the state is selected, how many seal and cover letter
 * copies to make, and which cover letter to use, alongside the State and Enabled values. CopyFrom,
 * Equals and GetHashCode all cover the same seven values, so a copied instance compares equal to
 * its source and hashes alike.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [DataContract]
    public sealed partial class StateOptions : Observable, IEquatable<StateOptions>
    {
        private string _stateId;
        private bool _isSelected;
        private int _sealCopies;
        private int _coverLetterCopies;
        private string _coverLetterId;

        /// <summary>
        /// StateId and CoverLetterId become empty strings through their setters; IsSelected and the
        /// two copy counts are not reset here.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            StateId = null;
            CoverLetterId = null;
            State = null;
        }

        /// <summary>
        /// Overwrites this instance in place through the setters; a null source throws.
        /// </summary>
        public void CopyFrom(StateOptions copy)
        {
            if (copy == null)
                throw new ArgumentNullException("copy");

            StateId = copy.StateId;
            IsSelected = copy.IsSelected;
            SealCopies = copy.SealCopies;
            CoverLetterCopies = copy.CoverLetterCopies;
            CoverLetterId = copy.CoverLetterId;
            State = copy.State;
            Enabled = copy.Enabled;
        }

        public bool Equals(StateOptions other)
        {
            return other != null
                && StateId == other.StateId
                && IsSelected == other.IsSelected
                && SealCopies == other.SealCopies
                && CoverLetterCopies == other.CoverLetterCopies
                && CoverLetterId == other.CoverLetterId
                && State == other.State
                && Enabled == other.Enabled;
        }

        /// <summary>
        /// Starts from the StateId hash and folds in the other six values in the order Equals lists
        /// them.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = _stateId.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, _isSelected);
            SharedUtilities.BuildHashCodePart(ref hash, _sealCopies);
            SharedUtilities.BuildHashCodePart(ref hash, _coverLetterCopies);
            SharedUtilities.BuildHashCodePart(ref hash, _coverLetterId);
            SharedUtilities.BuildHashCodePart(ref hash, _state);
            SharedUtilities.BuildHashCodePart(ref hash, _enabled);
            return hash;
        }

        /// <summary>
        /// An object that is not a StateOptions becomes null through the as cast and compares
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as StateOptions);
        }

        [DataMember]
        public string StateId
        {
            get { return _stateId; }
            set { Set(ref _stateId, value ?? string.Empty); }
        }

        [DataMember]
        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(ref _isSelected, value); }
        }

        /// <summary>
        /// A plain int with no range enforced by its setter, so any value, including a negative
        /// one, is stored and compared as given.
        /// </summary>
        [DataMember]
        public int SealCopies
        {
            get { return _sealCopies; }
            set { Set(ref _sealCopies, value); }
        }

        [DataMember]
        public int CoverLetterCopies
        {
            get { return _coverLetterCopies; }
            set { Set(ref _coverLetterCopies, value); }
        }

        [DataMember]
        public string CoverLetterId
        {
            get { return _coverLetterId; }
            set { Set(ref _coverLetterId, value ?? string.Empty); }
        }
    }
}
