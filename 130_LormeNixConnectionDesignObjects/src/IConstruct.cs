/*
 * Contract for a construct's descriptive data: settable name, description, image, support type,
 * entity-type-to-member table and material types, plus a get-only list of entity type Guids.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using LormeNix.ConnectionDesign.Interfaces;

namespace LormeNix.ConnectionDesign.Objects
{
    public interface IConstruct
    {
        /// <summary>
        /// Without a setter the list cannot be replaced, though callers can still add or remove its
        /// items.
        /// </summary>
        List<Guid> EntityTypes
        {
            get;
        }

        string ConstructName
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        Image Image
        {
            get;
            set;
        }

        ConstructSupportType SupportType
        {
            get;
            set;
        }

        EntityMemberTypeListGuidMap EntityTypeIDsAndMembersTable
        {
            get;
            set;
        }

        DataMaterialType MaterialTypes
        {
            get;
            set;
        }
    }
}
