/*
 * Exposes an object's children as a non-generic IList through a get-only property.
 */
using System.Collections;

namespace LormeNix.Reporting.View {
	public interface IParent {
		IList Children { get; }
	}
}
