using System;
using System.Linq;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The members of a custom beam's linear section template: its core member, a material row
    /// per member for the grid, and a copy of the selection with one member's material changed.
    /// </summary>
    public static class CustomLinearTemplateUtilities
    {
        public static LinearSectionMember GetCoreMemberProperties(LinearSectionTemplate template)
        {
            return template.Members.First(member => member.IsCore);
        }

        /// <summary>
        /// One row per member, named after it, showing its material; the handler hears each edit.
        /// </summary>
        public static DynamicDisplayProperties GetDynamicDisplayProperties(ILinearSectionTemplateProperties template, EventHandler<DynamicDisplayItemInfo.ItemValueChangedEventArgs> itemValueChanged)
        {
            DynamicDisplayProperties properties = new DynamicDisplayProperties(template.Name);
            foreach (LinearSectionMember member in template.Template.Members)
            {
                object value = member.Material;
                if (member.Material is DesignMaterialSelection designMaterial)
                    value = new DisplayDesignMaterialSelection(designMaterial, null, DisplayDesignMaterialSelection.MaterialSelectionDisplayType.DesignMaterialSelection, null);
                else if (member.Material is NonDesignMaterialSelection nonDesignMaterial)
                    value = new DisplayNonDesignMaterial(nonDesignMaterial, null);
                DynamicDisplayItemInfo item = new DynamicDisplayItemInfo(member.Name, member.Name, value);
                item.ItemValueChanged += itemValueChanged;
                properties.Items.Add(item);
            }
            return properties;
        }

        /// <summary>
        /// A copy of the selection whose member of that name takes the material; null when the
        /// template has no such member.
        /// </summary>
        public static LinearSectionTemplateSelection SetMaterial(LinearSectionTemplateSelection selection, string memberName, MaterialSelectionBase material)
        {
            if (selection?.SelectedTemplate?.Template == null || !selection.SelectedTemplate.Template.Members.Any(member => member.Name == memberName))
                return null;
            LinearSectionTemplateSelection copy = new LinearSectionTemplateSelection(selection);
            copy.SelectedTemplate.Template.Members.First(member => member.Name == memberName).Material = material;
            return copy;
        }
    }
}
