using System.Collections.Generic;

namespace LormeNix.EngineeringApp
{
	/// <summary>
	/// Joint type definition. Described how the structure of a joint is defined and the default bites.
	/// </summary>
	public interface IJointTypeRules
	{
		/// <summary>
		/// [Index] A short ascii name describing the joint (unique)
		/// </summary>
		string Acronym { get; }
		/// <summary>
		/// Display name and description; lookups use Acronym.
		/// </summary>
		string Name { get; }
		string Description { get; }
		bool ApplyChordBite { get; }
		bool AllowAsymmetricX { get; }
		bool AllowAsymmetricY { get; }
		/// <summary>
		/// Kept as a short rather than a bool, so it may carry more than two states.
		/// </summary>
		short IncludeMoments { get; }

		IEnumerable<IJointMemberRules> Members { get; }
	}
}
