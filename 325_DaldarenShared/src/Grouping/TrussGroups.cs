using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    /// <summary>
    /// A group of a truss grouping (a delivery, production or variant group): its name, its grouped
    /// entities and its sub-groups, as the framing model export (part 185) walks them. The option
    /// grouping's truss groups (<c>OptionTrussGroupDisplayBacking</c>) are groups; their files name it
    /// <c>LormeNix.Material.Model.Group</c>, which no part holds.
    /// </summary>
    [Serializable]
    public abstract class Group : PropertiesBase
    {
        private List<Group> _subGroups = new List<Group>();

        protected Group() : this(string.Empty)
        {
        }

        protected Group(string name)
        {
            Name = name;
        }

        /// <summary>
        /// A copy of the group: its name, a copy of each entity and sub-group.
        /// </summary>
        protected Group(Group source) : this(source.Name)
        {
            foreach (GroupedEntityProperties entity in source.AllEntities)
                Add(entity.CreateCopy());
            foreach (Group child in source.SubGroups)
                _subGroups.Add(child.CreateCopy());
        }

        public string Name { get; set; }

        /// <summary>
        /// Every entity the group holds, those of earlier versions of the design among them.
        /// </summary>
        public GroupedEntityProperties[] AllEntities
        {
            get { return this.OfType<GroupedEntityProperties>().ToArray(); }
        }

        public List<Group> SubGroups
        {
            get { return _subGroups ?? (_subGroups = new List<Group>()); }
        }

        /// <summary>
        /// The group as the grouping dialogs show it.
        /// </summary>
        public abstract DisplayGroup CreateDisplayProps();

        public abstract Group CreateCopy();

        public override void InitializeDefaultValues()
        {
        }
    }

    /// <summary>
    /// A named truss grouping: its groups, in order (an option's delivery or production grouping
    /// holds truss groups; an option group holds those groupings).
    /// </summary>
    [Serializable]
    public abstract class Grouping : PropertiesBase
    {
        protected string name;

        protected Grouping()
        {
        }

        protected Grouping(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// A copy of the grouping: its name and a copy of each group or grouping it holds.
        /// </summary>
        protected Grouping(Grouping source) : this(source.Name)
        {
            foreach (PropertiesBase item in source)
            {
                Group group = item as Group;
                Grouping grouping = item as Grouping;
                Add(group != null ? group.CreateCopy() : grouping != null ? grouping.CreateCopy() : item);
            }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public abstract Grouping CreateCopy();

        public override void InitializeDefaultValues()
        {
        }
    }

    /// <summary>
    /// The groupings of one kind (the option groups of a job), saved field by field with the job
    /// (<see cref="SerializeHelper"/>).
    /// </summary>
    [Serializable]
    public abstract class GroupingContainer : PropertiesBase, ISerializable
    {
        protected GroupingContainer()
        {
        }

        /// <summary>
        /// A copy of the container: a copy of each grouping it holds.
        /// </summary>
        protected GroupingContainer(GroupingContainer source)
        {
            foreach (Grouping grouping in source.OfType<Grouping>())
                Add(grouping.CreateCopy());
        }

        /// <summary>
        /// The container as the grouping dialogs show it.
        /// </summary>
        public abstract DisplayGroupingContainer CreateDisplayProps();

        public abstract GroupingContainer CreateCopy();

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        public override void InitializeDefaultValues()
        {
        }
    }

    /// <summary>
    /// The grouping containers of a job (the root of the option grouping).
    /// </summary>
    [Serializable]
    public class GroupingContainerList : PropertiesBase
    {
        public override void InitializeDefaultValues()
        {
        }
    }

    /// <summary>
    /// A group in the grouping dialogs: its grouped entities, each as it is shown.
    /// </summary>
    [Serializable]
    public abstract class DisplayGroup : DisplayPropertiesBase
    {
        private readonly Group _containedGroup;

        protected DisplayGroup()
        {
        }

        protected DisplayGroup(Group group)
        {
            _containedGroup = group;
            foreach (GroupedEntityProperties entity in group.AllEntities)
                Add(entity.CreateDisplayProps());
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _containedGroup;
        }
    }

    /// <summary>
    /// A grouping container in the grouping dialogs.
    /// </summary>
    [Serializable]
    public abstract class DisplayGroupingContainer : DisplayPropertiesBase
    {
        private readonly GroupingContainer _containedContainer;

        protected DisplayGroupingContainer()
        {
        }

        protected DisplayGroupingContainer(GroupingContainer container)
        {
            _containedContainer = container;
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _containedContainer;
        }
    }
}

// Imported by the option grouping's backing files (their grouping model, named there under this
// namespace, is above), and by OptionTrussGroupDisplayBacking; no part holds them.
namespace LormeNix.Material.Model { internal static class NamespaceMarker { } }
namespace Daldaren.Shared.Structures.V3DDWF { internal static class NamespaceMarker { } }
