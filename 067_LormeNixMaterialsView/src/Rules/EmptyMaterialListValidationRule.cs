/*
 * Declares a rule whose behavior comes entirely from LocalValidationRule; it adds no members.
 */
using System.Windows.Controls;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Resources;

namespace LormeNix.Materials.View.Rules
{
    public class EmptyMaterialListValidationRule : LocalValidationRule
    {
    }
}
