namespace LormeNix.Analogs.Interface
{
	/// <summary>
	/// The load case (part 278) imports this namespace and uses none of its types; this holder only
	/// makes the namespace exist.
	/// </summary>
	public static class NamespaceDoc
	{
	}
}

namespace LormeNix.Analogs.LoadCombination
{
	/// <summary>
	/// The same for this namespace, imported by the load case (part 278).
	/// </summary>
	public static class NamespaceDoc
	{
	}
}

namespace LormeNix.Interfaces.Analog.Utilities
{
	/// <summary>
	/// The same for this namespace, imported by the incremental load case (part 278).
	/// </summary>
	public static class NamespaceDoc
	{
	}
}
