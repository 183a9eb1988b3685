/*
 * Distinguishes portable from full model access; Portable is the zero default.
 */
namespace LormeNix.Portability.ModelFile
{
	public enum ModelAccessType
	{
		Portable,
		Full
	}
}
