namespace Daldaren.Entity
{
    /// <summary>What the CDT output (part 103) reads of a wood wall (part 204's WoodWall holds it
    /// under the same name).</summary>
    public partial interface IWoodWall
    {
        /// <summary>The wall's rehab assembly groups: the members grouped to be built together,
        /// which the export writes as subassemblies and keeps out of the other groupings.</summary>
        System.Collections.Generic.List<Daldaren.ServiceInterfaces.IAssemblyGroup> AssemblyGroups { get; }
    }
}
