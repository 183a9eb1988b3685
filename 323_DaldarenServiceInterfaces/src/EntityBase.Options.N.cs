using Daldaren.ServiceInterfaces.Options;

namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityBase
    {
        /// <summary>
        /// Whether the entity is held by an option (directly or through its parents), where it is
        /// kept apart from the job's levels until the option is made active.
        /// </summary>
        public bool ContainedInOptions
        {
            get
            {
                for (IEntityParent p = Parent; p != null; p = (p as IEntity)?.Parent)
                {
                    if (p is IOption)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The level that holds the entity, found also for an entity held by an option: the
        /// search goes on from an option to the option container it belongs to (which stands on
        /// the level); null when neither way reaches a level.
        /// </summary>
        public BribeLio OptionSafeContainingLevel
        {
            get
            {
                IEntityParent p = Parent;
                while (p != null)
                {
                    if (p is BribeLio level)
                        return level;
                    IOption option = p as IOption;
                    if (option != null && option.OptionContainer != null && !ReferenceEquals(option.OptionContainer, option))
                    {
                        p = option.OptionContainer;
                        continue;
                    }
                    p = (p as IEntity)?.Parent;
                }
                return null;
            }
        }
    }
}
