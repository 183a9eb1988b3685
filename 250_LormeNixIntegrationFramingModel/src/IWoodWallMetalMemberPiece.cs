/*
 * A wood wall member piece that is also a member piece, with a settable length.
 */
using LormeNix.FabricatedItems;

namespace LormeNix.Integration.FramingModel
{
    public interface IWoodWallMetalMemberPiece : IMemberPiece, IPiece, IWoodWallMemberPiece
    {
        float Length { get; set; }
    }
}
