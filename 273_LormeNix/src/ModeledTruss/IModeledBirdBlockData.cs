/*
 * Flags and depths for ripping the top and bottom chords.
 */
namespace LormeNix.ModeledTruss
{	
	public interface IModeledBirdBlockData
	{
		bool RipTopChord { get; }
		float RipTopChordDepth { get; }
		bool RipBottomChord { get; }
		float RipBottomChordDepth { get; }
	}
}
