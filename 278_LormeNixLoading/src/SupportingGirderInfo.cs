using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Loading
{
    /// <summary>
    /// This is not marked Serializable. Its value is stored as a field of SupportingGirderInfo.
    /// </summary>
    public enum SupportingGirderInfoType
    {
        Library,
        User,
        // Read by part 077's job manager.
        DistributedToGirder
    }

    /// <summary>
    /// Records which girders support a truss. Fields are written and read by SerializationHelper
    /// through ISerializable, so renaming a field can affect stored data.
    /// </summary>
    [Serializable]
    public class SupportingGirderInfo : ISerializable
    {
        private IEnumerable<Guid> _supportingGirderIds;
        private SupportingGirderInfoType _supportingGirderInfoType;

        /// <summary>
        /// Construct a SupportingGirderInfo using the specified parameters.
        /// </summary>
        public SupportingGirderInfo(IEnumerable<Guid> supportingGirderIds, SupportingGirderInfoType supportingGirderInfoType)
        {
            // The sequence is stored as given, without copying. If it is a deferred query, it is
            // re-evaluated on each enumeration.
            _supportingGirderIds = supportingGirderIds;
            _supportingGirderInfoType = supportingGirderInfoType;
        }

        /// <summary>
        /// This is static, so it is one process-wide switch shared by all instances. Static fields
        /// are not part of the serialized object.
        /// </summary>
        [NonSerialized]
        private static bool _shouldInvalidateSupportingGirders = true;

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        public SupportingGirderInfo(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        #region ISerializable Members

        /// <summary>
        /// Serializes the object.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        /// <summary>
        /// Copy the current SupportingGirderInfo instance.
        /// </summary>
        /// <returns>Returns a copy of the SupportingGirderInfo.</returns>
        public SupportingGirderInfo Copy()
        {
            // The new instance shares the same girder-id sequence, so changes to a mutable
            // collection show in both.
            return new SupportingGirderInfo(_supportingGirderIds, _supportingGirderInfoType);
        }

        /// <summary>
        /// Gets the collection of supporting girder id.
        /// </summary>
        public IEnumerable<Guid> SupportingGirderIds
        {
            get { return _supportingGirderIds; }
        }

        /// <summary>
        /// Gets the SupportingGirderInfoType.
        /// </summary>
        public SupportingGirderInfoType SupportingGirderInfoType
        {
            get { return _supportingGirderInfoType; }
        }

        public static bool ShouldInvalidateSupportingGirders
        {
            get { return _shouldInvalidateSupportingGirders; }
            set { _shouldInvalidateSupportingGirders = value; }
        }
    }
}
