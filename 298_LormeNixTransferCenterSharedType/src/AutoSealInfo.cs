using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Container for info used in creating a auto seal job.
    /// </summary>
    [DataContract]
    [Serializable]
    public sealed class AutoSealInfo : Observable, IEquatable<AutoSealInfo>
    {
        private string _trackingNumber;
        private string _jobName;
        private string _description;
        private int _numberSeals;
        private int _numberCoverLetters;
        private bool _isSealInfoRequired;
        private SealInfo _sealInfo;

        /// <summary>
        /// The placement plan tracking number.
        /// </summary>
        /// <value>An empty string is used when the value is null or empty.</value>
        [DataMember]
        public string TrackingNumber
        {
            get => _trackingNumber;
            // Null is stored as an empty string; Equals and GetHashCode rely on this field never
            // being null.
            set => Set(ref _trackingNumber, value ?? string.Empty);
        }

        /// <summary>
        /// The job name (i.e., file name of placement plan).
        /// </summary>
        /// <value>An empty string is used when the value is null or empty.</value>
        [DataMember]
        public string JobName
        {
            get => _jobName;
            set => Set(ref _jobName, value ?? string.Empty);
        }

        /// <summary>
        /// The description (e.g., "Truss Design 1").
        /// </summary>
        /// <value>An empty string is used when the value is null or empty.</value>
        [DataMember]
        public string Description
        {
            get => _description;
            set => Set(ref _description, value ?? string.Empty);
        }

        /// <summary>
        /// The number of seal copies.
        /// </summary>
        [DataMember]
        public int NumberSeals
        {
            get => _numberSeals;
            set => Set(ref _numberSeals, value);
        }

        /// <summary>
        /// The number of cover letter copies.
        /// </summary>
        [DataMember]
        public int NumberCoverLetters
        {
            get => _numberCoverLetters;
            set => Set(ref _numberCoverLetters, value);
        }

        /// <summary>
        /// If true, <see cref="SealInfo"/> is required to be non-null when calling
        /// SubmitPlacementPlansRequest.
        /// </summary>
        /// <value>True if required; false otherwise.</value>
        [DataMember]
        public bool IsSealInfoRequired
        {
            get => _isSealInfoRequired;
            set => Set(ref _isSealInfoRequired, value);
        }

        /// <summary>
        /// Information needed to create real seal images.
        /// </summary>
        [DataMember]
        public SealInfo SealInfo
        {
            get => _sealInfo;
            // Null is replaced by a new SealInfo, so CopyFrom and Equals can dereference _sealInfo
            // directly.
            set => SetObject(ref _sealInfo, value ?? new SealInfo());
        }

        /// <summary>
        /// Copies the <paramref name="copy"/> to this instance. All items in the
        /// <paramref name="copy"/> are copied to this instance.
        /// </summary>
        /// <param name="copy">Instance to copy.</param>
        public void CopyFrom(AutoSealInfo copy)
        {
            if (copy == null)
            {
                throw new ArgumentNullException(nameof(copy));
            }

            // Every string setter maps null to empty, so copying from an instance that was never
            // set still leaves non-null fields here.
            TrackingNumber = copy.TrackingNumber;
            JobName = copy.JobName;
            Description = copy.Description;
            NumberSeals = copy.NumberSeals;
            NumberCoverLetters = copy.NumberCoverLetters;
            IsSealInfoRequired = copy.IsSealInfoRequired;
            // Copies into the existing SealInfo rather than sharing copy's reference, so the two
            // objects stay independent.
            SealInfo.CopyFrom(copy.SealInfo);
        }

        /// <summary>
        /// Indicates if the given instance, <paramref name="other"/>, is the same as this instance.
        /// </summary>
        /// <param name="other">The instance to compare.</param>
        /// <returns>True if all corresponding properties are the same; otherwise false.</returns>
        public bool Equals(AutoSealInfo other)
        {
            // Strings are compared by value with ordinal ==; SealInfo is compared through its own
            // Equals, and _sealInfo is assumed non-null after Init.
            return
                other != null &&
                _trackingNumber == other.TrackingNumber &&
                _jobName == other.JobName &&
                _description == other.Description &&
                _numberSeals == other.NumberSeals &&
                _numberCoverLetters == other.NumberCoverLetters &&
                _isSealInfoRequired == other.IsSealInfoRequired &&
                _sealInfo.Equals(other.SealInfo);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Any other type, and also null, gives false.
            if (obj is AutoSealInfo typed)
            {
                return Equals(typed);
            }

            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // _trackingNumber is never null after Init, so GetHashCode is called on it directly;
            // each later field is folded into the same running hash.
            int hash = _trackingNumber.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, _jobName);
            SharedUtilities.BuildHashCodePart(ref hash, _description);
            SharedUtilities.BuildHashCodePart(ref hash, _numberSeals);
            SharedUtilities.BuildHashCodePart(ref hash, _numberCoverLetters);
            SharedUtilities.BuildHashCodePart(ref hash, _isSealInfoRequired);
            // Mixes in SealInfo's hash, so hash and equality both depend on the nested object.
            SharedUtilities.BuildHashCodePart(ref hash, _sealInfo);
            return hash;
        }

        /// <summary>
        /// Initializes all public properties to their default value.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            // These assignments go through the setters and become empty strings and an empty
            // SealInfo. The int and bool fields keep the CLR default of 0 and false.
            TrackingNumber = null;
            JobName = null;
            Description = null;
            SealInfo = null;
        }
    }
}
