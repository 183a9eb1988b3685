using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    /// <summary>
    /// A group of trusses (its members' grouped properties).
    /// </summary>
    [Serializable]
    public class TrussGroup : PropertiesBase
    {
        public TrussGroup()
        {
            Name = string.Empty;
        }

        public string Name { get; set; }

        public virtual DisplayTrussGroup CreateDisplayProps()
        {
            return new DisplayTrussGroup(this);
        }

        public override void InitializeDefaultValues()
        {
            Name = string.Empty;
        }
    }

    /// <summary>
    /// A group of trusses aligned with a master truss, whose place the group keeps.
    /// </summary>
    [Serializable]
    public class AlignedTrussGroup : TrussGroup
    {
        [NonSerialized]
        private IEntityID _masterTruss;

        public IEntityID MasterTruss
        {
            get { return _masterTruss; }
            set { _masterTruss = value; }
        }

        public override DisplayTrussGroup CreateDisplayProps()
        {
            return new DisplayAlignedTrussGroup(this);
        }
    }

    /// <summary>
    /// A grouping of trusses: its groups.
    /// </summary>
    [Serializable]
    public class TrussGrouping : PropertiesBase
    {
        public override void InitializeDefaultValues()
        {
        }
    }

    /// <summary>
    /// The groupings of aligned trusses.
    /// </summary>
    [Serializable]
    public class AlignedTrussGrouping : TrussGrouping
    {
        /// <summary>
        /// The name of a group: the grouping's sequence and the group's, as "2-3".
        /// </summary>
        public string CreateGroupName(int groupingSequence, int groupSequence, AlignedTrussGroup group)
        {
            return groupingSequence + "-" + groupSequence;
        }
    }

    /// <summary>
    /// A group of trusses in the dialogs: its grouped trusses.
    /// </summary>
    [Serializable]
    public class DisplayTrussGroup : DisplayPropertiesBase
    {
        public DisplayTrussGroup(TrussGroup group)
        {
            ContainedGroup = group;
            foreach (GroupedTrussProperties truss in group.OfType<GroupedTrussProperties>())
                Add(truss.CreateDisplayProps());
        }

        [Browsable(false)]
        public TrussGroup ContainedGroup { get; }

        public bool Contains(IEntityID truss)
        {
            return this.OfType<DisplayGroupedTrussProperties>().Any(t => t.ContainedProps.EntityReference == truss);
        }

        public IEnumerable<DisplayGroupedTrussProperties> GetAllTrussesWithLabel(string label)
        {
            return this.OfType<DisplayGroupedTrussProperties>().Where(t => t.ContainedProps.Name == label).ToList();
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedGroup;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return ContainedGroup.Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }

    [Serializable]
    public class DisplayAlignedTrussGroup : DisplayTrussGroup
    {
        public DisplayAlignedTrussGroup(AlignedTrussGroup group) : base(group)
        {
        }

        [Browsable(false)]
        public AlignedTrussGroup ContainedAlignedTrussGroup
        {
            get { return (AlignedTrussGroup)ContainedGroup; }
        }

        [Browsable(false)]
        public IEntityID MasterTruss
        {
            get { return ContainedAlignedTrussGroup.MasterTruss; }
        }
    }

    /// <summary>
    /// A truss grouping in the dialogs: its groups, and the rule of which trusses may move.
    /// </summary>
    [Serializable]
    public class DisplayTrussGrouping : DisplayPropertiesBase
    {
        public DisplayTrussGrouping(TrussGrouping grouping, TrussGroupingProperties groupingProperties)
        {
            ContainedProps = grouping;
            GroupingProperties = groupingProperties;
            foreach (TrussGroup group in grouping.OfType<TrussGroup>())
                Add(group.CreateDisplayProps());
        }

        [Browsable(false)]
        public TrussGrouping ContainedProps { get; }

        [Browsable(false)]
        public TrussGroupingProperties GroupingProperties { get; }

        /// <summary>
        /// Whether the selected trusses may move to another group; any may by default.
        /// </summary>
        public virtual bool IsPropsAllowedToMove(IList<DisplayGroupedEntityProperties> props)
        {
            return props != null && props.Count > 0;
        }

        /// <summary>
        /// The name of the id-th group (1 the first): the prefix and the sequence from the start
        /// number, as a number (with a leading zero below 10 when asked) or as letters (A … Z, AA …).
        /// </summary>
        public static string CreateName(string prefix, int id, GroupSequence sequenceBy, int startNum, bool useLeadingZero)
        {
            int value = startNum + id - 1;
            string sequence;
            if (sequenceBy == GroupSequence.Letter)
            {
                StringBuilder letters = new StringBuilder();
                for (int n = value; n > 0; n = (n - 1) / 26)
                    letters.Insert(0, (char)('A' + (n - 1) % 26));
                sequence = letters.ToString();
            }
            else
            {
                sequence = useLeadingZero && value >= 0 && value < 10 ? "0" + value : value.ToString();
            }
            return (prefix ?? string.Empty) + sequence;
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProps;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }

    /// <summary>
    /// A truss group of an option group's production or delivery grouping: its trusses.
    /// </summary>
    [Serializable]
    public class DisplayOptionTrussGroup : DisplayGroup, IOptionGroupedObject
    {
        private DisplayOptionGroupCollectionParent _dialogParent;

        public DisplayOptionTrussGroup()
        {
            Name = string.Empty;
        }

        /// <summary>
        /// The truss group of the option grouping's model (its backing), with its trusses.
        /// </summary>
        public DisplayOptionTrussGroup(OptionTrussGroupDisplayBacking group, DisplayOptionGroupCollectionParent dialogParent)
            : base(group)
        {
            Name = group.Name;
            _dialogParent = dialogParent;
        }

        public string Name { get; set; }

        /// <summary>
        /// The truss group collection that holds the group.
        /// </summary>
        [Browsable(false)]
        public DisplayOptionTrussGroupCollection Parent { get; internal set; }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Name ?? string.Empty; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Name ?? string.Empty; }
        }

        /// <summary>
        /// Moves the additional quantities of the trusses combined on the row into the row's own
        /// truss, so that the row's quantity is changed in one place.
        /// </summary>
        public static void CombineAdditionalQuantity(DisplayGroupedTrussProperties rowProps)
        {
            foreach (DisplayGroupedTrussProperties combined in rowProps.CombinedEntities)
            {
                rowProps.ContainedProps.AdditionalQuantity += combined.ContainedProps.AdditionalQuantity;
                combined.ContainedProps.AdditionalQuantity = 0;
            }
        }

        public List<DisplayGroupedEntityProperties> RemoveTruss(IEntityID truss)
        {
            List<DisplayGroupedEntityProperties> removed = new List<DisplayGroupedEntityProperties>();
            foreach (DisplayGroupedTrussProperties grouped in this.OfType<DisplayGroupedTrussProperties>().ToList())
            {
                if (grouped.ContainedProps.EntityReference == truss)
                {
                    Remove(grouped);
                    removed.Add(grouped);
                }
            }
            if (removed.Count > 0)
                PropertyState = DisplayPropertiesState.Modified;
            return removed;
        }

        public string GetStatusBarText(OptionGroupDialogStatus status, bool hasOptions)
        {
            return hasOptions ? Strings.Text(Strings.ID.optionGroupingStatus7) : Strings.Text(Strings.ID.optionGroupingStatus);
        }

        public void SetDialogParent(DisplayOptionGroupCollectionParent dialogParent)
        {
            _dialogParent = dialogParent;
        }

        public override object Clone()
        {
            DisplayOptionTrussGroup clone = new DisplayOptionTrussGroup { Name = Name, _dialogParent = _dialogParent };
            foreach (DisplayGroupedTrussProperties grouped in this.OfType<DisplayGroupedTrussProperties>())
                clone.Add(new DisplayGroupedTrussProperties((GroupedTrussProperties)grouped.ContainedProps.CreateCopy(), grouped));
            return clone;
        }
    }

    /// <summary>
    /// The production or delivery grouping of an option group: its truss groups.
    /// </summary>
    [Serializable]
    public class DisplayOptionTrussGroupCollection : DisplayPropertiesBase, IOptionGroupedObject
    {
        private DisplayOptionGroupCollectionParent _dialogParent;
        private SystemTrussGroupingType? _groupType;

        public DisplayOptionTrussGroupCollection(SystemTrussGroupingType groupType, DisplayOptionGroupCollectionParent dialogParent)
        {
            GroupType = groupType;
            _dialogParent = dialogParent;
        }

        [Browsable(false)]
        public bool HasGroupType
        {
            get { return _groupType.HasValue; }
        }

        [Browsable(false)]
        public SystemTrussGroupingType GroupType
        {
            get { return _groupType ?? SystemTrussGroupingType.Production; }
            set { _groupType = value; }
        }

        /// <summary>
        /// The command the host is to carry out on the collection (auto grouping).
        /// </summary>
        [Browsable(false)]
        public TrussGroupingCommand CurrentGroupingCommand { get; set; }

        [Browsable(false)]
        public string Name
        {
            get { return GetGroupNameFromType(GroupType); }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Name; }
        }

        /// <summary>
        /// The name of the grouping of that type, as its settings are found.
        /// </summary>
        public static string GetGroupNameFromType(SystemTrussGroupingType type)
        {
            return Strings.Text(type == SystemTrussGroupingType.Production ? Strings.ID._16255 : Strings.ID._16253);
        }

        /// <summary>
        /// Adds a truss group; one without a name gets the first free name of the grouping's
        /// sequence.
        /// </summary>
        public override void Add(IDisplayProperties properties)
        {
            DisplayOptionTrussGroup group = properties as DisplayOptionTrussGroup;
            if (group != null && string.IsNullOrEmpty(group.Name) && _dialogParent != null)
            {
                TrussGroupingProperties settings = _dialogParent.TrussGroupingPropertiesContainer?.Find(Name) ?? new TrussGroupingProperties(Name);
                for (int id = 1; id <= Count + 1; id++)
                {
                    string name = DisplayTrussGrouping.CreateName(string.Empty, id, settings.GroupSequenceBy, settings.GetGroupSequenceStartNum(), settings.GroupUseLeadingZero);
                    if (_dialogParent.ChildNameIsUnique(this, name))
                    {
                        group.Name = name;
                        break;
                    }
                }
            }
            if (group != null)
            {
                group.Parent = this;
                group.SetDialogParent(_dialogParent);
            }
            base.Add(properties);
        }

        public void InsertOptionTrussGroup(DisplayOptionTrussGroup group, int index)
        {
            if (group == null)
                return;
            if (index < Count)
            {
                Insert(index, group);
                group.Parent = this;
                group.SetDialogParent(_dialogParent);
            }
            else
            {
                Add(group);
            }
            group.PropertyState = DisplayPropertiesState.Modified;
        }

        public void RemoveOptionTrussGroup(DisplayOptionTrussGroup group)
        {
            if (!Contains(group))
                return;
            group.PropertyState = DisplayPropertiesState.Deleted;
            Remove(group);
            group.Parent = null;
        }

        public List<DisplayGroupedEntityProperties> RemoveTruss(IEntityID truss)
        {
            List<DisplayGroupedEntityProperties> removed = new List<DisplayGroupedEntityProperties>();
            foreach (DisplayOptionTrussGroup group in this.OfType<DisplayOptionTrussGroup>())
                removed.AddRange(group.RemoveTruss(truss));
            return removed;
        }

        public string GetStatusBarText(OptionGroupDialogStatus status, bool hasOptions)
        {
            return hasOptions ? Strings.Text(Strings.ID.optionGroupingStatus7) : Strings.Text(Strings.ID.optionGroupingStatus);
        }

        public void SetDialogParent(DisplayOptionGroupCollectionParent dialogParent)
        {
            _dialogParent = dialogParent;
            foreach (IOptionGroupedObject item in this.OfType<IOptionGroupedObject>())
                item.SetDialogParent(dialogParent);
        }

        public override object Clone()
        {
            DisplayOptionTrussGroupCollection clone = new DisplayOptionTrussGroupCollection(GroupType, _dialogParent) { CurrentGroupingCommand = CurrentGroupingCommand };
            foreach (DisplayOptionTrussGroup group in this.OfType<DisplayOptionTrussGroup>())
                clone.Add((DisplayOptionTrussGroup)group.Clone());
            return clone;
        }
    }

    /// <summary>
    /// Asks the quantity of the selected truss row (its additional quantity).
    /// </summary>
    public class ModifyQuantityDialog : System.Windows.Forms.Form
    {
        internal readonly System.Windows.Forms.NumericUpDown modifyQuantity;

        public ModifyQuantityDialog(DisplayOptionGroupCollectionParent parent)
        {
            modifyQuantity = new System.Windows.Forms.NumericUpDown { Minimum = 0, Maximum = 10000, Left = 12, Top = 12, Width = 120 };
            DisplayGroupedTrussProperties selected = parent.SelectedTrusses.FirstOrDefault();
            if (selected != null)
                modifyQuantity.Value = Math.Min(modifyQuantity.Maximum, selected.CombinedAdditionalQuantity);
            System.Windows.Forms.Button ok = new System.Windows.Forms.Button { Text = "OK", DialogResult = System.Windows.Forms.DialogResult.OK, Left = 12, Top = 44 };
            System.Windows.Forms.Button cancel = new System.Windows.Forms.Button { Text = "Cancel", DialogResult = System.Windows.Forms.DialogResult.Cancel, Left = 96, Top = 44 };
            Controls.Add(modifyQuantity);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(184, 80);
        }
    }
}
