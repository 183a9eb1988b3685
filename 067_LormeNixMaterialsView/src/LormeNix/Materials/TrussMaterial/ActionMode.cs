using System.Data.SqlTypes;
using System.Linq;


namespace LormeNix.Materials.TrussMaterial
{
    /// <summary>
    /// None is 0, so it is the value an unset ActionMode field holds.
    /// </summary>
    public enum ActionMode
    {
        None = 0,
        /// <summary>
        /// Substitution, the not found materials are replaced automatically
        /// </summary>
        AutomaticallyFix = 1,
        /// <summary>
        /// Substitution, User will choose the replacement material via Main UI
        /// </summary>
        ManuallyFix = 2,
        /// <summary>
        /// Substitution, User will ignore the not found materials, use prices from model.
        /// </summary>
        Ignore = 3
    }
}
