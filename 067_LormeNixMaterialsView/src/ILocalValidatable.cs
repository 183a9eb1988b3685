/*
 * Implementers check a value against a RuleBase rule and return a bool.
 */
using System.Windows;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Materials.View
{
    public interface ILocalValidatable
    {
        bool DoLocalValidate(object value, RuleBase rule);
    }
}
