namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The news an entity's parent passes on up to the job (whose views show it): an entity was
    /// selected, replaced by another, or copied (part 204's consolidated material list items hand
    /// their labels' news on so).
    /// </summary>
    public partial interface IEntityParent
    {
        void EntitySelected(IEntity entity);

        void EntityReplaced(IEntity entityBeingReplaced, IEntity entityToReplaceWith);

        void EntityCopied(IEntity entityBeingCopied, IEntity copyOfEntity);
    }

    public abstract partial class EntityBase
    {
        /// <summary>An entity this one holds was selected: the news goes up to its parent.</summary>
        public virtual void EntitySelected(IEntity entity)
        {
            Parent?.EntitySelected(entity);
        }

        /// <summary>An entity this one holds was replaced by another: the news goes up to its parent.</summary>
        public virtual void EntityReplaced(IEntity entityBeingReplaced, IEntity entityToReplaceWith)
        {
            Parent?.EntityReplaced(entityBeingReplaced, entityToReplaceWith);
        }

        /// <summary>An entity this one holds was copied: the news goes up to its parent.</summary>
        public virtual void EntityCopied(IEntity entityBeingCopied, IEntity copyOfEntity)
        {
            Parent?.EntityCopied(entityBeingCopied, copyOfEntity);
        }
    }

    public partial class BribeLio
    {
        /// <summary>An entity of the level was selected: the level's job tells its views.</summary>
        public void EntitySelected(IEntity entity)
        {
            ContainingJob?.EntitySelected(entity);
        }

        /// <summary>An entity of the level was replaced: the news goes to the level's job.</summary>
        public void EntityReplaced(IEntity entityBeingReplaced, IEntity entityToReplaceWith)
        {
            ContainingJob?.EntityReplaced(entityBeingReplaced, entityToReplaceWith);
        }

        /// <summary>An entity of the level was copied: the news goes to the level's job.</summary>
        public void EntityCopied(IEntity entityBeingCopied, IEntity copyOfEntity)
        {
            ContainingJob?.EntityCopied(entityBeingCopied, copyOfEntity);
        }
    }
}
