/*
 * Wraps a fastener as a member piece: the fastener goes into the inherited Material, together with
 * a count and a flag for attaching the supported member.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.FabricatedItems.Interfaces;

namespace LormeNix.Integration.FramingModel.Implementation
{
    [Serializable]
    public class FastenerMemberPiece : MemberPiece, IFastenerMemberPiece
    {
        public bool IsAttachingSupportedMember { get; private set; }
        public int Quantity { get; private set; }

        public FastenerMemberPiece(IFastener fastener, bool isAttachingSupportedMember, int quantity)
        {
            Material = fastener;
            IsAttachingSupportedMember = isAttachingSupportedMember;
            // Quantity is stored as given, including zero or negative values.
            Quantity = quantity;
        }
    }
}
