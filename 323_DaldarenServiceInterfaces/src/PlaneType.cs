namespace Daldaren.ServiceInterfaces
{
	/// <summary>
	/// The kind of plane a framing member is placed on or input from: a roof, ceiling or floor
	/// plane, a truss set's plane, the entity itself, and the input methods of a take-off (pick a
	/// plane or a truss; its top, bottom or surface); Horizontal marks a flat beam.
	/// </summary>
	public enum PlaneType
	{
		Roof,
		Ceiling,
		Floor,
		RoofPlane,
		CeilingPlane,
		TrussSetPlane,
		Entity,
		Plane,
		Truss,
		Top,
		Bottom,
		Surface,
		Horizontal,
		// Part 024: a complex roof plane, which fascias are drawn on.
		Complex,
		// Part 004: a plane that sets the orientation of the planes it clips.
		Orientation,
		// Part 134: a sloped (roof) plane, which may support a structure overhang.
		Sloped,
		// Part 202: a plane that holds the trusses it takes in; their chords need no set-down in it.
		Captivator,
		// Part 134: the foundation plane, which the engineering process no longer models.
		FoundationPlane,
	}
}
