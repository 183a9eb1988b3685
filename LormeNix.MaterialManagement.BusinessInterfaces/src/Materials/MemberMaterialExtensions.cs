namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// What a member material is made of and its grade, by which the hanger data (part 037) groups
    /// the materials whose timber groups it looks up.
    /// </summary>
    public static class MemberMaterialExtensions
    {
        /// <summary>
        /// The species of a wood material, else the material's name.
        /// </summary>
        public static string GetMaterialOf(this IMemberMaterial material)
        {
            IWoodMaterial wood = material as IWoodMaterial;
            return wood != null ? wood.Species : material.Name;
        }

        /// <summary>
        /// The grade of a wood material, else an empty string.
        /// </summary>
        public static string GetMaterialGrade(this IMemberMaterial material)
        {
            IWoodMaterial wood = material as IWoodMaterial;
            return wood != null ? wood.Grade : string.Empty;
        }
    }
}
