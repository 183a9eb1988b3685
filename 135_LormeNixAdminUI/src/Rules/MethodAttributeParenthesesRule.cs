using System.Windows.Controls;

using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Administration.BusinessEntities.Calculations;

namespace LormeNix.Admin.UI.Rules
{
    /// <summary>
    /// Adds nothing to RuleBase.
    /// </summary>
    public class MethodAttributeParenthesesRule : RuleBase
    {
    }
}
