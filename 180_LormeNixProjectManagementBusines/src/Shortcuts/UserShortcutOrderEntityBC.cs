/*
 * Business component for UserShortcutOrderEntity as a child entity, adding nothing to
 * ChildEntityBC.
 */
using LormeNix.Infrastructure.BC;
using LormeNix.ProjectManagement.BusinessEntities.Shortcuts;

namespace LormeNix.ProjectManagement.BusinessLogic.Shortcuts
	{
	public class UserShortcutOrderEntityBC : ChildEntityBC<UserShortcutOrderEntity>
		{
		}
	}
