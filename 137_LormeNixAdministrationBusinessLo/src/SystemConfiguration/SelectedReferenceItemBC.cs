/*
 * Builds selected-reference-item children from a reference item. Each gets a new id, the reference
 * item's id and object, and an order supplied by the caller. The first ItemValue depends on the
 * name type of the reference item: UpdateInternalDate and UpdateInternalTime start empty, and
 * every other type starts with the DummyVal constant.
 */
using System;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

using LormeNix.Administration.BusinessEntities.ApplicationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;

namespace LormeNix.Administration.BusinessLogic.SystemConfiguration
{
    /// <summary>
    /// Default Constructor Call for SelectedReferenceItemBC
    /// </summary>
    public class SelectedReferenceItemBC : ChildEntityBC<SelectedReferenceItem>
    {
        #region Private Properties
        private const string DummyVal = "NA";
        #endregion

        #region Methods
        /// <summary>
        /// A null referenceItem returns null instead of an item. A non-null one needs a non-null
        /// Name, because its ApplicationSelectionListItemType is read.
        /// </summary>
        public static SelectedReferenceItem CreateSelectedReferenceItem(ReferenceItem referenceItem, int itemOrder)
        {
            if (referenceItem != null)
            {
                SelectedReferenceItem newItem = new SelectedReferenceItem(Guid.NewGuid(), referenceItem.Id);
                newItem.ReferenceItem = referenceItem;
                newItem.ItemOrder = itemOrder;
                if (referenceItem.Name.ApplicationSelectionListItemType != ApplicationSelectionListItemType.UpdateInternalDate && referenceItem.Name.ApplicationSelectionListItemType != ApplicationSelectionListItemType.UpdateInternalTime)
                {
                    newItem.ItemValue = DummyVal;
                }
                else
                {
                    newItem.ItemValue = string.Empty;
                }                
                return newItem;
            }
            return null;
        }
        #endregion

    }
}
