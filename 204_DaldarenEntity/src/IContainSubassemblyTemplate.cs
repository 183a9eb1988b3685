namespace Daldaren.Entity
{
    /// <summary>
    /// An entity built from a subassembly template of its own (a placed subassembly), which it
    /// hands out.
    /// </summary>
    public interface IContainSubassemblyTemplate
    {
        ISubassemblyTemplateEx ContainedTemplate { get; }
    }
}
