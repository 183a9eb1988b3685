using System;

namespace LormeNix.Defaults
{

	/// <summary>
	/// Information for a stub wall on either end of a truss.
	/// </summary>
	public interface IStubData: ICloneable
	{
		/// <summary> Gets stub height at left end</summary>
		float StubLeft { get; }
		/// <summary> Gets stub height at right end</summary>
		float StubRight { get; }
	}
}
