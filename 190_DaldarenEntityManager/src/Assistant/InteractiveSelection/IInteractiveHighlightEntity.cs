// The kind of the selection manager's highlight entity; no part declares it, and it is read only as
// a kind (no member is called through it).
namespace Daldaren.EntityManager.Assistant.InteractiveSelection
{
	public interface IInteractiveHighlightEntity
	{
	}
}
