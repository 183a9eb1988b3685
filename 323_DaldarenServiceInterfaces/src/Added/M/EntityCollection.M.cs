namespace Daldaren.ServiceInterfaces
{
    public partial class EntityCollection
    {
        /// <summary>Adds the entity unless the collection holds it already (part 204 gathers the walls to refabricate so).</summary>
        public void AddUnique(IEntity entity)
        {
            if (!Contains(entity))
                Add(entity);
        }
    }
}
