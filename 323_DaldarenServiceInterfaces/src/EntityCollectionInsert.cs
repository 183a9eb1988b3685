namespace Daldaren.ServiceInterfaces
{
    public partial class EntityCollection
    {
        /// <summary>Puts the entity at the given place, the entities from there on moving one back (part 204's wall orders its components so).</summary>
        public void Insert(IEntity entity, int index)
        {
            InnerList.Insert(index, entity);
        }
    }
}
