using System;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Defines the interface for a class that stores entity objects assisting with interrelational identity resolution.
	/// </summary>
	public interface IReadOnlyEntityCache : IReadOnlyCache<Guid, BaseEntity>
	{
		/// <summary>
		/// Checks if the <see cref="EntityCache"/> contains an entry of basic type "type", <see cref="BaseEntity.Id"/> "key".
		/// </summary>
		/// <param name="type">Basic type of the key.</param>
		/// <param name="key">Key to check if it is present.</param>
		/// <returns>True if the key is present in this object.</returns>
		/// <exception cref="ArgumentException">If type does not derive from BaseEntity.</exception>
		/// <exception cref="ArgumentNullException">If entity was not passed.</exception>
		bool Contains(Type type, Guid key);

		/// <summary>
		/// Attempts to figure out if the argument entity is referenced in this cache.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		bool ContainsAnyReference(Guid key);

		/// <summary>
		/// Gets the current instance of <see cref="BaseEntity"/> with <see cref="BaseEntity.Id"/> "key".
		/// </summary>
		/// <param name="key">Original id of the instance.</param>
		/// <returns>Current instance of the entity.</returns>
		BaseEntity GetEntity(Guid key);

		/// <summary>
		/// Gets the current instance of <see cref="BaseEntity"/> with <see cref="BaseEntity.Id"/> "key" and type "T".
		/// </summary>
		/// <typeparam name="T">Type of the entity to retrieve.</typeparam>
		/// <param name="key">Original id of the entity.</param>
		/// <returns>Current instance of the entity.</returns>
		/// <exception cref="CacheMissException">If there is no entity with (key, typeof(T)) in this session.</exception>
		T GetEntity<T>(Guid key) where T : BaseEntity;

		/// <summary>
		/// Gets the current instance (handling any renames) of <see cref="BaseEntity"/> of type "type".
		/// </summary>
		/// <param name="type">Type of the entity to get.</param>
		/// <param name="key">Original id of the entity.</param>
		/// <returns>Current instance (handling any renames) of the <see cref="BaseEntity"/> entity.</returns>
		/// <exception cref="CacheMissException">If there is no entity with (key, type) in this session.</exception>
		BaseEntity GetEntity(Type type, Guid key);

		/// <summary>
		/// Gets the current instance of the <see cref="BaseEntity"/> with <see cref="BaseEntity.Id"/> "key". An exception is not thrown if there
		/// is no entity with this key - null is returned instead.
		/// </summary>
		/// <param name="key">Original id of the entity.</param>
		/// <param name="value"></param>
		/// <returns>True if an entity with this key exists in this session.</returns>
		/// <exception cref="ArgumentOutOfRangeException">If the "type" parameter does not derive from BaseEntity</exception>
		/// <exception cref="InvalidCastException">If the object retrieved with this id cannot be cast to type</exception>
		bool GetEntity(Guid key, out BaseEntity value);

		/// <summary>
		/// Gets the current instance of the entity with <see cref="BaseEntity.Id"/> "key". An exception is not thrown if there is no entity with this
		/// key - null is returned instead.
		/// </summary>
		/// <typeparam name="T">Type of the entity to retrieve.</typeparam>
		/// <param name="key">Id of the entity.</param>
		/// <param name="value"></param>
		/// <returns>True if an entity with this key exists in this session.</returns>
		/// <exception cref="ArgumentOutOfRangeException">If the "type" parameter does not derive from BaseEntity</exception>
		/// <exception cref="InvalidCastException">If the object retrieved with this id cannot be cast to type</exception>
		bool GetEntity<T>(Guid key, out T value) where T : BaseEntity;

		/// <summary>
		/// Gets the current instance of the <see cref="BaseEntity"/> of type "type". An exception is not thrown if there is no entity with this key - null is returned instead.
		/// </summary>
		/// <param name="type">Type of the entity to retrieve.</param>
		/// <param name="key">Id of the entity.</param>
		/// <param name="value"></param>
		/// <returns>True if an entity with this key exists in this session.</returns>
		bool GetEntity(Type type, Guid key, out BaseEntity value);
	}
}
