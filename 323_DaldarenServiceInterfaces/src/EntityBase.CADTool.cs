namespace Daldaren.ServiceInterfaces
{
    using Daldaren.Shared.DisplayProperties;

    public abstract partial class EntityBase
    {
        /// <summary>Whether the user may edit this entity; kinds that lock themselves override it.</summary>
        public virtual bool IsEditable
        {
            get { return true; }
        }

        /// <summary>Whether the options and menu items are offered for this entity.</summary>
        public virtual bool Optionable
        {
            get { return false; }
        }

        /// <summary>The selection filter category the entity is picked under.</summary>
        public virtual SelectionFilter SelectionCategory
        {
            get { return SelectionFilter.None; }
        }

        /// <summary>The child entities that layering goes through (none, unless a kind holds children).</summary>
        public virtual EntityCollection ChildEntitiesForLayering
        {
            get { return new EntityCollection(); }
        }
    }
}
