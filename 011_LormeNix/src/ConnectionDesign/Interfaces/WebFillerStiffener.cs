/*
 * Lists as flags the fillers, stiffeners, backer blocks and bearing that a fixing requires; the
 * shifts run from 1 << 3 = 8 to 1 << 10 = 1024, so both backer blocks read 0x0C.
 */
using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
	[Flags]
	public enum WebFillerStiffener
	{
		None			=	0x00,
		Stiffeners	    =	0x01,
		Filler			=	0x02,
        BackerBlock1      =	0x04,
        BackerBlock2      = (1 << 3),
        SupportedItemWebFiller = (1 << 4),
        SupportingItemBottomFiller = (1 << 5),
        SupportingItemWebStiffener = (1 << 6),
        Bearing = (1 << 7),
        HorizontalFiller = (1 << 8),
        VerticalFillerAndStiffener = (1 << 9),
        VerticalFillerOnly = (1 << 10)
	}
}
