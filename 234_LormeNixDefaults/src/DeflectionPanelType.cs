namespace LormeNix.Defaults
{
	/// <summary>
	/// Specifies the deflection panel type.
	/// Where Panel is top chord, bottom chord, overhang or Webs.
	/// </summary>
	public enum DeflectionPanelType
	{
		/// <summary>
		/// Values are implicit, so inserting or reordering a member renumbers every member after
		/// it.
		/// </summary>
		Truss,
		TopChord,
		BottomChord,
		Cantilever,
		Overhang,
		Web,
		Collar,
		Wall,
		Horizontal,
		Cove,
		WallPlate,
		WallStud,
		Lintel,
		WallTrimmer,
		TrafficableOverhang,
		TrafficableCantilever,
		FloorJoist,
		FloorJoistCantilever

	}
}
