/*
 * Builds ribbon action contexts from the current navigation selection: the type comes from the
 * selected node's entity type name, the keys from its database id and id. With nothing selected,
 * the type stays None and the keys stay Empty.
 */
using LormeNix.Management.Common.UI.Ribbons.Actions;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.UI.Services;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;

namespace LormeNix.Management.Projects.UI
{
	public sealed class SimpleProjectsActionContextProvider : IActionContextProvider
	{
		private readonly INavigationSelectionService _navigationSelectionService;

		private static readonly IDictionary<string, ActionContextType> _typeMap = new Dictionary<string, ActionContextType>
			{
				{"StructureModel",ActionContextType.Structure}
			};

		public SimpleProjectsActionContextProvider(INavigationSelectionService navigationSelectionService)
		{
			_navigationSelectionService = navigationSelectionService;
		}

		public ActionContext GetSingleContext()
		{
			return new ActionContext(GetContextType(), GetContextKeys());
		}

		public IEnumerable<ActionContext> GetMultipleContexts()
		{
			// Always returns exactly one context, the same one as for a single selection.
			return new[] { GetSingleContext() };
		}

		private ActionContextType GetContextType()
		{
			var type = ActionContextType.None;

			if (_navigationSelectionService.SelectedNavigationNode != null)
			{
				// GetObjectType maps an Entity Framework proxy type to its entity type, so proxies
				// still match "StructureModel". On a miss, TryGetValue sets type to the enum's
				// default value, not None.
				_typeMap.TryGetValue(ObjectContext.GetObjectType(_navigationSelectionService.SelectedNavigationNode.GetType()).Name, out type);
			}
			return type;
		}
		private ContextKeys GetContextKeys()
		{
			var keys = ContextKeys.Empty;
			if (_navigationSelectionService.SelectedNavigationNode != null)
			{
				keys = new ContextKeys(_navigationSelectionService.SelectedNavigationNode.DatabaseId, _navigationSelectionService.SelectedNavigationNode.Id);
			}
			return keys;
		}
	}
}
