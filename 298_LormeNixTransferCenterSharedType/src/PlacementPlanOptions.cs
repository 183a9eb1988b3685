using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Container for options used in placement plans.
    /// </summary>
    [DataContract]
    [Serializable]
    public sealed class PlacementPlanOptions : Observable, IEquatable<PlacementPlanOptions>
    {
        private string _serviceTypeId;
        private string _hangerMaterialId;
        private string _jobStatusId;

        /// <summary>
        /// The placement plan type ID for service.
        /// </summary>
        /// <value>An empty string is used when the value is null or empty.</value>
        [DataMember]
        public string ServiceTypeId
        {
            get => _serviceTypeId;
            // Null is stored as empty, so equality and hashing never see null.
            set => Set(ref _serviceTypeId, value ?? string.Empty);
        }

        /// <summary>
        /// The placement plan hanger material ID.
        /// </summary>
        /// <value>An empty string is used when the value is null or empty.</value>
        [DataMember]
        public string HangerMaterialId
        {
            get => _hangerMaterialId;
            set => Set(ref _hangerMaterialId, value ?? string.Empty);
        }

        /// <summary>
        /// The placement plan status ID.
        /// </summary>
        /// <value>An empty string is used when the value is null or empty.</value>
        [DataMember]
        public string JobStatusId
        {
            get => _jobStatusId;
            set => Set(ref _jobStatusId, value ?? string.Empty);
        }

        /// <summary>
        /// Copies the <paramref name="copy"/> to this instance. All items in the
        /// <paramref name="copy"/> are copied to this instance.
        /// </summary>
        /// <param name="copy">Instance to copy.</param>
        public void CopyFrom(PlacementPlanOptions copy)
        {
            if (copy == null)
            {
                throw new ArgumentNullException(nameof(copy));
            }

            ServiceTypeId = copy.ServiceTypeId;
            HangerMaterialId = copy.HangerMaterialId;
            JobStatusId = copy.JobStatusId;
        }

        /// <summary>
        /// Indicates if the given instance, <paramref name="other"/>, is the same as this instance.
        /// </summary>
        /// <param name="other">The instance to compare.</param>
        /// <returns>True if all corresponding properties are the same; otherwise false.</returns>
        public bool Equals(PlacementPlanOptions other)
        {
            // Compares the three IDs by ordinal string equality.
            return
                other != null &&
                ServiceTypeId == other.ServiceTypeId &&
                HangerMaterialId == other.HangerMaterialId &&
                JobStatusId == other.JobStatusId;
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
            return Equals(obj as PlacementPlanOptions);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Uses the same three fields as Equals, and _serviceTypeId is non-null after Init.
            int hash = _serviceTypeId.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, _hangerMaterialId);
            SharedUtilities.BuildHashCodePart(ref hash, _jobStatusId);
            return hash;
        }

        /// <summary>
        /// Initializes all public properties to their default value.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            // Goes through the setters, so all three IDs start as empty strings.
            ServiceTypeId = null;
            HangerMaterialId = null;
            JobStatusId = null;
        }
    }
}
