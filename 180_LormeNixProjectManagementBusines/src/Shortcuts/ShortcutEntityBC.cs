/*
 * Business component for ShortcutEntity as a root entity, adding nothing to RootEntityBC.
 */
using LormeNix.Infrastructure.BC;
using LormeNix.ProjectManagement.BusinessEntities.Shortcuts;

namespace LormeNix.ProjectManagement.BusinessLogic.Shortcuts
	{
	public class ShortcutEntityBC : RootEntityBC<ShortcutEntity>
		{
		}
	}
