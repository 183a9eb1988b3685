namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Indicates the state of updating a <see cref="IBaseEntity"/> instance.
	/// </summary>
	public enum UpdatedEntityStatus
	{
		/// <summary>
		/// The entity has not been updated during update processes.
		/// </summary>
		EntityHasNotBeenModified = 0x00,

		/// <summary>
		/// The entity has been updated.
		/// </summary>
		EntityHasBeenUpdated = 0x01,

		/// <summary>
		/// The entity has been deleted.
		/// </summary>
		EntityHasBeenDeleted = 0x02,

		/// <summary>
		/// The entity is new and has been added.
		/// </summary>
		NewEntityHasBeenAdded = 0x03,

		/// <summary>
		/// Values are sequential, not bit flags: Deleted | Updated equals NewEntityHasBeenAdded.
		/// </summary>
		EntityHasBeenAddedToRelation = 0x04,

		EntityHasBeenRemovedFromRelation = 0x05,

		/// <summary>
		/// Used when the entity is absent from the batch load cache.
		/// </summary>
		EntityNotFoundInBatchLoadCache = 0x06,

	}
}
