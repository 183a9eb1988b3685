using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using Prism.Events;
using System;

namespace LormeNix.Common.UI.Events
{
	/// <summary>
	/// Contexts Open Tract Release Builder event.
	/// <see cref="TractReleaseBuilderEventArgs"/>
	/// </summary>
	public sealed class OpenTractReleaseBuilderEvent : PubSubEvent<TractReleaseBuilderEventArgs>
	{
	}

	/// <summary>
	/// Context the tract release builder event with additional data.
	/// </summary>
	public sealed class TractReleaseBuilderEventArgs : EventArgs
	{
		//Data Context for Tract Release Builder
		private readonly EntityKey _contextEntityKey;

		//Project Category to use for Tract Release Builder
		private readonly ApplicationSelectionListItem _projectCategory;

		//Id of the shell making the request.
		private readonly Guid _shellId;

		/// <summary>
		/// Context the <see cref="OpenTractReleaseBuilderEvent"/>.
		/// </summary>
		/// <param name="contextEntityKey"></param>
		/// <param name="projectCategory"></param>
		/// <param name="shellId"></param>
		public TractReleaseBuilderEventArgs(EntityKey contextEntityKey, ApplicationSelectionListItem projectCategory, Guid shellId)
		{
			_contextEntityKey = contextEntityKey;
			_projectCategory = projectCategory;
			_shellId = shellId;
		}

		public EntityKey ContextEntityKey
		{
			get { return _contextEntityKey; }
		}

		public ApplicationSelectionListItem ProjectCategory
		{
			get { return _projectCategory; }
		}

		public Guid ShellId
		{
			get { return _shellId; }
		}
	}
}
