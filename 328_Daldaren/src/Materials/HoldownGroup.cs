/*
 * Holdown groups read by IHoldown.ConnectorGroup; None, value 0, is the default.
 */
namespace Daldaren.Materials
{	
	public enum HoldownGroup
	{
		None		= 0,
		PurlinAnchor		= 1,
		FoundationStrap		= 2,
		ColdFormedSteelHoldown	= 3,
		TensionTies		= 4,
		PredeflectedHoldown	= 5,
		Holdown		= 6,
		ConcreteAngle		= 7,

	}
}
