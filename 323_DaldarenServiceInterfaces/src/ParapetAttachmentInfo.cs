using System;
using LormeNix.ModeledTruss;

namespace Daldaren.ServiceInterfaces
{
	/// <summary>
	/// A truss's parapet: the height and drop of the vertical, the back span, and whether the
	/// vertical is on the truss's left end (the truss properties, part 318, keep one).
	/// </summary>
	[Serializable]
	public class ParapetAttachmentInfo : IParapetAttachmentInfo
	{
		public ParapetAttachmentInfo(float parapetHeight, float parapetDrop, float backSpan, bool isVerticalOnLeftEnd)
		{
			ParapetHeight = parapetHeight;
			ParapetDrop = parapetDrop;
			BackSpan = backSpan;
			IsVerticalOnLeftEnd = isVerticalOnLeftEnd;
		}

		public ParapetAttachmentInfo(ParapetAttachmentInfo source)
			: this(source.ParapetHeight, source.ParapetDrop, source.BackSpan, source.IsVerticalOnLeftEnd)
		{
		}

		public float ParapetHeight { get; private set; }

		public float ParapetDrop { get; private set; }

		public float BackSpan { get; private set; }

		public bool IsVerticalOnLeftEnd { get; private set; }
	}
}
