/*
 * Lists user-defined data groups in a property grid and lets the user create, copy and delete
 * them. Initialize builds three shared actions: New is placed on the container, while Copy, Delete
 * and any caller-supplied actions go on every entry. The static handlers receive the clicked
 * object as context and the list as container, then build or remove entries. Added entries are
 * marked New and removed ones Deleted before the container raises its added or deleted
 * notification. The core-group list is handed to every entry, and new names are made unique
 * against the non-deleted names in the list.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;

using LormeNix.DisplayProperties;

namespace Daldaren.UI
{
    #region DisplaySnVCustomGroupContainer
    internal class DisplaySnVCustomGroupContainer : PropertyGridListContainer
    {
        /// <summary>
        /// Kept so that entries created later by New or Copy receive the same core-group list as
        /// the starting ones.
        /// </summary>
        IEnumerable<ModelDataGroupKey> _coreGroups;
        ObjectAction _newCustomGroup;
        ObjectAction _copyCustomGroup;
        ObjectAction _deleteCustomGroup;
        List<ObjectAction> _customParentActions;

        /// <summary>
        /// Caller-supplied actions stay empty here, so entries get only Copy and Delete.
        /// </summary>
        public DisplaySnVCustomGroupContainer(IEnumerable<ModelDataGroupKey> customGroups, IEnumerable<ModelDataGroupKey> coreGroups)
        {
            Initialize();
            _coreGroups = coreGroups;
            foreach (ModelDataGroupKey s in customGroups)
            {
                DisplaySnVCustomGroupProperties d = new DisplaySnVCustomGroupProperties(s, _coreGroups, this);
                SetDefaultActions(d);
                Add(d);
            }
        }
        public DisplaySnVCustomGroupContainer(IEnumerable<ModelDataGroupKey> customGroups, IEnumerable<ModelDataGroupKey> coreGroups, List<ObjectAction> customActions)
        {
            Initialize();
            // Set after Initialize, which would otherwise overwrite it with an empty list.
            _customParentActions = customActions;
            _coreGroups = coreGroups;
            foreach (ModelDataGroupKey s in customGroups)
            {
                DisplaySnVCustomGroupProperties d = new DisplaySnVCustomGroupProperties(s, _coreGroups, this);
                SetDefaultActions(d);
                Add(d);
            }
        }
        /// <summary>
        /// For New, the context is the container itself, since that action lives on the container's
        /// own Actions list.
        /// </summary>
        static void ActionHandler_NewCustomGroup(IDisplayProperties context, IDisplayProperties container)
        {
            DisplaySnVCustomGroupContainer dscr = context as DisplaySnVCustomGroupContainer;
            // The localized default name is made unique against the current names, so a second New
            // yields a different name from the first.
            DisplaySnVCustomGroupProperties displayCustomGroup = new DisplaySnVCustomGroupProperties(UniqueNameHelper.MakeUniqueNewName(Strings.Text(Strings.ID.SearchAndViewProvider_CustomGroupDefaultNewName), dscr.GetAllPropertyNames()), dscr._coreGroups, dscr);
            displayCustomGroup.PropertyState = DisplayPropertiesState.New;
            dscr.SetDefaultActions(displayCustomGroup);
            dscr.Add(displayCustomGroup);
            dscr.TriggerItemAdded(displayCustomGroup);
        }
        /// <summary>
        /// For Copy, the context is the entry clicked and the container is this list, so both casts
        /// rely on how SetDefaultActions attached the action.
        /// </summary>
        static void ActionHandler_CopyCustomGroup(IDisplayProperties context, IDisplayProperties container)
        {
            DisplaySnVCustomGroupProperties displayCustomGroup = context as DisplaySnVCustomGroupProperties;
            DisplaySnVCustomGroupContainer container2 = container as DisplaySnVCustomGroupContainer;
            
            string dataGroupName = UniqueNameHelper.MakeUniqueCopyName(displayCustomGroup.Name, container2.GetAllPropertyNames());
            // The copy keeps the source's GroupTypes and changes only the name.
            DisplaySnVCustomGroupProperties copyDisplayCustomGroup = new DisplaySnVCustomGroupProperties(new ModelDataGroupKey(displayCustomGroup.GroupKey.GroupTypes, dataGroupName), container2._coreGroups, container2);
            copyDisplayCustomGroup.PropertyState = DisplayPropertiesState.New;
            container2.SetDefaultActions(copyDisplayCustomGroup);
            container2.Add(copyDisplayCustomGroup);
            container2.TriggerItemAdded(copyDisplayCustomGroup);
        }

        static void ActionHandler_DeleteCustomGroup(IDisplayProperties context, IDisplayProperties container)
        {
            DisplaySnVCustomGroupProperties displayCustomGroup = context as DisplaySnVCustomGroupProperties;
            DisplaySnVCustomGroupContainer container2 = container as DisplaySnVCustomGroupContainer;
            // The state is set before removal so the deleted notification carries an entry already
            // marked Deleted.
            displayCustomGroup.PropertyState = DisplayPropertiesState.Deleted;
            container2.Remove(displayCustomGroup);
            container2.TriggerItemDeleted(displayCustomGroup);
        }

        private void Initialize()
        {
            _newCustomGroup = new ObjectAction(Strings.Text(Strings.ID.SearchAndViewProvider_NewCustomGroup), ActionType.ExecuteCommand, ActionHandler_NewCustomGroup);
            _copyCustomGroup = new ObjectAction(Strings.Text(Strings.ID.SearchAndViewProvider_CopyCustomGroup), ActionType.ExecuteCommand, ActionHandler_CopyCustomGroup);
            _deleteCustomGroup = new ObjectAction(Strings.Text(Strings.ID.SearchAndViewProvider_DeleteCustomGroup), ActionType.ExecuteCommand, ActionHandler_DeleteCustomGroup);
            // Only New sits on the container; Copy and Delete are attached per entry by
            // SetDefaultActions.
            Actions.Add(_newCustomGroup);
            _customParentActions = new List<ObjectAction>();
        }

        /// <summary>
        /// Returns the display names of every entry not marked Deleted; the unique-name helpers
        /// compare new names against this list.
        /// </summary>
        public ArrayList GetAllPropertyNames()
        {
            ArrayList res = new ArrayList();
            foreach (DisplayPropertiesBase s in this)
            {
                if (s.PropertyState != DisplayPropertiesState.Deleted)
                {
                    res.Add(s.DisplayPropertyName);
                }

            }
            return res;
        }
        /// <summary>
        /// Every entry gets Copy, then Delete, then the parent actions in order; the action objects
        /// are shared, not created per entry.
        /// </summary>
        private void SetDefaultActions(DisplaySnVCustomGroupProperties displayCustomGroup)
        {
            displayCustomGroup.Actions.Clear();
            displayCustomGroup.Actions.Add(_copyCustomGroup);
            displayCustomGroup.Actions.Add(_deleteCustomGroup);
            foreach (ObjectAction customParentAction in _customParentActions)
            {
                displayCustomGroup.Actions.Add(customParentAction);
            }
        }

        #region Interface Properties

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            // The container reports its category caption as both type name and display name.
            get { return DisplayPropertyName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.SearchAndViewProvider_CustomGroupCategory); }
        }

        #endregion
    }

    #endregion
}
