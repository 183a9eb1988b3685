/*
 * Top-level container of option groups for one grouping dialog, which names new groups, tracks
 * their edit state and passes its dialog parent to each child. A group added with an empty name
 * receives the first unique generated name, built from sequence settings that are looked up
 * through the dialog parent. InputOptionGroup and RemoveOptionGroup record their changes in each
 * group's PropertyState as Modified or Deleted. RemoveTruss, Clone and SetDialogParent walk the
 * child groups in their stored order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;

namespace Daldaren.Shared.DisplayProperties.Grouping
{

    [Serializable]
    public partial class DisplayOptionGroupCollection : DisplayGroupingContainer, IOptionGroupedObject
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used. The naming path in Add
        /// dereferences it, so it must be set before an unnamed group is added.
        /// </summary>
        [Browsable(false)] private DisplayOptionGroupCollectionParent _dialogParent;

        #region Property: Name
        /// <summary>
        /// Fixed localized text with no setter. DisplayPropertyName and DisplayPropertyTypeName
        /// return the same text.
        /// </summary>
        [Browsable(false)]
        public string Name=> Strings.Text(Strings.ID._16418);

        #endregion

        #region Property: DisplayPropertyName
        [Browsable(false)]
        public override string DisplayPropertyName=>Strings.Text(Strings.ID._16418);
        #endregion

        #region Property: DisplayPropertyTypeName
        [Browsable(false)]
        public override string DisplayPropertyTypeName=>Strings.Text(Strings.ID._16418);
        #endregion

        /// <summary>
        /// Starts as an empty list. The setter replaces the whole list reference.
        /// </summary>
        private List<OptionDetailListItem> _optionDetails = new List<OptionDetailListItem>();
        #region Property: OptionDetails
        [Browsable(false)]
        public List<OptionDetailListItem> OptionDetails
        {
            get { return _optionDetails; }
            set { _optionDetails = value; }
        }
        #endregion

        public DisplayOptionGroupCollection()
        {

        }

        public DisplayOptionGroupCollection(DisplayOptionGroupCollectionParent DialogParent)
            : base()
        {
            _dialogParent = DialogParent;
        }

        public override void Add(IDisplayProperties properties)
        {
            DisplayOptionGroup opttionGroup = properties as DisplayOptionGroup;
            // Only a name equal to "" triggers generated naming. A null name falls through to the
            // plain add below.
            if (opttionGroup != null && opttionGroup.Name == "")
            {
                // Force correct options group name
                int currentID = 0;
                string trialName = string.Empty;
                // Sequence style, start number and leading-zero setting come from the entry found
                // under this localized name in the parent's TrussGroupingPropertiesContainer.
                TrussGroupingProperties ps = _dialogParent.TrussGroupingPropertiesContainer.Find(Strings.Text(Strings.ID._16255)) as TrussGroupingProperties;
                // Tries ids 1 through Count+1. For example, with 2 groups present it tries 1, 2
                // and 3 and keeps the first name the parent reports as unique. If none is unique,
                // the group is not added.
                while (currentID <= this.Count)
                {
                    ++currentID;
                    trialName = DisplayTrussGrouping.CreateName(Strings.Text(Strings.ID._16430), currentID, ps.GroupSequenceBy, ps.GetGroupSequenceStartNum(), ps.GroupUseLeadingZero);
                    if (_dialogParent.ChildNameIsUnique(this, trialName))
                    {
                        // Parent and name are set before the group is stored, and the group is
                        // marked Modified right after.
                        opttionGroup.SetDialogParent(_dialogParent);
                        opttionGroup.Name = trialName;
                        base.Add(opttionGroup);
                        opttionGroup.PropertyState = DisplayPropertiesState.Modified;
                        break;
                    }
                }
            }
            else
            {
                IOptionGroupedObject groupedObject = properties as IOptionGroupedObject;
                if (groupedObject != null)
                {
                    groupedObject.SetDialogParent(_dialogParent);
                    base.Add(groupedObject);
                }
                else
                    base.Add(properties);
            }
        }

        public void InputOptionGroup(DisplayOptionGroup group, int index)
        {
            if (group != null)
            {
                // An index below Count inserts before that item. An index equal to Count goes
                // through Add, so naming applies. A larger index stores nothing but still marks
                // the group Modified.
                if (index < this.Count)
                {// Insert into collection before the selected item
                    this.Insert(index, group);
                }
                else if (index == this.Count)
                {  // Add to the end of the collection
                    this.Add(group);
                }
                group.PropertyState = DisplayPropertiesState.Modified;
            }
        }

        public void RemoveOptionGroup(DisplayOptionGroup group)
        {
            // Returns early when the group is not present, so its state is left untouched.
            if (!Contains(group))
                return;  // Our work here is done.

            // The Deleted state is set before removal, so the detached group object still carries
            // it.
            group.PropertyState = DisplayPropertiesState.Deleted;
            base.Remove(group);
        }

        /// <summary>
        /// The status argument is not used; only hasOptions chooses the text.
        /// </summary>
        public string GetStatusBarText(OptionGroupDialogStatus status, bool hasOptions)
        {
            if (hasOptions)
                return Strings.Text(Strings.ID._16426); 
            return Strings.Text(Strings.ID._16419); 
        }

        /// <summary>
        /// Gathers the entries removed by each child group, in child order, into one list.
        /// </summary>
        public List<DisplayGroupedEntityProperties> RemoveTruss(IEntityID truss)
        {
            List<DisplayGroupedEntityProperties> destinationList = new List<DisplayGroupedEntityProperties>();
            foreach (DisplayOptionGroup displayTrussGroup in this)
            {
                destinationList.AddRange(displayTrussGroup.RemoveTruss(truss));
            }
            return destinationList;
        }

        public override object Clone()
        {
            // The clone shares this container's dialog parent. Each cloned child is added through
            // Add, which passes that parent on.
            DisplayOptionGroupCollection clone = new DisplayOptionGroupCollection(_dialogParent);

            foreach (IOptionGroupedObject item in this)
            {
                IOptionGroupedObject itemClone = item.Clone() as IOptionGroupedObject;
                clone.Add(itemClone);
            }

            return clone;
        }

        public void SetDialogParent(DisplayOptionGroupCollectionParent dialogParent)
        {
            // Stored first so that later additions receive the new parent, then pushed to every
            // current child.
            _dialogParent = dialogParent;
            foreach (IOptionGroupedObject item in this)
            {
                item.SetDialogParent(dialogParent);
            }
        }
    }
}
