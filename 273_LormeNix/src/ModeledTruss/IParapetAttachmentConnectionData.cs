/*
 * Links a modeled truss ID to its parapet attachment flag and attachment face.
 */
using System;

namespace LormeNix.ModeledTruss
{	
	public interface IParapetAttachmentConnectionData
	{
		Guid ModeledTrussID { get; }
		bool IsParapetAttachmentTruss { get; }
		ParapetAttachmentLocation AttachmentFace { get; }
	}
}
