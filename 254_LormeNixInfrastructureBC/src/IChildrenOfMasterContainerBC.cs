using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// Implemented to support children being retrieved by master container.
	/// </summary>
	public interface IChildrenOfMasterContainerBC
	{
		/// <summary>
		/// Gets the Ienumerable.
		/// </summary>
		/// <param name="dataReader">Database reader.</param>
		/// <param name="masterContainerType">Type of the master container to load children for.</param>
		/// <returns></returns>
		IEnumerable<EntitiesInMasterContainer> GetEntities(TypedDataReader dataReader, Type masterContainerType);

		/// <summary>
		/// Gets the parent types.
		/// </summary>
		/// <param name="masterContainerType">Master container containing the children.</param>
		/// <returns></returns>
		Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType);
	}
}
