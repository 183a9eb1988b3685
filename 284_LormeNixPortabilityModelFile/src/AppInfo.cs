/*
 * Lists application identifiers, with Unknown as the zero default.
 */
namespace LormeNix.Portability.ModelFile
{
	public enum AppInfo
	{
		Unknown,
		ALMEDEX3
	}
}
