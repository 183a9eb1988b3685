using System;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Sets the calculated fields of an imported wall panel from its framing members (its child
    /// component items). Which fields the suite calculates is said only by the interface's doc
    /// ("totals cover every framing member"); the plainest reading taken here: the wall's sheathing
    /// sheets are those its members carry in all, and its shipping length and height are the
    /// largest of its own and its members'.
    /// </summary>
    public class ComponentItemFieldSetter : IComponentItemFieldSetter
    {
        public void SetCalculatedWallFields(ComponentItem wallComponentItem)
        {
            if (wallComponentItem == null)
            {
                throw new ArgumentNullException(nameof(wallComponentItem));
            }

            Component wall = wallComponentItem.Component;
            var members = wallComponentItem.ComponentItemsCollection
                .Where(child => child?.Component != null)
                .Select(child => child.Component)
                .ToList();
            if (wall == null || members.Count == 0)
            {
                return;
            }

            double memberSheets = members.Sum(member => member.NumberOfSheathingSheets);
            if (memberSheets > 0)
            {
                wall.NumberOfSheathingSheets = memberSheets;
            }

            wall.ShippingLength = Math.Max(wall.ShippingLength, members.Max(member => member.ShippingLength));
            wall.ShippingHeight = Math.Max(wall.ShippingHeight, members.Max(member => member.ShippingHeight));
        }
    }
}
