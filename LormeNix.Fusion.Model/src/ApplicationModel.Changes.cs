using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Fusion.Model
{
    /// <summary>
    /// How an entity came into the model: made under a parent on a screen (Add), or stored (Insert).
    /// </summary>
    public enum ChangedAction
    {
        Add,
        Insert,
    }

    /// <summary>
    /// An entity that came into the model, with the parent it was made under (null where none was named).
    /// </summary>
    public class ModelChangedEventArgs : EventArgs
    {
        public ModelChangedEventArgs(object entity, BaseEntity parent, ChangedAction action)
        {
            Entity = entity;
            Parent = parent;
            Action = action;
        }

        public object Entity { get; }

        public BaseEntity Parent { get; }

        public ChangedAction Action { get; }
    }

    public sealed partial class ApplicationModel
    {
        /// <summary>
        /// Raised when a screen tells the model of a new organization, block or other entity.
        /// </summary>
        public static event EventHandler<ModelChangedEventArgs> Changed;

        /// <summary>
        /// Tells the screens of an entity that came into the model; an entity of a kind the model
        /// lists (tracking point groups, labour work types, ...) joins its list once.
        /// </summary>
        public static void NotifyChanged(object entity, BaseEntity parent, ChangedAction action)
        {
            if (entity == null)
            {
                return;
            }

            var list = entity is BaseEntity baseEntity ? Instance.GetList(baseEntity) : null;
            if (list != null && !list.Contains(entity))
            {
                list.Add(entity);
            }

            Changed?.Invoke(Instance, new ModelChangedEventArgs(entity, parent, action));
        }
    }
}
