/*
 * Models one option group inside a grouping collection, holding truss group collections for the
 * system-defined Delivery and Production types. Building one by name seeds those two children,
 * while copying duplicates whatever children the source has. Contains and Remove forward an entity
 * ID to each child collection, and Remove can drop child collections that are left empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using LormeNix.Material.Model;
using System.Linq;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    [Serializable]
    public class OptionGroupDisplayBacking : Grouping
    {
        private OptionGroupCollectionParentDisplayBacking _optionGroupCollectionParentDisplayBacking;

        public OptionGroupCollectionParentDisplayBacking OptionGroupCollectionParent
        {
            get
            {
                return _optionGroupCollectionParentDisplayBacking;
            }
        }

        public OptionGroupDisplayBacking()
        {
        }

        /// <summary>
        /// AddSystemDefinedChildren runs after the parent is stored because the seeded children are
        /// built with that parent reference.
        /// </summary>
        public OptionGroupDisplayBacking(string name, OptionGroupCollectionParentDisplayBacking parentData)
            : base(name)
        {
            _optionGroupCollectionParentDisplayBacking = parentData;
            AddSystemDefinedChildren();
        }

        /// <summary>
        /// This skips the base copy constructor and sets the name field directly.
        /// AddSystemDefinedChildren is not called, so the copy's children are exactly CreateCopy
        /// results of the source's children, in the same order.
        /// </summary>
        protected OptionGroupDisplayBacking(OptionGroupDisplayBacking sourceGrouping)
        {
            _optionGroupCollectionParentDisplayBacking = sourceGrouping.OptionGroupCollectionParent;
            this.name = sourceGrouping.Name;
            foreach (OptionTrussGroupCollectionDisplayBacking col in sourceGrouping)
            {
                this.Add(col.CreateCopy());
            }
        }

        /// <summary>
        /// On a grouping with no children it adds Delivery, then Production, both tied to this
        /// grouping's parent. When children already exist it adds nothing and only matches them
        /// against the localized production and delivery names.
        /// </summary>
        private void AddSystemDefinedChildren()
        {
            OptionTrussGroupCollectionDisplayBacking delivery = null;
            OptionTrussGroupCollectionDisplayBacking production = null;
            if (this.Count == 0)
            { 
                delivery = new OptionTrussGroupCollectionDisplayBacking(SystemTrussGroupingType.Delivery, _optionGroupCollectionParentDisplayBacking);
                this.Add(delivery);
                production = new OptionTrussGroupCollectionDisplayBacking(SystemTrussGroupingType.Production, _optionGroupCollectionParentDisplayBacking);
                this.Add(production); 
            }
            else
            {
                foreach (OptionTrussGroupCollectionDisplayBacking col in this)
                {
                    if (col.Name == Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.productionGroup))
                    {
                        production = col;
                    }
                    else if (col.Name == Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.deliveryGroup))
                    {
                        delivery = col;
                    }
                }
            }
        }

        public override Grouping CreateCopy()
        {
            return new OptionGroupDisplayBacking(this);
        }

        /// <summary>
        /// Stops at the first child collection that reports the ID. Every child must be an
        /// OptionTrussGroupCollectionDisplayBacking for the foreach cast to succeed.
        /// </summary>
        public bool Contains(Interfaces.IEntityID entityId)
        {
            foreach (OptionTrussGroupCollectionDisplayBacking childGroup in this)
            {
                if (childGroup.Contains(entityId))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Remove(Interfaces.IEntityID entityId)
        {
            return Remove(entityId, false);
        }

        public bool Remove(Interfaces.IEntityID entityId, bool removeEmptyCollections)
        {
            bool removed = false;

            // Running from the end keeps RemoveAt(i) from skipping items. The same flag first lets
            // each child collection prune its own empty truss groups, and only then does this
            // level check the child's Count.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                OptionTrussGroupCollectionDisplayBacking childCollection = this[i] as OptionTrussGroupCollectionDisplayBacking;
                if (childCollection.Remove(entityId, removeEmptyCollections))
                {
                    removed = true;
                    if (removeEmptyCollections && childCollection.Count == 0)
                    {
                        this.RemoveAt(i);
                    }
                }

            }
            return removed;
        }

        private OptionGroupDisplayBacking(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
    }
}
