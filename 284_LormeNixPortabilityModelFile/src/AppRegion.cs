/*
 * Lists region codes, with Unknown as the zero default.
 */
namespace LormeNix.Portability.ModelFile
{
	public enum AppRegion
	{
		Unknown,
		NA,
		AP,
		CA
	}
}
