using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The entity manager raises this deligate when properties on an element
    /// have changed
    /// </summary>
    /// <param name="entitiesUpdated">The list of entities of which the properties are changed</param>
    internal delegate void PropertiesUpdatedDeligate(EntityCollection entitiesUpdated);
}
