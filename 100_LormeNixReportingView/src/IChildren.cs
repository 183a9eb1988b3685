/*
 * Lets an object expose a settable reference to its parent, typed only as object.
 */
namespace LormeNix.Reporting.View {
	public interface IChildren {
		object Parent { get; set; }
	}
}
