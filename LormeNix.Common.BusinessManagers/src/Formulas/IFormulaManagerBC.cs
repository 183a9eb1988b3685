namespace LormeNix.Common.BusinessManagers.Formulas
{
    /// <summary>
    /// The contract under which the projects shell (part 182) registers the manager controller of
    /// formulas, <see cref="FormulaManagerBC"/>; no member is called through it yet.
    /// </summary>
    public interface IFormulaManagerBC
    {
    }
}
