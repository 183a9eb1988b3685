using LormeNix.Defaults;

namespace LormeNix.TrussBase
{
	/// <summary>
	/// How a truss is cut (its modifications): its stub data among them.
	/// </summary>
	public interface ICuttingInformation
	{
		IStubData StubData { get; }
		double AtticRoomWidth { get; }
		double AtticRoomHeight { get; }
		double StudSpacing { get; }
	}
}
