/*
 * Prism pub/sub event that carries one entity Guid. Publishers raise
 * RefreshEntitiesNotIncludedInProductionGroupsAlertEvent with these args, and subscribers read
 * EntityId, which is fixed at construction.
 */
using Prism.Events;
using System;

namespace LormeNix.Common.UI.Events
{
	public sealed class RefreshEntitiesNotIncludedInProductionGroupsAlertEventArgs : EventArgs
	{
		private readonly Guid _entityId;

		public RefreshEntitiesNotIncludedInProductionGroupsAlertEventArgs(Guid entityId)
		{
			_entityId = entityId;
		}

		public Guid EntityId { get { return _entityId; } }
	}

	public sealed class RefreshEntitiesNotIncludedInProductionGroupsAlertEvent : PubSubEvent<RefreshEntitiesNotIncludedInProductionGroupsAlertEventArgs>
	{
	}
}
