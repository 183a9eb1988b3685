/// <summary>
/// What the schema generator takes from a class marked with AutoXsdGen's DisplayTreeRecurse. The commands
/// name it with no using, so it stands in the global namespace.
/// </summary>
public enum XsdGenAttributes
{
	All
}
