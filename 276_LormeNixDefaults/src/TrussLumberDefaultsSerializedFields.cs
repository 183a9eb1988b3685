using System;
using System.Collections.Generic;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Provides the list of the serialized fields representing the member lumber for the specified truss type.
    /// </summary>
    [Serializable]
    public class TrussLumberDefaultsSerializedFields : ICloneable
    {
        /// <summary>
        /// Guid.Empty means no truss type has been assigned yet.
        /// </summary>
        private Guid _trussTypeId = Guid.Empty;

        private List<MemberLumberSettingSerializedFields> _memberLumberSettingFields = new List<MemberLumberSettingSerializedFields>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TrussLumberDefaultsSerializedFields"/> class.
        /// </summary>
        public TrussLumberDefaultsSerializedFields()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrussLumberDefaultsSerializedFields"/> class.
        /// </summary>
        /// <param name="TrussTypeID">The truss type for all the <see cref="MemberLumberSettingSerializedFields"/> in the MemberLumberSettingFields</param>
        /// <param name="MemberLumberSettingFields">List of <see cref="MemberLumberSettingSerializedFields"/></param>
        public TrussLumberDefaultsSerializedFields(Guid TrussTypeID, List<MemberLumberSettingSerializedFields> MemberLumberSettingFields)
        {
            this._trussTypeId = TrussTypeID;
            // The caller's list is stored as given, not copied, so later changes on either side
            // show up on both. Passing null leaves the list null, and Clone then throws.
            this._memberLumberSettingFields = MemberLumberSettingFields;
        }

        /// <summary>
        /// Gets or sets the truss type for all the <see cref="MemberLumberSettingSerializedFields"/> for the truss type specified.
        /// </summary>
        public Guid TrussTypeId
        {
            get => _trussTypeId;
            set => _trussTypeId = value;
        }

        /// <summary>
        /// Gets or sets the list of <see cref="MemberLumberSettingSerializedFields"/> for the truss type specified.
        /// </summary>
        public List<MemberLumberSettingSerializedFields> MemberLumberSettingFields
        {
            get => _memberLumberSettingFields;
            set => _memberLumberSettingFields = value;
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            // Unlike the constructor that takes a list, this builds a new list and clones every
            // member setting. Edits to the copy do not reach the original settings.
            TrussLumberDefaultsSerializedFields clone = new TrussLumberDefaultsSerializedFields();
            clone.TrussTypeId = TrussTypeId;
            for (int i = 0; i < this._memberLumberSettingFields.Count; i++)
            {
                clone.MemberLumberSettingFields.Add(
                    (MemberLumberSettingSerializedFields)this._memberLumberSettingFields[i].Clone());
            }

            return clone;
        }

        #endregion
    }
}
