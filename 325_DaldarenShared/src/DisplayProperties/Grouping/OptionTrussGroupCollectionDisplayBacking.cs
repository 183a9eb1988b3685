/*
 * Represents the Delivery or Production truss group collection within an option group, named from
 * its SystemTrussGroupingType through localized text. The static helpers map between that type and
 * its localized name and throw for anything else. TrussGroupingProperties uses the type-derived
 * name to find this collection's settings in the container held by the shared parent. Contains and
 * Remove forward an entity ID to each child truss group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using LormeNix.Material.Model;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    [Serializable]
    public class OptionTrussGroupCollectionDisplayBacking : Grouping
    {
        private OptionGroupCollectionParentDisplayBacking _optionGroupCollectionParentDisplayBacking;
        /// <summary>
        /// Only the typed and copy constructors set this; the parameterless constructor leaves it
        /// at the enum's default value.
        /// </summary>
        private SystemTrussGroupingType _groupType;

        public OptionGroupCollectionParentDisplayBacking OptionGroupCollectionParent
        {
            get { return _optionGroupCollectionParentDisplayBacking; }
        }

        public SystemTrussGroupingType GroupType
        {
            get { return _groupType; }
        }

        /// <summary>
        /// Unlike the other levels, this parameterless constructor creates its own parent, so
        /// TrussGroupingProperties has a container to search instead of a null parent.
        /// </summary>
        public OptionTrussGroupCollectionDisplayBacking()
        {
            _optionGroupCollectionParentDisplayBacking = new OptionGroupCollectionParentDisplayBacking();
        }

        protected OptionTrussGroupCollectionDisplayBacking(OptionTrussGroupCollectionDisplayBacking sourceGrouping)
            :base(sourceGrouping)
        {
            _groupType = sourceGrouping.GroupType;
            _optionGroupCollectionParentDisplayBacking = sourceGrouping.OptionGroupCollectionParent;
        }

        public OptionTrussGroupCollectionDisplayBacking(SystemTrussGroupingType type, OptionGroupCollectionParentDisplayBacking parentData) :
            base(GetGroupNameFromType(type))
        {
            _optionGroupCollectionParentDisplayBacking = parentData;
            _groupType = type;
        }

        /// <summary>
        /// The lookup key comes from GroupType, not from Name, so a change to Name does not change
        /// which properties are found.
        /// </summary>
        public TrussGroupingProperties TrussGroupingProperties
        {
            get
            {
                return this.OptionGroupCollectionParent.TrussGroupingPropertiesContainer.Find(OptionTrussGroupCollectionDisplayBacking.GetGroupNameFromType(GroupType));
            }
        }

        /// <summary>
        /// Only Production and Delivery are mapped; any other value reaches the ArgumentException.
        /// </summary>
        public static string GetGroupNameFromType(SystemTrussGroupingType type)
        {
            switch(type)
            {
                case SystemTrussGroupingType.Production:
                    return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.productionGroup);
                case SystemTrussGroupingType.Delivery:
                    return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.deliveryGroup);

            }
            throw new ArgumentException("System truss group type not defined.");
        }

        /// <summary>
        /// The name is compared with == against the current localized texts, which is an exact
        /// ordinal match. Text in a different case, or from another language's strings, throws
        /// ArgumentException.
        /// </summary>
        public static SystemTrussGroupingType GetGroupTypeFromName(string name)
        {
            if (name == Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.deliveryGroup))
            {
                return SystemTrussGroupingType.Delivery;
            }
            else if (name == Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.productionGroup))
            {
                return SystemTrussGroupingType.Production;
            }
            throw new ArgumentException("System truss group name is invalid.");
        }

        public override Grouping CreateCopy()
        {
            return new OptionTrussGroupCollectionDisplayBacking(this);
        }

        public bool Contains(Daldaren.Interfaces.IEntityID entityId)
        {
            foreach (OptionTrussGroupDisplayBacking childGroup in this)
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

            // Iterating backward keeps RemoveAt(i) from disturbing unvisited indices. Each child
            // truss group removes at most one matching entry per call, and with
            // removeEmptyCollections a truss group emptied by that removal is dropped.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                OptionTrussGroupDisplayBacking childCollection = this[i] as OptionTrussGroupDisplayBacking;
                if (childCollection.Remove(entityId))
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

        private OptionTrussGroupCollectionDisplayBacking(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
    }
}
