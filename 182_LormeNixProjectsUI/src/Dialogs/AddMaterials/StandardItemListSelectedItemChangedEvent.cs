/*
 * Declares the Prism events that the standard item list input publishes. One carries the selected
 * list item together with a flag asking subscribers to move focus; the other is an add-all request
 * with empty arguments.
 */
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using System;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public class StandardItemListSelectedItemChangedEvent : Prism.Events.PubSubEvent<StandardItemListSelectedItemChangedEventArgs>
    {
    }

    public class StandardItemListSelectedItemChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Null when the cursor has stepped past the last item or nothing is selected.
        /// </summary>
        private readonly FacilityItemListItem _item;
        public FacilityItemListItem Item
        {
            get
            {
                return _item;
            }
        }

        private readonly bool _moveFocusToTargetControl;
        public bool MoveFocusToTargetControl
        {
            get
            {
                return _moveFocusToTargetControl;
            }
        }

        public StandardItemListSelectedItemChangedEventArgs(FacilityItemListItem item, bool moveFocusToTargetControl)
        {
            _item = item;
            _moveFocusToTargetControl = moveFocusToTargetControl;
        }
    }

    public class StandardItemListAddAllItemEvent : Prism.Events.PubSubEvent<StandardItemListAddAllItemEventArgs>
    {
    }

    public class StandardItemListAddAllItemEventArgs : EventArgs
    {

    }
}
