/*
 * Picks the template for a condition's left-hand attribute: the resource keyed
 * _attributeConditionAttributeComboBoxDataTemplate by default, or the one keyed
 * _attributeConditionAttributeTextBlockDataTemplate when the condition's VariableLeft is one of
 * the mappings listed under "JointChange" in ApplicationModel.ConditionAttributeMapping.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Fusion.Model;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    class AttributeConditionTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;

            var dataTemplateAttrCondileft = (DataTemplate)element.FindResource("_attributeConditionAttributeComboBoxDataTemplate");
            IList<ComponentDetailMapping> jointChangeNameList = new List<ComponentDetailMapping>();
            // A null item, no "JointChange" entry, or a VariableLeft that is not a
            // ComponentDetailMapping each keep the default template.
            if ( item != null
                && ApplicationModel.ConditionAttributeMapping.TryGetValue("JointChange", out jointChangeNameList)
                && ((ConditionBuilder)item).VariableLeft is ComponentDetailMapping
                && jointChangeNameList.Contains((ComponentDetailMapping)((ConditionBuilder)item).VariableLeft))
            {
                dataTemplateAttrCondileft = (DataTemplate)element.FindResource("_attributeConditionAttributeTextBlockDataTemplate");
            }

            return dataTemplateAttrCondileft;
        }
    }
}
