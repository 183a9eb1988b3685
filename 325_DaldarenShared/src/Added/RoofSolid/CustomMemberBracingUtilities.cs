using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Keeps a member's custom bracing in line with its material.
    /// </summary>
    public static class CustomMemberBracingUtilities
    {
        /// <summary>
        /// An I-joist's edge bracing can't be chosen (the property grid shows it read-only): both
        /// edges go back to the default selection and lose their unbraced lengths. Other materials
        /// keep the user's choice.
        /// </summary>
        public static void UpdateBracingSelectionForMaterial(IMaterial material, CustomMemberBracingProperties bracing)
        {
            if (!(material is IJoistEWP) || bracing == null)
                return;
            bracing.TopBracingSelection = CustomBracingOptions.Length;
            bracing.BottomBracingSelection = CustomBracingOptions.Length;
            bracing.TopUnbracedLength = 0f;
            bracing.BottomUnbracedLength = 0f;
        }
    }
}
