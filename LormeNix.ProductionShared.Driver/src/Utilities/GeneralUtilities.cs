// Part of LormeNix.ProductionShared.Driver, which no part of the suite holds; written from its
// callers with only the members they use.
using System;
using System.IO;
using System.Resources;

namespace LormeNix.ProductionShared.Driver.Utilities.GeneralUtilities
{
    /// <summary>Logging and resources of the conversion controls.</summary>
    public static class LormeNixUtilities
    {
        /// <summary>Writes the text as one line of the log file, after what it holds when appending.</summary>
        public static void WriteLogText(string logFileName, string text, bool append)
        {
            using (var writer = new StreamWriter(logFileName, append))
            {
                writer.WriteLine(text);
            }
        }

        /// <summary>The resource's text for the current UI culture; null where it holds no such key.</summary>
        public static string GetResourceString(ResourceManager resourceManager, string key)
        {
            return resourceManager.GetString(key);
        }
    }

    /// <summary>The kinds of member in the cutting and assembly record files.</summary>
    public enum MemberType
    {
        Post,
        Storey,
        CompoundMember,
    }

    /// <summary>The kinds of assembly in the assembly record files.</summary>
    public enum AssemblyType
    {
        Truss,
        Panel,
    }

    /// <summary>The end of a member a cut is made at.</summary>
    public enum MemberEnd
    {
        End1,
        End2,
    }

    /// <summary>The face of a member a feature is made on.</summary>
    public enum Face
    {
        Top,
        Bottom,
        Front,
        Back,
        Left,
        Right,
    }
}
