namespace Daldaren.Entity
{
    /// <summary>
    /// A subassembly template as the entity holding it hands it out (IContainSubassemblyTemplate):
    /// the template with its members, sizes and settings.
    /// </summary>
    public interface ISubassemblyTemplateEx : ISubassemblyTemplate
    {
    }
}
