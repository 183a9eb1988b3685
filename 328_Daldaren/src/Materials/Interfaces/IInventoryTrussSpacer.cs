/*
 * Interface for truss spacer materials that exposes only a read-only float Span.
 */
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials.Interfaces
{
	public interface IInventoryTrussSpacer
	{
	    float Span { get; }
	}
}
