using System;

namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityBase
    {
        /// <summary>
        /// The label settings the entity's label is made from; null for an entity with no label
        /// settings of its own (kinds with labels, such as part 195's concrete, override it).
        /// </summary>
        public virtual Type LabelSettingsType
        {
            get { return null; }
        }

        /// <summary>
        /// The kind's name in labels: the entity's name unless the kind overrides it.
        /// </summary>
        public virtual string EntityLabelType
        {
            get { return EntityName; }
        }
    }

    public partial interface IEntityLabel
    {
        Type LabelSettingsType { get; }
    }
}
