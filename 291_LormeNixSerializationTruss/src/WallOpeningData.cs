/*
 * Describes a wall opening: whether to include opening members, the list of those members, and
 * whether it is a component wall opening.
 */
#region Using Directives

using System;
using System.Collections.Generic;


#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Serializable type of WallOpeningData
    /// </summary>
    public sealed class WallOpeningData
    {
        #region Properties

        public bool? IncludeOpeningMembers { get; set; }
        public List<StructurePointToPointMemberParameters> OpeningMembers { get; set; }
        public bool? IsComponentWallOpening { get; set; }

        #endregion Properties

        #region Constructors

        public WallOpeningData() { }

        /// <summary>
        /// The list is stored by reference and may be null. Nothing here checks it against
        /// IncludeOpeningMembers, so members can be present while that flag is false.
        /// </summary>
        public WallOpeningData( bool? includeOpeningMembers, List<StructurePointToPointMemberParameters> openingMembers, bool? isComponentWallOpening )
        {
            IncludeOpeningMembers = includeOpeningMembers;
            OpeningMembers = openingMembers;
            IsComponentWallOpening = isComponentWallOpening;
        }

        #endregion Constructors
    }
}
