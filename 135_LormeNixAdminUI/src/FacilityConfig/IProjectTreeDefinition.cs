using System;

namespace LormeNix.Admin.UI.FacilityConfig
{
    /// <summary>
    /// A row of the facility's project tree configuration: a group (one level of the projects tree)
    /// or one of its label definitions.
    /// </summary>
    public interface IProjectTreeDefinition
    {
        string Name { get; }
    }
}
