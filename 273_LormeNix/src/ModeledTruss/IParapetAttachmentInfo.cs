/*
 * Parapet height, drop, back span, and whether the vertical is on the left end.
 */
namespace LormeNix.ModeledTruss
{	
	public interface IParapetAttachmentInfo
	{
		float ParapetHeight { get; }
		float ParapetDrop { get; }
		float BackSpan { get; }
		bool IsVerticalOnLeftEnd { get; }
	}
}
