/*
 * Declares a rule whose behavior comes entirely from LocalValidationRule; it adds no members.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Materials.View.Rules
{
    public class NameUniqueValidationRule : LocalValidationRule
    {

    }
}
