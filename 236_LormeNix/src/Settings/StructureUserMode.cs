namespace LormeNix.Settings
{
	/// <summary>
	/// The structure program's user modes (joist and truss layout, wood walls, wall panelization),
	/// each a bit of its own (part 318's gable end bracing, the UI's scheme commands).
	/// </summary>
	public static class StructureUserMode
	{
		public static readonly UserMode Joist_Layout = UserMode.RegisterNewUserMode();
		public static readonly UserMode Truss_Layout = UserMode.RegisterNewUserMode();
		public static readonly UserMode Wood_Wall = UserMode.RegisterNewUserMode();
		public static readonly UserMode Wall_Panelization = UserMode.RegisterNewUserMode();
	}
}
