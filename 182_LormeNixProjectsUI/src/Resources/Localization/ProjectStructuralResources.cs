namespace LormeNix.Projects.UI.Resources.Localization
{
    /// <summary>
    /// The projects screens' texts of structural entities. The files import the class (and its
    /// namespace) and read none of its texts yet.
    /// </summary>
    public static class ProjectStructuralResources
    {
    }
}
