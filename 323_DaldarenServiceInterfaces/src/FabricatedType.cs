namespace Daldaren.ServiceInterfaces
{
	/// <summary>
	/// How a framing member is fabricated where it bears: left as cut, or notched. Parts 065, 185 and
	/// 307 name it in this namespace; the roof members (part 065) and posts (part 314) keep it.
	/// </summary>
	public enum FabricatedType
	{
		Unfabricated,
		Notched,
		// A beam's default (part 307): made in bulk.
		Bulk,
		// Part 024: made in the shop.
		Shop_Fabricated,
		// Read by the truss display properties (part 318) under these names.
		APlus,
		Conventional,
		UserDefined,
		// Part 202: a truss made of metal members.
		StructuralMetalTruss,
		// Part 004's outlooker members: made in no known way, and cut to length.
		Unknown,
		Cut,
		// Part 204's openings: framed as a fabricated assembly.
		Fabricated,
		// Part 204's truss header: made in the truss plant.
		Manufactured,
		// Part 088: a gable end bracing's members.
		Bracing,
		// Part 185: a wall framed on site, or of unknown fabrication; a header of a wall that is not
		// fabricated (one framed on site).
		FieldFramed,
		Undefined,
		// Part 185: a roof joist's fabrication (none, as a roof member, or collateral, left out of the
		// framing model), a member made in a panel (component) or loose (stick), a truss built up or solid.
		None,
		Roof,
		Collateral,
		Component,
		Stick,
		Builtup,
		Solid,
	}
}
