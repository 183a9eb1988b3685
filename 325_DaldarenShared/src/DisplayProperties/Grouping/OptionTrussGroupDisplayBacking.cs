/*
 * Holds one truss group, whose items include GroupedTrussProperties entries, each tied to an
 * entity. Contains and Remove find an entity by comparing each entry's EntityReference with == and
 * ignore items of other types. CompareTo orders groups by the ID of their first entity.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using LormeNix.Material.Model;
using Daldaren.Shared.Structures.V3DDWF;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    [Serializable]
    public class OptionTrussGroupDisplayBacking : Group, IComparable<OptionTrussGroupDisplayBacking>
    {
        private OptionGroupCollectionParentDisplayBacking _optionGroupCollectionParentDisplayBacking;

        public OptionGroupCollectionParentDisplayBacking OptionGroupCollectionParent
        {
            get
            {
                return _optionGroupCollectionParentDisplayBacking;
            }
        }

        public OptionTrussGroupDisplayBacking()
        {
        }

        public OptionTrussGroupDisplayBacking(string groupName, OptionGroupCollectionParentDisplayBacking parentData)
            : base(groupName)
        {
            _optionGroupCollectionParentDisplayBacking = parentData;
        }

        protected OptionTrussGroupDisplayBacking(OptionTrussGroupDisplayBacking sourceGroup)
            : base(sourceGroup)
        {
            _optionGroupCollectionParentDisplayBacking = sourceGroup.OptionGroupCollectionParent;
        }

        public override DisplayGroup CreateDisplayProps()
        {
            return new DisplayOptionTrussGroup(this, null);
        }

        public override Group CreateCopy()
        {
            return new OptionTrussGroupDisplayBacking(this);
        }

        /// <summary>
        /// Items that are not GroupedTrussProperties are skipped. The backward scan does not change
        /// the answer, only which match is reached first.
        /// </summary>
        public bool Contains(Interfaces.IEntityID entityId)
        {

            for (int i = this.Count - 1; i >= 0; i--)
            {
                GroupedTrussProperties listedTrussProps = this[i] as GroupedTrussProperties;
                if (listedTrussProps != null)
                {
                    if ((listedTrussProps.EntityReference == entityId))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes only the match nearest the end and returns at once. If the same entity is listed
        /// twice, one call leaves the earlier entry in place.
        /// </summary>
        public bool Remove(Interfaces.IEntityID entityId)
        {
            for (int i = this.Count - 1; i >= 0; i--)
            {
                GroupedTrussProperties listedTrussProps = this[i] as GroupedTrussProperties;
                if (listedTrussProps != null)
                {
                    if (listedTrussProps.EntityReference == entityId)
                    {
                        this.RemoveAt(i);
                        return true;
                    }
                }
            }
            return false;
        }

        private OptionTrussGroupDisplayBacking(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// A null argument, or an empty group on either side, gives 0, so such a group compares
        /// equal to every other group. Otherwise the result is the first EntIDs' own CompareTo: for
        /// example, first IDs 3 and 7 give 3.CompareTo(7), which is negative for integers, so this
        /// group sorts first.
        /// </summary>
        public int CompareTo(OptionTrussGroupDisplayBacking groupA)
        {
            if (groupA == null)
            {
                return 0;
            }
            else
            {
                if (AllEntities.Length == 0 || groupA.AllEntities.Length == 0)
                {
                    return 0;
                }
                return this.AllEntities[0].EntID.CompareTo(groupA.AllEntities[0].EntID);
            }
        }
    }
}
