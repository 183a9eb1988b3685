/*
 * Enumerates three design program paths, with Primary as the default zero value.
 */
namespace LormeNix.Management.Common.UI
{
	public enum DesignProgramPath
	{
		Primary,
		Secondary,
		Alternate
	}
}
