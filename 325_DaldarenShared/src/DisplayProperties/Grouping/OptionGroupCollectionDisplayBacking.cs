/*
 * Represents one option grouping collection at the top of a tree. Its children are
 * OptionGroupDisplayBacking items, which hold OptionTrussGroupCollectionDisplayBacking children,
 * which in turn hold OptionTrussGroupDisplayBacking groups of truss entries. Every level keeps a
 * reference to the same OptionGroupCollectionParentDisplayBacking, and the lower levels read the
 * properties container through it. Contains and Remove pass an entity ID down the tree level by
 * level, and Remove can prune children left empty on the way back up.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using System.Xml.Serialization;
using LormeNix.Material.Model;


namespace Daldaren.Shared.DisplayProperties.Grouping
{
    [Serializable]
    public class OptionGroupCollectionDisplayBacking :  GroupingContainer
    {
        /// <summary>
        /// This is the shared parent of the tree. The parameterless constructor leaves it null, and
        /// the copy constructor takes over the source's reference rather than copying the object.
        /// </summary>
        private OptionGroupCollectionParentDisplayBacking _optionGroupCollectionParentDisplayBacking;

        public OptionGroupCollectionParentDisplayBacking OptionGroupCollectionParent
        {
            get
            {
                return _optionGroupCollectionParentDisplayBacking;
            }
        }

        public OptionGroupCollectionDisplayBacking()
        {
         }

        public OptionGroupCollectionDisplayBacking(OptionGroupCollectionParentDisplayBacking parentData) : base()
        {
            _optionGroupCollectionParentDisplayBacking = parentData;
        }

        protected OptionGroupCollectionDisplayBacking(OptionGroupCollectionDisplayBacking sourceGroupingContainer) : base(sourceGroupingContainer)
        {
            _optionGroupCollectionParentDisplayBacking = sourceGroupingContainer.OptionGroupCollectionParent;
        }

        public override DisplayGroupingContainer CreateDisplayProps()
        {
            return new DisplayOptionGroupCollection(this);
        }

        public override GroupingContainer CreateCopy()
        {
            return new OptionGroupCollectionDisplayBacking(this);
        }

        /// <summary>
        /// The foreach casts every item, so all children must be OptionGroupDisplayBacking. It
        /// returns true at the first child that reports the ID, and false for an empty collection.
        /// </summary>
        public bool Contains(Interfaces.IEntityID entityId)
        {
            foreach (OptionGroupDisplayBacking childGroup in this)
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

        /// <summary>
        /// One flag controls pruning at both levels. Remove(id, true) drops emptied groups and
        /// emptied collections alike, while Remove(id) prunes nothing.
        /// </summary>
        public bool Remove(Interfaces.IEntityID entityId, bool removeEmptyCollections)
        {
            return Remove(entityId, removeEmptyCollections, removeEmptyCollections);
        }

        public bool Remove(Interfaces.IEntityID entityId, bool removeEmptyGroupings, bool removeEmptyGroups)
        {
            bool removed = false;

            // The loop runs from the last index down, so RemoveAt(i) only shifts items already
            // visited. Every child is tried, so the ID is removed from every child that lists it.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                OptionGroupDisplayBacking childCollection = this[i] as OptionGroupDisplayBacking;
                if (childCollection.Remove(entityId, removeEmptyGroups))
                {
                    removed = true;
                    // A child is pruned only when this call removed something from it and it is
                    // now empty; a child that was already empty stays.
                    if (removeEmptyGroupings && childCollection.Count == 0)
                    {
                        this.RemoveAt(i);
                    }
                }

            }
            return removed;
        }

        private OptionGroupCollectionDisplayBacking(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }
}
