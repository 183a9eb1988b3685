/*
 * A named option group that holds truss group collections and keeps each child tied to the same
 * dialog parent. When the group is constructed and still empty, it is seeded with two
 * DisplayOptionTrussGroupCollection children, delivery first and then production. Add passes the
 * group's dialog parent to every incoming child that implements IOptionGroupedObject, and tags
 * truss collections that have no group type as production. SetDialogParent later pushes a new
 * parent down through every child, and RemoveTruss and Clone walk the children in their stored
 * order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    [Serializable]
    public class DisplayOptionGroup : DisplayPropertiesBase, IOptionGroupedObject
    {
        /// <summary>
        /// Starts as the empty string, which DisplayOptionGroupCollection.Add treats as unnamed, so
        /// a group built with the parameterless constructor receives a generated name when it is
        /// added there.
        /// </summary>
        private string name = "";
        /// <summary>
        /// The parent that is handed to every child on Add. It stays null when the parameterless
        /// constructor is used, so children seeded then get a null parent until SetDialogParent is
        /// called.
        /// </summary>
        private DisplayOptionGroupCollectionParent _dialogParent;
        #region Property: Name
        public string Name
        {
            get { return name; }
            set 
            {
                name = value; 
            }
        }
        #endregion

        /// <summary>
        /// No parent is stored yet, so the seeded delivery and production collections are created
        /// with a null parent.
        /// </summary>
        public DisplayOptionGroup()
        {
            AddSystemDefinedChildren();
        }

        public DisplayOptionGroup(string Name, DisplayOptionGroupCollectionParent DialogParent)
        {
            // Name and parent are stored before seeding, so the two seeded collections are created
            // with this parent.
            this.Name = Name;
            _dialogParent = DialogParent;

            AddSystemDefinedChildren();
        }

        public override void Add(IDisplayProperties properties)
        {
            DisplayOptionTrussGroupCollection trussGroupCollection = properties as DisplayOptionTrussGroupCollection;
            // A truss collection with no group type is stamped Production before it is stored, so
            // no untyped collection ends up in the group.
            if (trussGroupCollection != null && trussGroupCollection.HasGroupType == false)
            {//Add unknown display Truss Grouping Collections as production
                trussGroupCollection.GroupType = SystemTrussGroupingType.Production;
                // This passes the group's parent to the collection being added.
                ((IOptionGroupedObject)trussGroupCollection).SetDialogParent(_dialogParent);
                base.Add(trussGroupCollection);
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

        #region GroupTree

        private void AddSystemDefinedChildren()
        {
            DisplayOptionTrussGroupCollection deliveryCollection = null;
            DisplayOptionTrussGroupCollection productionCollection = null;

            // Seeding only happens on an empty group. Otherwise existing children are matched by
            // comparing their names with two localized strings.
            if (Count == 0)
            {  // Add the delivery group first.

                // Delivery is added before production, so a freshly seeded group holds delivery at
                // index 0 and production at index 1.
                deliveryCollection = new DisplayOptionTrussGroupCollection(SystemTrussGroupingType.Delivery, _dialogParent);
                Add(deliveryCollection);

                productionCollection = new DisplayOptionTrussGroupCollection(SystemTrussGroupingType.Production, _dialogParent);
                Add(productionCollection);
            }
            else
            {  // Grouped trusses already exist.  We need to acquire their DisplayTrussGroup objects for GUI interaction.
                foreach (DisplayOptionTrussGroupCollection childGroup in this)
                {
                    if (childGroup.Name == Strings.Text(Strings.ID._16255))
                        productionCollection = (DisplayOptionTrussGroupCollection)childGroup;
                    else if (childGroup.Name == Strings.Text(Strings.ID._16253))
                        deliveryCollection = (DisplayOptionTrussGroupCollection)childGroup;
                }
            }
        }

        /// <summary>
        /// Concatenates the lists returned by each child's RemoveTruss in child order. The result
        /// is empty when no child reports a removal.
        /// </summary>
        public List<DisplayGroupedEntityProperties> RemoveTruss(Daldaren.Interfaces.IEntityID truss)
        {
            List<DisplayGroupedEntityProperties> destinationList = new List<DisplayGroupedEntityProperties>();
            foreach (DisplayOptionTrussGroupCollection displayTrussGroupCollection in this)
            {
                destinationList.AddRange(displayTrussGroupCollection.RemoveTruss(truss));
            }
            return destinationList;
        }

        #endregion

        /// <summary>
        /// The status argument is not used; only hasOptions chooses between the two localized
        /// texts.
        /// </summary>
        public string GetStatusBarText(OptionGroupDialogStatus status, bool hasOptions)
        {
            if (hasOptions)
                return Strings.Text(Strings.ID._16428); 
            return Strings.Text(Strings.ID._16420); 
        }

        /// <summary>
        /// Cloned children go through Add, so each one receives this group's dialog parent.
        /// </summary>
        public override object Clone()
        {
            DisplayOptionGroup clone = new DisplayOptionGroup(Name, _dialogParent);

            foreach (IOptionGroupedObject item in this)
            {
                IOptionGroupedObject itemClone = item.Clone() as IOptionGroupedObject;
                clone.Add(itemClone);
            }

            return clone;
        }

        /// <summary>
        /// Replaces the stored parent first, so children added later also get it, then passes it on
        /// to every current child.
        /// </summary>
        public void SetDialogParent(DisplayOptionGroupCollectionParent dialogParent)
        {
            _dialogParent = dialogParent;
            foreach (IOptionGroupedObject item in this)
            {
                item.SetDialogParent(dialogParent);
            }
        }
    }
}
