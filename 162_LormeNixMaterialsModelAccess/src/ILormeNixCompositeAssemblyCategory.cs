namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Marks a category of assemblies built from member materials (hanger and wall bracing assemblies); the inventory views manage these together.
    /// </summary>
    public interface ILormeNixCompositeAssemblyCategory
    {
    }
}
