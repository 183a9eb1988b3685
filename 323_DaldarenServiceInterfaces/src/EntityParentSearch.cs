namespace Daldaren.ServiceInterfaces
{
    public static class EntityParentSearch
    {
        /// <summary>
        /// The nearest entity above this one, through its parents, that is a T; null when none is.
        /// </summary>
        public static T FindParent<T>(this IEntity entity) where T : class
        {
            for (IEntityParent parent = entity.Parent; parent != null; parent = (parent as IEntity)?.Parent)
            {
                T found = parent as T;
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
