using System.Collections.Generic;

namespace LormeNix.EngineeringApp
{
	/// <summary>
	/// Joint type definition. Described how the structure of a joint is defined and the default bites.
	/// </summary>
	public interface IJointTypeDefaults
	{
		/// <summary>
		/// [Index] a short ascii name describing the joint (unique)
		/// </summary>
		string Acronym { get; }
		/// <summary>
		/// List of PlateTypeNames. The order of the items in the list defines which platetypes the
		/// job should try to use, in which order. (i.e. the first plate type in the list will be the first plate type that the engine will try to place, if valid).
		/// </summary>
		IEnumerable<string> PreferredPlateTypes { get; }
		/// <summary>
		/// Do we try to perimeter violations for a member?
		/// </summary>
		bool AllowPerimeterViolations { get; }
		/// <summary>
		/// Orientation preference for perimeter violations, relevant when AllowPerimeterViolations
		/// is true.
		/// </summary>
		int iPerimViolOrient { get; }
		/// <summary>
		/// Joint member configuration
		/// </summary>
		IEnumerable<IJointMemberDefaults> Member { get; }
		/// <summary>
		/// A list of orientation
		/// </summary>
		IEnumerable<IOrientationData> Orientations { get; }
	}
}
