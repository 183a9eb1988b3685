// The part of the UDLR manager that its callers reach through IUDLRManager; no part declares it.
// Its members are added as callers are brought in.
namespace Daldaren.EntityManager.Assistant
{
	public interface IUDLRManagerInternal
	{
	}
}
