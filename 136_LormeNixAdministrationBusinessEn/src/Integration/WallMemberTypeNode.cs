/*
 * A wall-member entity-type node that adds no members of its own, only forwarding id, name and
 * selection to EntityTypeNode.
 */
using System;

namespace LormeNix.Administration.BusinessEntities.Integration
{
    public class WallMemberTypeNode : EntityTypeNode
    {
        #region public constructor

        public WallMemberTypeNode()
            : base()
        { 
        }

        public WallMemberTypeNode(Guid id, string name, bool isSelected)
            : base(id, name, isSelected)
        {
        }

        #endregion
    }
}
