/*
 * Rejects a set name that matches the name of another set under the same parent, ignoring case and
 * surrounding spaces. In the sets overview the sibling names come through the entity cache. In the
 * multiple-structure materials tree they come from the parent of the selected node.
 * IsSetNameUnique then compares the value against these names.
 */
namespace LormeNix.Projects.UI.Rules
{
  using System.Collections.Generic;
  using System.Globalization;
  using System.Windows.Controls;
  using LormeNix.Foundation.UI.Validation.Rules;
  using LormeNix.Infrastructure.Entity;
  using LormeNix.Projects.UI.Dialogs.AddMaterials;
  using LormeNix.Projects.UI.Sets;
  using ProductItemStructures = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

  public class CheckSetUniqueRule : RuleBase
  {
    public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
    {
      // The list stays empty when no context or parent is found, and an empty list lets any name
      // pass.
      var setNamesForComparison = new List<string>();

      var setsOverview = this.Context.DataSource as SetsOverviewViewModel;
      if (setsOverview != null)
      {
        // A set directly under a structure has the structure's Sets as siblings; otherwise the
        // parent set's SubSets are used. A set with neither parent has no siblings.
        IEnumerable<ProductItemStructures.Set> siblingSets = null;

        //  Set is a child of structure
        if (setsOverview.Set.IsChildOfStructure)
        {
          var setStructure = setsOverview.Controller.GetClonedEntity(EntityCacheFactory.Instance.GetCache<ProductItemStructures.Structure>().GetValue(setsOverview.Set.StructureId)) as ProductItemStructures.Structure;
          siblingSets = setStructure.Sets;
        }
        else
        {
          if (setsOverview.Set.SetParentId != null)
          {
            var set = setsOverview.Controller.GetClonedEntity(EntityCacheFactory.Instance.GetCache<ProductItemStructures.Set>().GetValue(setsOverview.Set.SetParentId.Value)) as ProductItemStructures.Set;
            siblingSets = set.SubSets;
          }
        }

        if (siblingSets != null)
        {
          foreach (ProductItemStructures.Set set in siblingSets)
          {
            // The set that Equals the edited one is left out, so its own unchanged name does not
            // count as a clash.
            if (!set.Equals(setsOverview.Set))
            {
              setNamesForComparison.Add(set.Name.Trim());
            }
          }
        }
      }
      else
      {
        var multipleStructureMaterialsViewModel = this.Context.DataSource as MultipleStructureMaterialsViewModel;
        if (multipleStructureMaterialsViewModel != null)
        {

          // In the tree the selected node's parent decides: a structure node or a set node gives
          // its Sets, while anything else, or no selection, gives none.
          IEnumerable<MultipleStructureMaterialSetDisplayModel> siblingSets = null;

          //  Set is a child of structure
          if (multipleStructureMaterialsViewModel.SelectedTreeNode?.Parent is MultipleStructureMaterialStructureDisplayModel structureModel)
          {
            siblingSets = structureModel.Sets;
          }
          else
          {
            if (multipleStructureMaterialsViewModel.SelectedTreeNode?.Parent is MultipleStructureMaterialSetDisplayModel setModel)
            {
              siblingSets = setModel.Sets;
            }
          }

          if (siblingSets != null)
          {
            foreach (MultipleStructureMaterialSetDisplayModel set in siblingSets)
            {
              if (!set.Equals(multipleStructureMaterialsViewModel.SelectedTreeNode))
              {
                setNamesForComparison.Add(set.Name.Trim());
              }
            }
          }
        }
      }

      // Both sides are trimmed, so "Frame " and "frame" clash.
      var setNameToCompare = value.ToString().Trim();

      if (this.IsSetNameUnique(setNameToCompare, setNamesForComparison))
      {
        return ValidationResult.ValidResult;
      }

      return new ValidationResult(false, this.Message);
    }

    /// <summary>
    /// Returns false on the first case-insensitive match; string.Compare with ignoreCase uses the
    /// current culture.
    /// </summary>
    private bool IsSetNameUnique(string setNameToCompare, IEnumerable<string> existingSetNames)
    {
      foreach (string setName in existingSetNames)
      {
        if (string.Compare(setName, setNameToCompare, ignoreCase: true) == 0)
        {
          return false;
        }
      }

      return true;
    }
  }
}
