namespace LormeNix.Reporting.FrameImageHelper.PropertyManagement
{
    /// <summary>The definition of a property whose value names another setting entity by its id.</summary>
    public class EntityPropertyDefinition : PropertyDefinition
    {
        public EntityPropertyDefinition(string name, System.Type entityType)
            : base(name)
        {
            EntityType = entityType;
        }

        /// <summary>The kind of setting entity that the property names.</summary>
        public System.Type EntityType { get; }

        public override BaseProperty CreateProperty(object value) => new EntityProperty(this, value as System.Guid?);
    }
}
