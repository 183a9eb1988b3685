/*
 * Describes one step of an option activation change: the kind of change, the option entity, a
 * progress count against a total, and read-only views of the entities being added, removed and
 * modified.
 */
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces.Options
{
	public class OptionStatusChangedEventArgs
	{
		private readonly ActivationChangeType changeType;
		private readonly IEntity optionEntity;

		private readonly int activationProgress;
		private readonly int activationCount;

		private readonly IReadOnlyCollection<IEntity> entitiesAdding;
		private readonly IReadOnlyCollection<IEntity> entitiesRemoving;
		private readonly IReadOnlyCollection<IEntity> entitiesModifying;

		public ActivationChangeType ChangeType
		{
			get { return changeType; }
		}

		public IEntity OptionEntity
		{
			get { return optionEntity; }
		}

		public int OptionActivationProgress
		{
			get { return activationProgress; }
		}

		public int OptionActivationCount
		{
			get { return activationCount; }
		}

		public bool IsFinalOptionActivation
		{
			// True only when progress equals count exactly, e.g. 3 of 3; with 2 of 3 it is false,
			// and a progress past the count never reads as final.
			get { return activationProgress == activationCount; }
		}

		public IReadOnlyCollection<IEntity> EntitiesAdding
		{
			get { return entitiesAdding; }
		}

		public IReadOnlyCollection<IEntity> EntitiesRemoving
		{
			get { return entitiesRemoving; }
		}

		public IReadOnlyCollection<IEntity> EntitiesModifying
		{
			get { return entitiesModifying; }
		}

		public OptionStatusChangedEventArgs(ActivationChangeType changeType,
			IEntity optionEntity,
			int optionProgress,
			int optionCount,
			List<IEntity> entitiesAdding,
			List<IEntity> entitiesRemoving,
			List<IEntity> entitiesModifying)
		{
			this.changeType = changeType;
			this.optionEntity = optionEntity;

			this.activationProgress = optionProgress;
			this.activationCount = optionCount;

			// AsReadOnly wraps the caller's lists without copying, so later changes to those lists
			// show through; a null list throws here.
			this.entitiesAdding = entitiesAdding.AsReadOnly();
			this.entitiesRemoving = entitiesRemoving.AsReadOnly();
			this.entitiesModifying = entitiesModifying.AsReadOnly();
		}
	}
}
