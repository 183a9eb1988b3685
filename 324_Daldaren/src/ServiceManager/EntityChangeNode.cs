using System;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceManager
{
	/// <summary>
	/// One recorded change: the entity, what happened to it and how it changed, with the view and
	/// the primitives drawn for it. Two nodes are equal when they name the same entity, action and
	/// change type (UniqueEntityChangeCollection merges a repeat change only when they differ).
	/// </summary>
	public partial class EntityChangeNode : IEntityChange
	{
		public EntityChangeNode(IEntity entity, EntityAction action, EntityChangeType changeType)
		{
			EntityChanged = entity;
			ActionChanged = action;
			ChangeType = changeType;
		}

		public Guid EntityID => EntityChanged?.ID ?? Guid.Empty;

		public IEntity EntityChanged { get; }

		public EntityAction ActionChanged { get; }

		public EntityChangeType ChangeType { get; set; }

		public ViewType ViewType { get; set; }

		public GroupPrimitive PrimitiveBuffer { get; set; }

		/// <summary>
		/// The entity whose group holds this entity's primitives (Guid.Empty for a top-level entity).
		/// </summary>
		public Guid ParentID { get; set; }

		public override bool Equals(object obj)
		{
			return obj is EntityChangeNode other && ReferenceEquals(EntityChanged, other.EntityChanged)
				&& ActionChanged == other.ActionChanged && ChangeType == other.ChangeType;
		}

		public override int GetHashCode()
		{
			return (EntityChanged?.GetHashCode() ?? 0) ^ ActionChanged.GetHashCode();
		}
	}
}
