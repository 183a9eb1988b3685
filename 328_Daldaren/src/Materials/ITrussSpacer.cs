using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public read-only interface for a Truss Spacer Material
	/// </summary>
	public interface ITrussSpacer : IMaterial
	{
		/// <summary>
		/// The span of the truss spacer
		/// </summary>
		float Span {get;}
	}
}
