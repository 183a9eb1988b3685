/*
 * Builds a fixed table that maps dotted item-property paths under the management job-property
 * category to dotted component-item paths, for rewriting formula text. Each key and value is made
 * by joining resource strings with "." and the table is filled once in the constructor, then only
 * read through the exposed property. Three entries replace one path with a product of two paths,
 * with ply as the second factor.
 */
using System.Collections.Generic;
using Prism.Ioc;
using LormeNix.Administration.BusinessEntities;
using ProjectResource = LormeNix.ProjectManagement.Resources.Resource;
using CommonResource = LormeNix.Common.Resources.Resource;

namespace LormeNix.Admin.UI.Shared
{
    public class ReplaceFormulaPropertiesBuilder : IReplaceFormulaPropertiesBuilder
    {
        /// <summary>
        /// Keys are the old item paths and values the replacement text; Add throws if two keys
        /// resolve to the same string, so the resources in each key's last segment must all differ.
        /// </summary>
        private readonly Dictionary<string, string> _formulaPropertiesToReplace;

        /// <summary>
        /// Closes one bracketed path and opens the next with a multiplication: if a key appears as
        /// [key] in a formula, replacing it with "A] * [B" gives [A] * [B].
        /// </summary>
        private const string AdditionProperty = "] * [";

        public ReplaceFormulaPropertiesBuilder()
        {
            // Resource strings are read here, so keys and values use the resource values available
            // when the builder is created.
            _formulaPropertiesToReplace = new Dictionary<string, string>();
            // Item quantity maps directly to the component item's quantity.
            _formulaPropertiesToReplace.Add(
                string.Join(".", new string[] { CommonResource.FormulaPropertiesCategory_Management,
                    CommonResource.FormulaPropertiesCategory_JobProperties, CommonResource.Item_bo, CommonResource.ItemQuantity_Item_bo }),
                string.Join(".", new string[] { ProjectResource.ComponentItem_EntityName, ProjectResource.ComponentItem_Quantity }));

            _formulaPropertiesToReplace.Add(
                string.Join(".", new string[] { CommonResource.FormulaPropertiesCategory_Management, CommonResource.FormulaPropertiesCategory_JobProperties,
                    CommonResource.Item_bo, CommonResource.WorkStationName_Item_bo }),
                string.Join(".", new string[] { ProjectResource.ComponentItem_EntityName, ProjectResource.ComponentItem_AssemblyWorkstation }));

            // Setup quantity maps to the component item's price quantity rather than to a field of
            // the same name.
            _formulaPropertiesToReplace.Add(
                string.Join(".", new string[] { CommonResource.FormulaPropertiesCategory_Management, CommonResource.FormulaPropertiesCategory_JobProperties,
                    CommonResource.Item_bo, CommonResource.ItemSetupQuantity_Item_bo }),
                string.Join(".", new string[] { ProjectResource.ComponentItem_EntityName, ProjectResource.ComponentItem_PriceQuantity }));

            _formulaPropertiesToReplace.Add(
                string.Join(".", new string[] { CommonResource.FormulaPropertiesCategory_Management, CommonResource.FormulaPropertiesCategory_JobProperties, 
                    CommonResource.Item_bo, CommonResource.Ply_Item_bo }),
                string.Join(".", new string[] { ProjectResource.ComponentItem_EntityName, ProjectResource.Component_Ply }));

            // Shipping weight becomes the component item's weight times its ply.
            _formulaPropertiesToReplace.Add(
                string.Join(".", new string[] { CommonResource.FormulaPropertiesCategory_Management, CommonResource.FormulaPropertiesCategory_JobProperties,
                    CommonResource.Item_bo, CommonResource.ShippingWeight_Item_bo }),
                string.Join(".", new string[] { ProjectResource.ComponentItem_EntityName, ProjectResource.ComponentItem_Weight }) + AdditionProperty +
                    string.Join(".", new string[] { ProjectResource.ComponentItem_EntityName, ProjectResource.Component_Ply }));

            // Weight gets the same product as shipping weight, so both old paths end up as one
            // expression.
            _formulaPropertiesToReplace.Add(
                string.Join(".", new string[] { CommonResource.FormulaPropertiesCategory_Management, CommonResource.FormulaPropertiesCategory_JobProperties,
                    CommonResource.Item_bo, CommonResource.Weight_Item_bo }),
                string.Join(".", new string[] { ProjectResource.ComponentItem_EntityName, ProjectResource.ComponentItem_Weight }) + AdditionProperty +
                    string.Join(".", new string[] { ProjectResource.ComponentItem_EntityName, ProjectResource.Component_Ply }));

            // Work units are likewise multiplied by ply.
            _formulaPropertiesToReplace.Add(
                string.Join(".", new string[] { CommonResource.FormulaPropertiesCategory_Management, CommonResource.FormulaPropertiesCategory_JobProperties,
                    CommonResource.Item_bo, CommonResource.WorkUnit_Item_bo }),
                string.Join(".", new string[] { ProjectResource.ComponentItem_EntityName, ProjectResource.ComponentItem_WorkUnits }) + AdditionProperty +
                    string.Join(".", new string[] { ProjectResource.ComponentItem_EntityName, ProjectResource.Component_Ply }));
        }

        /// <summary>
        /// Returns the dictionary itself, typed as a read-only sequence, without copying it.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> FormulaPropertiesToReplace => _formulaPropertiesToReplace;
    }
}
