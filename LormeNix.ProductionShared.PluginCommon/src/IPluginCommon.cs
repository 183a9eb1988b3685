// Part of LormeNix.ProductionShared.PluginCommon, which no part of the suite holds; written from its
// callers with only the members they use.
namespace LormeNix.ProductionShared.PluginCommon
{
    /// <summary>What a production plug-in tells the program that loads it.</summary>
    public interface IPluginCommon
    {
        string Name { get; }

        PluginCategory Category { get; }

        string MajorVersion { get; }

        string Description { get; }

        /// <summary>Whether the plug-in is for standard member production, another kind, or a super plug-in.</summary>
        string Type { get; }

        /// <summary>The file the plug-in is loaded from.</summary>
        string FileName { get; }

        /// <summary>Blank, or the path of an icon file.</summary>
        string Icon { get; }
    }

    /// <summary>The kinds of production plug-in.</summary>
    public enum PluginCategory
    {
        Output,
        OutputFormat,
        OutputGenerator,
        StandardMemberProduction,
    }
}
