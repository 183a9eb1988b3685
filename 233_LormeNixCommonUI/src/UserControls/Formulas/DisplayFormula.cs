/*
 * Immutable display wrapper that pairs a required Formula with optional category, subcategory and
 * unit type lookup items.
 */
using System;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Common.UI.UserControls.Formulas
{
  public class DisplayFormula
  {
    private readonly Formula _formula;
    private readonly ApplicationSelectionListItem _category;
    private readonly ApplicationSelectionListItem _subcategory;
    private readonly ApplicationSelectionListItem _unitType;

    public Formula Formula
    {
      get { return _formula; }
    }

    public string FormulaName
    {
      // Cannot throw a null reference, because every constructor path rejects a null formula.
      get { return _formula.Name; }
    }

    public ApplicationSelectionListItem Category
    {
      get {return _category; }
    }

    public ApplicationSelectionListItem Subcategory
    {
      get { return _subcategory; }
    }

    public ApplicationSelectionListItem UnitType
    {
      get { return _unitType; }
    }

    /// <summary>
    /// Chains to the single-argument constructor, so the null check runs before the lookup items
    /// are stored.
    /// </summary>
    public DisplayFormula(Formula formula, ApplicationSelectionListItem category, ApplicationSelectionListItem subcategory, ApplicationSelectionListItem unitType) : this(formula)
    {
      _category = category;
      _subcategory = subcategory;
      _unitType = unitType;
    }

    public DisplayFormula(Formula formula)
    {
      if (formula == null)
      {
        throw new ArgumentNullException("formula");
      }

      _formula = formula;
    }

    public override string ToString()
    {
      // Uses the runtime type name and the formula's own ToString, for example "DisplayFormula - "
      // followed by the formula text.
      return string.Format("{0} - {1}", GetType().Name, _formula);
    }
  }
}
