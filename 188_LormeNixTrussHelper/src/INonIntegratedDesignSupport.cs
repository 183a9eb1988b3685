namespace LormeNix.TrussHelper
{
	/// <summary>
	/// Marks a truss, or a truss helper plug-in, that is designed without the integrated design; the
	/// factory hands such a truss the helper so marked.
	/// </summary>
	public interface INonIntegratedDesignSupport
	{
	}
}
