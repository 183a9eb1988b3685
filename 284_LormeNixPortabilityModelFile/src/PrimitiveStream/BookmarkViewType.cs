/*
 * Bit flags naming a bookmark's view, written as an int32 in each bookmark record of the primitive
 * stream.
 */
using System;

namespace LormeNix.Portability.ModelFile.PrimitiveStream
{
	[Flags]
	public enum BookmarkViewType : int
	{
		None = 0,
		Plan = 1,
		Elevation = 2,
		Projection = 4,
		JobTree = 8,
		SubassemblyEditor = 64,
		NoView = 128,
		OverviewView = 256,
		LayoutSheetView = 512,
		VectorBased = 1024,
		EntityPlan = 2048,
        Simulator = 4096
    }
}
