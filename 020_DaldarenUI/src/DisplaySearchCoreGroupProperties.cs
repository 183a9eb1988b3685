/*
 * Wraps a set of core data-group keys for a property grid, with the container building one
 * read-only entry per key. Each entry shows only the key's group name and reports it as its
 * display name. With the second constructor, the caller's actions are copied onto every entry as
 * it is added. With the first constructor, entries are added without their actions being changed.
 * Both types take their grid captions from localized strings.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Daldaren.LocalizedStrings;

using LormeNix.DisplayProperties;

namespace Daldaren.UI
{
    #region DisplaySnVCoreGroupContainer

    internal class DisplaySnVCoreGroupContainer : PropertyGridListContainer
    {
        List<ObjectAction> _customParentActions;
        public DisplaySnVCoreGroupContainer(IEnumerable<ModelDataGroupKey> coreGroups)
        {
            Initialize();
            foreach (ModelDataGroupKey s in coreGroups)
            {
                DisplaySnVCoreGroupProperties d = new DisplaySnVCoreGroupProperties(s);
                Add(d);
            }
        }
        /// <summary>
        /// Entries built here carry exactly the caller's actions, in list order, and nothing else.
        /// </summary>
        public DisplaySnVCoreGroupContainer(IEnumerable<ModelDataGroupKey> coreGroups, List<ObjectAction> customActions)
        {
            Initialize();
            // Must come after Initialize, which replaces the field with an empty list; in the
            // other order every entry would get no actions.
            _customParentActions = customActions;
            foreach (ModelDataGroupKey s in coreGroups)
            {
                DisplaySnVCoreGroupProperties d = new DisplaySnVCoreGroupProperties(s);
                SetDefaultActions(d);
                Add(d);
            }
        }
        void Initialize()
        {
            _customParentActions = new List<ObjectAction>();
        }
        void SetDefaultActions(DisplaySnVCoreGroupProperties displayCustomGroup)
        {
            // Clearing first means an entry ends up holding only the parent actions, even if it
            // already had some.
            displayCustomGroup.Actions.Clear();
            foreach (ObjectAction customParentAction in _customParentActions)
            {
                displayCustomGroup.Actions.Add(customParentAction);
            }
        }

        #region Interface Properties

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            // The container uses its category caption as both its type name and its display name.
            get { return DisplayPropertyName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.SearchAndViewProvider_CoreGroupCategory); }
        }
        #endregion
    }
    #endregion

    #region DisplaySnVCoreGroupProperties
    internal class DisplaySnVCoreGroupProperties : DisplayPropertiesBase
    {
        #region Properties

        private ModelDataGroupKey _groupKey;

        [Browsable(false)]
        public ModelDataGroupKey GroupKey
        {
            get { return _groupKey; }
        }

        [SortHint(0)]
        [ReadOnly(true)]
        [LocCategory(Strings.ID.SearchAndViewProvider_DisplayCategory)]
        [LocDescription(Strings.ID.SearchAndViewProvider_CoreGroupProperty)]
        public string Name
        {
            // Read-only in the grid; the name can only change by building an entry around a
            // different key.
            get { return _groupKey.GroupName; }
        }
        #endregion
        #region Construction

        public DisplaySnVCoreGroupProperties(ModelDataGroupKey groupKey)
        {
            _groupKey = groupKey;
        }
        #endregion

        #region Interface Properties

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.SearchAndViewProvider_CoreGroupItem); }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            // The grid label of an entry is its group name, so two keys with the same name show
            // identically.
            get { return Name; }
        }
        #endregion
    }
    #endregion
}
