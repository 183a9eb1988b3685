namespace LormeNix.Analog.Interfaces
{
	/// <summary>
	/// The truss model's files (part 273) and the analysis files import this namespace and use none
	/// of its types: the contracts are in LormeNix.Analogs and LormeNix.Analogs.Analysis. This holder
	/// only makes the namespace exist.
	/// </summary>
	public static class NamespaceDoc
	{
	}
}
