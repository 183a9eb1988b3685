#region Using Directives

using System;
using System.Collections.Generic;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Serializable type of class TrussLumberDefaults.
    /// </summary>
    public sealed class TrussLumberDefaults
    {
        #region Constructors

        public TrussLumberDefaults() { }

        /// <summary>
        /// Takes the settings list by reference; it is not copied.
        /// </summary>
        public TrussLumberDefaults(
            Guid? id,
            Guid? trussTypeId,
            List<TrussLumberDefaults> memberLumberSettings)
        {
            Id = id;
            TrussTypeId = trussTypeId;
            // Elements are of this same type, so the defaults form a tree whose depth is bounded
            // only by the data; a cycle would recurse without end when walked.
            MemberLumberSettings = memberLumberSettings; 
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public Guid? Id { get; set; }

        /// <summary>
        /// Gets or sets the truss type identifier.
        /// </summary>
        /// <value>
        /// The truss type identifier.
        /// </value>
        public Guid? TrussTypeId { get; set; }

        /// <summary>
        /// Gets or sets the member lumber settings.
        /// </summary>
        /// <value>
        /// The member lumber settings.
        /// </value>
        public List<TrussLumberDefaults> MemberLumberSettings { get; set; }

        #endregion Properties
    }
}
