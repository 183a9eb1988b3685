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

        /// <summary>Adds each of the entities the collection does not hold yet (part 186 adds a floor panel's reportable entities so).</summary>
        public void AddUnique(System.Collections.Generic.IList<IEntity> entities)
        {
            foreach (IEntity entity in entities)
                AddUnique(entity);
        }
    }
}
