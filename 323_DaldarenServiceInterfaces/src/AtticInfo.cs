// The attic room of a truss as part 318's attic dialog and part 202's attic outline read it: only what they call.
namespace Daldaren.ServiceInterfaces
{
	/// <summary>
	/// An attic room in a truss.
	/// </summary>
	public class AtticInfo
	{
		/// <summary>
		/// What the room's floor is: the floor system or the truss (a flooring panel on the truss,
		/// its bottom chord, an attic chord, or both chords, notched or not), or floor trusses.
		/// </summary>
		public enum FloorMember
		{
			Truss,
			Floor,
			FlooringPanel,
			BottomChord,
			AtticChord,
			BottomAndAtticChords,
			BottomAndAtticChordsNotched,
			Trusses
		}
	}
}
