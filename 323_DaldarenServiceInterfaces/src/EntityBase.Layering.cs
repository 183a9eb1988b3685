namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How an entity is put on a drawing layer: by default it follows the layer of the entity that
    /// holds it; an entity that can be layered by itself (a wood wall component) says so and names
    /// the entity whose layer it starts from.
    /// </summary>
    public abstract partial class EntityBase
    {
        public virtual bool CanLayerIndependently => false;

        public virtual IAttachToLayer ParentEntityForLayering => null;
    }
}
