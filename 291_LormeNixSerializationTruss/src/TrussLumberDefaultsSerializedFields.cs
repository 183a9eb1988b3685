/*
 * Carries a truss type identifier and a list of serialized member lumber setting fields, with no
 * logic.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Provides a serializable container for the fields of truss lumber defaults.
    /// </summary>
    public sealed class TrussLumberDefaultsSerializedFields
    {
        #region Constructors

        public TrussLumberDefaultsSerializedFields() { }

        /// <summary>
        /// Stores both arguments as given; the list is kept by reference, and a null stays null.
        /// </summary>
        public TrussLumberDefaultsSerializedFields(
            Guid? trussTypeId,
            List<MemberLumberSettingSerializedFields> memberLumberSettingFields)
        {
            TrussTypeId = trussTypeId;
            MemberLumberSettingFields = memberLumberSettingFields;

        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// This is a nullable Guid, so a missing identifier is null rather than Guid.Empty.
        /// </summary>
        public Guid? TrussTypeId { get; set; }

        public List<MemberLumberSettingSerializedFields> MemberLumberSettingFields { get; set; }

        #endregion Properties
    }
}
