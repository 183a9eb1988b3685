using System.Collections.Generic;

namespace LormeNix.Analogs
{
	/// <summary>
	/// The analog of a truss: its chords and the joints they meet at.
	/// </summary>
	public interface IAnalogModel
	{
		IEnumerable<IChord2> Chords { get; }
		IEnumerable<IJoint2> Joints { get; }
	}
}
