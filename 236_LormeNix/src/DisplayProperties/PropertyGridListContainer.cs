using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.DisplayProperties;
using System.Drawing;
using LormeNix.Infrastructure.ManagerBC;

using LormeNix.Settings;

namespace LormeNix.DisplayProperties {
    /// <summary>
    /// This class is designed to be the standard object for storing settings information
    /// in a format hierarchy.  It is designed to be the starting object for populating the PropertyGrid
    /// controls.  While it provides support for emphasized and simple lists they are typically used for research
    /// rather than display with the PropertyGrid.
    /// </summary>
    [Serializable]
    public class PropertyGridListContainer : CompositeDisplayProperties {
        private string containerName;
        private Image image;
        string displayImageID;
        [NonSerialized]
        private Dictionary<string, int> imageTypeLookup;

        bool appendCollectionCount = false;

        Dictionary<string,IDisplayPropertiesBaseEx> _uniqueNameLookup;
        NameChangedDelegate nameChangedCallback;
        [NonSerialized]
        bool renamingUniqueItem;

        [Browsable(false)]
        public string ContainerName {
            get {
                return this.containerName;
            }
            set {
                this.containerName = value;
            }
        }

        [Browsable(false)]
        public ArrayList ImageList {
            get {
                return this.images;
            }
        }

        [Browsable(false)]
        public ArrayList DisplayEmphasized {
            get {
                return this.emphasized;
            }
        }

        ArrayList images = new ArrayList();
		ArrayList emphasized = new ArrayList(); 

        public PropertyGridListContainer()
            : this( Strings.Text(PropertyStrings.SchemeTemplate_Default) ) {
        }

        public PropertyGridListContainer(string displayName) {
            this.containerName = displayName;
		}

        /// <summary>
        /// This is used to trigger the ok closed event for associated plugins.
        /// </summary>
        public void TriggerDialogCloseOK() {
            if(DialogCloseOK != null) {
                DialogCloseOK();
            }
        }


        [Browsable(false)]
        public Image DisplayImage {
            set {
                this.image = value;
            }
        }

        public override Image GetDisplayImage() {
            if(image == null) {
                return ApplicationDisplaySettings.PropertyFolderImage;
            } else {
                return image;
            }
        }

        [Browsable(false)]
        public string DisplayImageID {
            get {
                return this.displayImageID;
            }
            set {
                this.displayImageID = value;
            }
        }
        public override string GetDisplayImageID() {
            return this.displayImageID;
        }

        /// <summary>
        /// Iterates through this hierarchy search for uniquely typed images.  When an item
        /// is encountered that is a unique type then it is automatically added to the top-level
        /// images property and assigned its .ImageIndex value.
        /// </summary>
        public void BuildRootImageList() {
            // The lookup is not serialized, so after deserialization it is null and has to be
            // created here before the helper uses it.
            if(imageTypeLookup == null) {
                imageTypeLookup = new Dictionary<string, int>();
            } else {
                imageTypeLookup.Clear();
            }
            // Clearing the images together with the lookup keeps every stored index pointing into
            // the current list.
            images.Clear();

            this.BuildRootImageListHelper(this);

        }

        /// <summary>
        /// Recursive support method for BuildRootImageList.
        /// </summary>
        public void BuildRootImageListHelper(DisplayPropertiesBase dprops) {

            // Items with no explicit image ID share an image by key
            // "TypeName:DisplayPropertyTypeName", so two items of the same class and type name get
            // one image slot between them.
            string imageID = dprops.GetDisplayImageID();
            if(imageID == null) {
                string typeName = dprops.GetType().Name;
                imageID = string.Format("{0}:{1}", typeName, dprops.DisplayPropertyTypeName);
            }
            
            int imageIndex = dprops.ImageIndex;
            int currentImageIndex = -1;

            // The first item seen for a key decides the index for every later item with that key,
            // even if a later item would return a different image.
            if(imageTypeLookup.TryGetValue(imageID,out currentImageIndex)) {
                // already exists
                imageIndex = currentImageIndex;
            } else {
                // doesn't exist yet
                Image tgtImg = dprops.GetDisplayImage();
                // When the first item for a key has no image, its own existing ImageIndex is
                // stored under the key and reused for all later items with that key.
                if(tgtImg != null) {
                    imageIndex = this.ImageList.Add(tgtImg);
                }
                imageTypeLookup.Add(imageID, imageIndex);
            }
            dprops.ImageIndex = imageIndex;

            // Depth-first and pre-order, so a parent's image is registered before any of its
            // children's images.
            foreach(DisplayPropertiesBase cprops in dprops) {
                BuildRootImageListHelper(cprops);
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName {
            get {
                if(this.appendCollectionCount) {
                    return string.Format("{0} ({1})", this.containerName, this.Count);
                } else {
                    return this.containerName;
                }
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName {
            get {
                return this.containerName;
            }
        }


        public override PropertiesBase GetBaseProperties() {
            return null;
        }

        private PropertyGridListContainer FindParentContainer(DisplayPropertiesBase childItem, PropertyGridListContainer rootContainer) {

            PropertyGridListContainer parentContainer = null;

            // A nested container is searched before it is compared with the child, so the deepest
            // match wins, and a match inside a nested container stops the loop.
            foreach(DisplayPropertiesBase cdisp in rootContainer) {
                if(cdisp is PropertyGridListContainer) {
                    parentContainer = FindParentContainer(childItem, (PropertyGridListContainer)cdisp);
                    if(parentContainer != null) {
                        break;
                    }
                }
                // Compared by reference, so an equal but distinct object is not found.
                if( cdisp == childItem) {
                    parentContainer = rootContainer;
                    break;
                }
            }
            return parentContainer;
        }

        /// <summary>
        /// Uses a recursive search to find the container item that contains a specific item.
        /// </summary>
        public PropertyGridListContainer FindParentContainer(DisplayPropertiesBase childItem) {
            return FindParentContainer(childItem, this);
        }

        /// <summary>
        /// This is a basic implementation for finding a child container within this container.
        /// </summary>
        public DisplayPropertiesBase FindChild(string name) {
            DisplayPropertiesBase child = null;

            foreach(DisplayPropertiesBase cprops in this) {
                if(cprops.DisplayPropertyName == name) {
                    child = cprops;
                    break;
                }
            }

            return child;
        }

        /// <summary>
        /// Searches through this object for all unique Setting Categories.
        /// Returns an ordered list of all unique setting categories.
        /// This list can be used to create new PropertyGridListConainters and sort all
        /// child categories into their proper containers.
        /// </summary>
        /// <param name="recursive">Determines if the search should include all PropertyGridListContainer items in the hierarchy.</param>
        /// <returns>A complete list of uniquely defined setting categories</returns>
        public List<SettingCategory> GetAllUniqueSettingCategories(bool recursive) {
            // The key is the category itself, so duplicates are folded by SettingCategory
            // equality, and the first item seen with a category is the one kept.
            Dictionary<SettingCategory, IDisplayPropertiesCategorized> categories = new Dictionary<SettingCategory, IDisplayPropertiesCategorized>();

            Stack<PropertyGridListContainer> workingContainer = new Stack<PropertyGridListContainer>();

            workingContainer.Push(this);

            // search through the hierarchy
            while(workingContainer.Count > 0) {
                // Popping from a stack means nested containers are visited in last-pushed order,
                // but the result is sorted at the end, so visit order does not change the output.
                foreach(IDisplayProperties cdispProp in workingContainer.Pop()) {
                    SettingCategory cat = null;

                    if(cdispProp is IDisplayPropertiesCategorized) { 
                        cat = ((IDisplayPropertiesCategorized)cdispProp).SettingDefaultCategory;
                    }

                    if(cat != null && !categories.ContainsKey(cat)) {
                        categories.Add(cat, (IDisplayPropertiesCategorized)cdispProp);
                    }

                    if(recursive && cdispProp is PropertyGridListContainer) {
                        workingContainer.Push((PropertyGridListContainer)cdispProp);
                    }
                }
            }

            List<SettingCategory> orderedCategories = new List<SettingCategory>(categories.Keys);
            // The loop below depends on this order putting parent categories ahead of their
            // sub-categories, which rests on how SettingCategory compares.
            orderedCategories.Sort();

            return orderedCategories;
        }

        public Dictionary<SettingCategory, PropertyGridListContainer> CreateSettingCategories( List<SettingCategory> categories ) {
            Dictionary<SettingCategory, PropertyGridListContainer> containers = new Dictionary<SettingCategory, PropertyGridListContainer>();

            foreach(SettingCategory cat in categories) {
                // categories are ordered with base categories first.
                // sub-categories should already have there parents created

                if(!containers.ContainsKey(cat)) {
                    // Each category's path is walked from the root, so parts already created are
                    // reused and only the missing tail is added. For example, with A then A/B, A
                    // is created once and B is added under it.
                    PropertyGridListContainer currentContainer = this;

                    // Every level of the path is added to the dictionary, so a category such as
                    // A/B also yields containers for A.
                    IList<SettingCategory> nested = cat.GetNestedCategories();
                    foreach(SettingCategory c2 in nested) {
                        if(containers.ContainsKey(c2)) {
                            // this category already exists
                            currentContainer = containers[c2];
                            continue;
                        }

                        // this is a new category so create a new property container for it.
                        PropertyGridListContainer newCon = new PropertyGridListContainer(c2.CategoryName);

                        if(c2.CategoryImage != null) {
                            newCon.DisplayImage = c2.CategoryImage;
                        }

                        // add to the current container
                        currentContainer.Add(newCon);

                        // update this container to the new container
                        currentContainer = newCon;

                        // add to lookup
                        containers.Add(c2, newCon);
                    }
                }
            }

            return containers;
        }

        public void AddRangeCategorized(System.Collections.Generic.IEnumerable<IDisplayProperties> displaySettingCollection) {
            // first create a PropertyGridListContainer with all of the children in it
            PropertyGridListContainer tmpContainer = new PropertyGridListContainer();
            // The temporary container exists only to gather categories and is not kept. Items
            // added to it also go through its insert and add-range hooks.
            tmpContainer.AddRange(displaySettingCollection);
            // Get all of the unique setting categories associated with the scheme properties
            //      associated with this container.
            List<SettingCategory> cats = tmpContainer.GetAllUniqueSettingCategories(false);
            // With no categorized items, everything goes flat into this container and nothing is
            // sorted.
            if(cats.Count == 0) {
                // nothing to do just add the base container
                AddRange(displaySettingCollection);
            } else {
                // Create new containers for each unique type
                Dictionary<SettingCategory, PropertyGridListContainer> categories = CreateSettingCategories(cats);

                // loop through all of the children and sort them into their unique catorized or top level
                foreach(IDisplayProperties cdispProp in displaySettingCollection) {
                    PropertyGridListContainer targetContainer = this;
                    SettingCategory cat = null;

                    if(cdispProp is IDisplayPropertiesCategorized) { 
                        cat = ((IDisplayPropertiesCategorized)cdispProp).SettingDefaultCategory;
                    }

                    // if we encounter a categorized setting then get the proper container for it.
                    if(cat != null && categories.ContainsKey(cat)) {
                        targetContainer = categories[cat];
                    }

                    // finally add to the appropriate container.
                    targetContainer.Add(cdispProp);
                }

                // Only this container and the category containers just created are sorted.
                // Containers that already existed deeper in the tree are sorted only when they
                // appear among the new categories.
                this.Sort();

                // Sort all child containers by name
                foreach(PropertyGridListContainer childCon in categories.Values) {
                    childCon.Sort();
                }
            }

        }

        [Browsable(false)]
        public bool DefaultCollection_AppendCount {
            get {
                return appendCollectionCount;
            }
            set {
                appendCollectionCount = value;
            }
        }

        private Dictionary<string, IDisplayPropertiesBaseEx> UniqueNameLookup {
            get {
                if(_uniqueNameLookup == null) {
                    _uniqueNameLookup = new Dictionary<string, IDisplayPropertiesBaseEx>();
                }

                return _uniqueNameLookup;
            }
        }

        /// <summary>
        /// The stored key can differ from displayName when a collision forces a rename. When the
        /// item refuses the rename, nothing is stored and false is returned.
        /// </summary>
        private bool UpdateUniqueNameLookup(string displayName, IDisplayPropertiesBaseEx item) {
            bool allowChange = true;
            if( UniqueNameLookup.ContainsKey(displayName)) {
                // the display name is already taken
                displayName = DisplayPropertiesBase.CreateUniqueName(displayName, new ArrayList(UniqueNameLookup.Keys));

                // let the item know that the name has changed.  The change name will handle
                // name change callbacks too.
                allowChange = item.ChangeDisplayPropertyName(displayName);
            }
            if(allowChange) {
                UniqueNameLookup.Add(displayName, item);
            }

            return allowChange;
        }

        
        void ItemNameChangedHandler(string newName, string oldName) {
            // The entry is moved to the new key and may be renamed again if the new name collides.
            // The rename raises NameChanged once more, and this handler ignores that nested event.
            if(!renamingUniqueItem && defaultCollectionForceUniqueNames && (newName != null) && (oldName != null) && (oldName != newName) && UniqueNameLookup.ContainsKey(oldName)) {
                // This is a unique name value so we need to store it off
                IDisplayPropertiesBaseEx changedItem = UniqueNameLookup[oldName];
                UniqueNameLookup.Remove(oldName);

                renamingUniqueItem = true;
                try {
                    this.UpdateUniqueNameLookup(newName, changedItem);
                } finally {
                    renamingUniqueItem = false;
                }
            }
        }

        /// <summary>
        /// One cached delegate instance is kept so that a later -= removes the same handler that +=
        /// added.
        /// </summary>
        private NameChangedDelegate NameChangedCallbackInstance {
            get {
                if(nameChangedCallback == null) {
                    nameChangedCallback = new NameChangedDelegate(ItemNameChangedHandler);
                }

                return nameChangedCallback;
            }
        }


        bool defaultCollectionForceUniqueNames;
        /// <summary>
        /// If true then all display names of items in this collection/container will be unique
        /// from each other.
        /// </summary>
        [Browsable(false)]
        public bool DefaultCollectionForceUniqueNames {
            get {
                return defaultCollectionForceUniqueNames;
            }
            set {
                bool changed = defaultCollectionForceUniqueNames != value;
                defaultCollectionForceUniqueNames = value;

                // Turning this on registers current direct children, and turning it off clears the
                // lookup and unhooks them. Setting the current value again does nothing.
                if(changed) {
                    UniqueNameEnforcement_ToggleAllItems(this, value);
                }
            }
        }

        private void UniqueNameEnforcement_ItemAdd(IDisplayPropertiesBaseEx displayItemEx) {
            if(UpdateUniqueNameLookup(displayItemEx.DisplayPropertyName, displayItemEx)) {
                // only call add if the UpdateUniqueNameLookup has succeeded
                displayItemEx.NameChanged += NameChangedCallbackInstance;
            }
        }

        private void UniqueNameEnforcement_ItemRemove(IDisplayPropertiesBaseEx displayItemEx) {
            // The item is looked up by its current name. An item whose name was changed while
            // untracked is not found and stays subscribed.
            IDisplayPropertiesBaseEx tracked;
            if(UniqueNameLookup.TryGetValue(displayItemEx.DisplayPropertyName, out tracked) && object.ReferenceEquals(tracked, displayItemEx)) {
                UniqueNameLookup.Remove(displayItemEx.DisplayPropertyName);
                displayItemEx.NameChanged -= NameChangedCallbackInstance;
            }
        }

        private void UniqueNameEnforcement_ToggleAllItems(IEnumerable<IDisplayProperties> items, bool enable) {
            // The lookup is only cleared when it already exists, so disabling never creates one.
            if(!enable && _uniqueNameLookup != null) {
                UniqueNameLookup.Clear();
            }

            foreach(IDisplayProperties cprop in items) {
                IDisplayPropertiesBaseEx exProps = (cprop as IDisplayPropertiesBaseEx);
                if(exProps != null) {
                    if(enable) {
                        UniqueNameEnforcement_ItemAdd(exProps);
                    } else {
                        UniqueNameEnforcement_ItemRemove(exProps);
                    }
                }
            }
        }

        CollectionActionTypes defaultCollectionActions;
        [Browsable(false)]
        public CollectionActionTypes DefaultCollectionActions {
            get {
                return defaultCollectionActions;
            }
            set {
                if(value != defaultCollectionActions) {
                    // Only the New action is added to or removed from the container's own Actions.
                    // Copy and Delete are applied to the children only.
                    bool currValue = (defaultCollectionActions & CollectionActionTypes.New) == CollectionActionTypes.New;
                    bool newValue = (value & CollectionActionTypes.New) == CollectionActionTypes.New;

                    if(currValue != newValue) {
                        // check to see if we need to add the new/remove the button
                        if(!currValue & newValue) {
                            // add action
                            this.Actions.Add(this.DefaultCollectionAction_New);
                        } else if(currValue && !newValue) {
                            // remove action
                            for(int i = 0; i < this.Actions.Count; i++) {
                                // Compared by reference against the lazily created singleton
                                // action.
                                if(this.Actions[i] == this.DefaultCollectionAction_New) {
                                    this.Actions.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                    }

                    defaultCollectionActions = value;


                    // since we are changing the values then apply this to all the items in the hierarchy
                    this.DefaultActionsApplyAllChildren(this);
                }
            }
        }

        [Browsable(false)]
        public bool DefaultCollectionActionsEnabled {
            get {
                return defaultCollectionActions != 0;
            }
        }

        bool defaultCollectionAction_ParentValidatesActionAllowed;
        [Browsable(false)]
        public bool DefaultCollectionAction_ParentValidatesActionAllowed {
            get {
                return defaultCollectionAction_ParentValidatesActionAllowed;
            }
            set {
                defaultCollectionAction_ParentValidatesActionAllowed = value;
            }

        }

        Type defaultCollectionActionCreationType;
        [Browsable(false)]
        public Type DefaultCollectionActionCreationType {
            get {
                return defaultCollectionActionCreationType;
            }
            set {
                defaultCollectionActionCreationType = value;
            }
        }

        CollectionActionDeleteTypes defaultCollectionActionRemovalType;
        [Browsable(false)]
        public CollectionActionDeleteTypes DefaultCollectionActionRemovalType {
            get {
                return defaultCollectionActionRemovalType;
            }
            set {
                defaultCollectionActionRemovalType = value;
            }
        }

        ObjectAction defaultCollectionAction_New;
        protected ObjectAction DefaultCollectionAction_New {
            get {
                if(defaultCollectionAction_New == null) {
                    defaultCollectionAction_New = new ObjectAction(Strings.Text(PropertyStrings.SchemeTemplate_New),
                        (ActionType.Button | ActionType.ContextMenu), new ObjectActionTriggeredEventHandler(OnDefaultCollectionAction_New));
                    defaultCollectionAction_New.CommonOperation = CommonActionOperation.New;
                }
                return defaultCollectionAction_New;
            }
        }

        ObjectAction defaultCollectionAction_Copy;
        protected ObjectAction DefaultCollectionAction_Copy {
            get {
                if(defaultCollectionAction_Copy == null) {
                    defaultCollectionAction_Copy = new ObjectAction(Strings.Text(PropertyStrings.SchemeTemplate_Copy),
                        (ActionType.Button | ActionType.ContextMenu), new ObjectActionTriggeredEventHandler(OnDefaultCollectionAction_Copy));
                    defaultCollectionAction_Copy.CommonOperation = CommonActionOperation.Copy;
                }
                return defaultCollectionAction_Copy;
            }
        }

        ObjectAction defaultCollectionAction_Delete;
        protected ObjectAction DefaultCollectionAction_Delete {
            get {
                if(defaultCollectionAction_Delete == null) {
                    defaultCollectionAction_Delete = new ObjectAction(Strings.Text(PropertyStrings.SchemeTemplate_Delete),
                        (ActionType.Button | ActionType.ContextMenu), new ObjectActionTriggeredEventHandler(OnDefaultCollectionAction_Delete));
                    defaultCollectionAction_Delete.CommonOperation = CommonActionOperation.Delete;
                }
                return defaultCollectionAction_Delete;
            }
        }

        protected virtual bool DefaultAction_CheckItemValid(DisplayPropertiesBase item, CollectionActionTypes actionType) {
            bool errorOK = false;

            // An item's AllowedDefaultActions can veto the action before any other check runs.
            if(item is IDisplayPropertiesBaseEx && (((IDisplayPropertiesBaseEx)item).AllowedDefaultActions & actionType) != actionType) {
                // we should return false since the item has been marked as not being allowed.
                errorOK = false;
                return errorOK;
            }

            switch(actionType) {
                case CollectionActionTypes.New:
                    // New is offered only when a creation type has been set, since the handler
                    // needs it to build the object.
                    if(defaultCollectionActionCreationType != null) {
                        errorOK = this.DefaultCollectionAction_ParentValidatesActionAllowed ? DefaultAction_ValidateParentAllowsAction(item, actionType) : true;
                    }
                    break;
                case CollectionActionTypes.Copy:
                    if(item != null) {
                        errorOK = this.DefaultCollectionAction_ParentValidatesActionAllowed ? DefaultAction_ValidateParentAllowsAction(item, actionType) : true;
                    }
                    break;
                case CollectionActionTypes.Delete:
                    // Delete has no null check on item, unlike Copy.
                    errorOK = this.DefaultCollectionAction_ParentValidatesActionAllowed ? DefaultAction_ValidateParentAllowsAction(item, actionType) : true;
                    break;
            }

            return errorOK;
        }

        /// <summary>
        /// Handles the general functionality of insuring that an object has the default action(s)
        /// specified in the DefaultCollection_Actions property.
        /// </summary>
        protected virtual void DefaultActionsApply(DisplayPropertiesBase item) {
            if(item.Actions.Count > 0) {
                // The loop runs backwards so RemoveAt does not shift entries that have not been
                // visited yet. Removing first means actions are never added twice.
                for(int i=item.Actions.Count-1; i >= 0; i--) {
                    if(item.Actions[i] == this.DefaultCollectionAction_New) {
                        item.Actions.RemoveAt(i);
                    } else if(item.Actions[i] == this.DefaultCollectionAction_Copy) {
                        item.Actions.RemoveAt(i);
                    } else if(item.Actions[i] == this.DefaultCollectionAction_Delete) {
                        item.Actions.RemoveAt(i);
                    }
                }
            }

            if((defaultCollectionActions & CollectionActionTypes.New) != 0) {
                if(DefaultAction_CheckItemValid(item, CollectionActionTypes.New)) {
                    item.Actions.Add(this.DefaultCollectionAction_New);
                }
            }
            if((defaultCollectionActions & CollectionActionTypes.Copy) != 0) {
                if(DefaultAction_CheckItemValid(item, CollectionActionTypes.Copy)) {
                    item.Actions.Add(this.DefaultCollectionAction_Copy);
                }
            }
            if((defaultCollectionActions & CollectionActionTypes.Delete) != 0) {
                if(DefaultAction_CheckItemValid(item, CollectionActionTypes.Delete)) {
                    item.Actions.Add(this.DefaultCollectionAction_Delete);
                }
            }
        }

        protected virtual void DefaultActionsApplyAllChildren(System.Collections.Generic.IEnumerable<IDisplayProperties> items) {
            foreach(IDisplayProperties cprops in items) {
                if(cprops is DisplayPropertiesBase) {
                    DefaultActionsApply((DisplayPropertiesBase)cprops);
                }
            }
        }

        /// <summary>
        /// This support operation is designed to insure that the parent of the containing collection
        /// allows the associated operation.
        /// </summary>
        protected virtual bool DefaultAction_ValidateParentAllowsAction(DisplayPropertiesBase item,  CollectionActionTypes actionType) {
            if(actionType == CollectionActionTypes.Delete) {
                // we need to count the current non-deleted items.
                int activeNonDelete = 0;
                for(int i = 0; i < this.Count; i++) {
                    DisplayPropertiesBase cB = this[i] as DisplayPropertiesBase;
                    // Items already marked Deleted still sit in the collection under soft delete,
                    // so they are not counted.
                    if(cB != null && cB.PropertyState != DisplayPropertiesState.Deleted) {
                        ++activeNonDelete;
                    }
                    // Two active items are enough to decide, so counting stops there.
                    if(activeNonDelete > 1) {
                        // no need to count more
                        break;
                    }
                }

                // only allow the operation if there are 2 or more non-delete items.
                return activeNonDelete > 1;
            } else {
                return true;
            }

        }

        protected override void OnInsert(int index, IDisplayProperties value) {
            base.OnInsert(index, value);

            if(DefaultCollectionActionsEnabled) {
                // The cast throws when the inserted value is not a DisplayPropertiesBase.
                DefaultActionsApply((DisplayPropertiesBase)value);
            }

            // Duplicated display properties are left out of unique-name tracking, so they keep
            // their names.
            if(defaultCollectionForceUniqueNames && !(value is LormeNix.DisplayProperties.Utilities.DuplicatedDisplayProperties)) {
                IDisplayPropertiesBaseEx exValue = value as IDisplayPropertiesBaseEx;

                if(exValue != null) {
                    // Added to support ensuring unique names within collections.
                    UniqueNameEnforcement_ItemAdd(exValue);
                }
            }
        }

        protected override void OnAddRangeComplete(System.Collections.Generic.IEnumerable<IDisplayProperties> addedCollection) {
            base.OnAddRangeComplete(addedCollection);

            if(this.DefaultCollectionActionsEnabled) {
                this.DefaultActionsApplyAllChildren(addedCollection);
            }

            // Items added as a range are handled here rather than one by one, so their names are
            // made unique against the lookup in collection order.
            if(defaultCollectionForceUniqueNames) {
                this.UniqueNameEnforcement_ToggleAllItems(addedCollection, true);
            }

        }

        protected override void OnRemove(int index, IDisplayProperties value) {
            base.OnRemove(index, value);

            this.OnUniqueNameRemoved(value);
        }

        private void OnUniqueNameRemoved(IDisplayProperties value) {
            if(this.DefaultCollectionForceUniqueNames && (value is IDisplayPropertiesBaseEx)) {
                // if we are removing the item then we need to remove it from the unique name lookup
                this.UniqueNameEnforcement_ItemRemove((IDisplayPropertiesBaseEx)value);
            }

        }

        protected override void OnClear() {
            base.OnClear();

            if(DefaultCollectionForceUniqueNames) {
                // This runs after base.OnClear, so it enumerates the collection in its post-clear
                // state. The lookup is cleared anyway by the disable branch.
                UniqueNameEnforcement_ToggleAllItems(this, false);
            }
        }

        public event DefaultCollectionActionExecutedHandler DefaultCollectionActionExecuted;
        protected virtual void OnDefaultCollectionActionExecuted(IDisplayPropertiesBaseEx sourceItem, CollectionActionTypes actionType) {
            if(DefaultCollectionActionExecuted != null) {
                DefaultCollectionActionExecuted(this, sourceItem, actionType);
            }


            // Finally we need to apply the default actions to all sub items of this structure so that we update the other items.
            this.DefaultActionsApplyAllChildren(this);
        }

        protected virtual void OnDefaultCollectionAction_New(IDisplayProperties source, IDisplayProperties container) {
            if(defaultCollectionActionCreationType != null) {

                IDisplayPropertiesBaseEx newObject = null;
                try {
                    // Any constructor failure, or a type that does not implement the interface,
                    // leaves newObject null, and nothing happens.
                    newObject = Activator.CreateInstance(this.defaultCollectionActionCreationType) as IDisplayPropertiesBaseEx; // we should be able to cast this as the IDisplayPropertiesBaseEx interface
                } catch(Exception) {
                }

                if(newObject != null) {
                    DisplayPropertiesBase baseItem = (newObject as DisplayPropertiesBase);
                    if(baseItem != null) {
                        baseItem.InitializeDisplayDefaultValues();
                    }
                    newObject.PropertyState = DisplayPropertiesState.New;
                    // Adding goes through OnInsert, so default actions and unique naming are
                    // applied before the event fires.
                    this.Add(newObject);

                    this.OnDefaultCollectionActionExecuted(newObject, CollectionActionTypes.New);

                    this.TriggerItemAdded(newObject);
                }
            }
        }

        protected virtual void OnDefaultCollectionAction_Copy(IDisplayProperties source, IDisplayProperties container) {
            if((source is IDisplayPropertiesBaseEx) && (source is System.ICloneable)) {

                IDisplayPropertiesBaseEx newObject = (IDisplayPropertiesBaseEx)((ICloneable)source).Clone();
                // The rename happens before Add, so the "Copy of" name goes into the unique check,
                // which may add a suffix on top.
                newObject.ChangeDisplayPropertyName(Strings.Text(PropertyStrings.SchemeTemplate_Copyof) + newObject.DisplayPropertyName);

                newObject.PropertyState = DisplayPropertiesState.New;
                this.Add(newObject);

                this.OnDefaultCollectionActionExecuted(newObject, CollectionActionTypes.Copy);

                TriggerItemAdded(newObject);
            }
        }

        protected virtual void OnDefaultCollectionAction_Delete(IDisplayProperties source, IDisplayProperties container) {
            IDisplayPropertiesBaseEx deleteItem = source as IDisplayPropertiesBaseEx;
            if(deleteItem != null && this.Contains(deleteItem)) {
                // Items that are still New were never saved, so they are always removed. Other
                // items under soft delete stay in the list marked Deleted and are only dropped
                // from name tracking.
                if(this.DefaultCollectionActionRemovalType == CollectionActionDeleteTypes.Delete || deleteItem.PropertyState == DisplayPropertiesState.New) {
                    this.Remove(deleteItem);
                } else {
                    // Added to supoprt UniqueName collections
                    this.OnUniqueNameRemoved(deleteItem);
                }
                deleteItem.PropertyState = DisplayPropertiesState.Deleted;

                this.OnDefaultCollectionActionExecuted(deleteItem, CollectionActionTypes.Delete);

                this.TriggerItemDeleted(deleteItem);
            }
        }

        bool allowDuplicatedProperties;
        [Browsable(false)]
        public bool AllowDuplicatedProperties {
            get {
                return allowDuplicatedProperties;
            }
            set {
                if(allowDuplicatedProperties != value) {
                    // Duplicated entries are added or removed only when the flag actually changes,
                    // so repeated sets do not add them twice.
                    foreach(LormeNix.DisplayProperties.Utilities.DuplicatedDisplayProperties dispProp in this.duplicatedProps.Values) {
                        if(value) {
                            Add(dispProp);
                        } else {
                            Remove(dispProp);
                        }
                    }
                }
                allowDuplicatedProperties = value;
            }
        }

        internal override void OnDuplicatePropertyAdded(LormeNix.DisplayProperties.Utilities.DuplicatedDisplayProperties props) {
            base.OnDuplicatePropertyAdded(props);

            // Contains prevents a second copy when the duplicate is already listed.
            if(this.AllowDuplicatedProperties && !Contains(props)) {
                Add(props);
            }
        }
    }
}
