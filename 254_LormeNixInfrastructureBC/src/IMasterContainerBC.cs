using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// Implemented by master container business controllers to retrieve entities based on a master container.
	/// </summary>
	public interface IMasterContainerBC
	{
		/// <summary>
		/// Returns a list of entities of which make up a master container. For example, the Project is a master container and calls this interface
		/// method calls the PartBC, WallTemplateBC and anything elses that implements IChildrenOfMasterContainerBC to return the entities associated
		/// with the Project.
		/// </summary>
		/// <param name="masterContainer">The entity of whom to return the data of.</param>
		/// <returns>An array of arrays, where each member array is a collection of each entity type.</returns>
		EntitiesInMasterContainer[] GetEntities(BaseEntity masterContainer);
	}
}
