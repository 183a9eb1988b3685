using System;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// An abstract class to be used for entities which are cacheable.
	/// </summary>
	[Serializable]
	public abstract class CacheableEntity : BaseEntity, ICacheable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CacheableEntity"/> class.
		/// </summary>
		protected CacheableEntity() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="CacheableEntity"/> class with the specified Id.
		/// </summary>
		/// <param name="id">The CacheableEntity's unique identifier.</param>
		protected CacheableEntity(Guid id) : base(id) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="CacheableEntity" /> class with the specified
		/// Id and database Id.
		/// </summary>
		/// <param name="id">The CacheableEntity's unique identifier.</param>
		/// <param name="databaseId">The CacheableEntity's database identifier.</param>
		protected CacheableEntity(Guid id, long? databaseId) : base(id, databaseId) { }
	}
}
