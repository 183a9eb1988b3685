using System;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    public partial class WoodWallMember
    {
        /// <summary>
        /// The member's line in the wall's cut list: its material, its longest length, its two
        /// sizes as it is framed (after thinning), its kind, reductions, orientation and
        /// attachment, labelled along its centre. A standing member (its depth across the wall)
        /// lists that depth as the material's width and its elevation width as the material's
        /// depth; a turned one the other way round.
        /// </summary>
        public MaterialListItem MaterialListEntry
        {
            get
            {
                if (Properties == null)
                    return null;
                MaterialListItem item = new MaterialListItem(ID);
                item.material = Properties.MaterialPicker?.SelectedMaterialName ?? string.Empty;
                item.considerList = Properties.MaterialPicker?.SelectedInventoryConsiderList;
                item.length = LongestLength();
                bool standing = Properties.ActualOrientation == MemberOrientation.Vertical;
                item.width = standing ? FabricationDepth : Width;
                item.depth = standing ? Width : FabricationDepth;
                item.type = Type;
                item.reductions = Properties.Reductions;
                item.orientation = Properties.ActualOrientation;
                item.attachment = Properties.Attachment;
                item.labelLineSegment = CenterSegment;
                return item;
            }
        }
    }
}
