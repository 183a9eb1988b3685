using System;
using System.IO;

namespace Daldaren.Reflection
{
    /// <summary>
    /// Finds the suite's component assemblies by file name in the programs folder: the entity,
    /// properties and shared components, and others by a name pattern.
    /// </summary>
    public static class ReflectionHelper
    {
        private static string ProgramsFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// The assemblies in folder whose file names match searchPattern (e.g. "Entity*.dll").
        /// </summary>
        public static InstalledComponents FindComponents(string folder, string searchPattern)
        {
            if (!Directory.Exists(folder))
                return new InstalledComponents();
            return new InstalledComponents(Directory.GetFiles(folder, searchPattern));
        }

        /// <summary>
        /// The assemblies of the programs folder whose file names match searchPattern.
        /// </summary>
        public static InstalledComponents GetAllLikeNamedComponents(string searchPattern)
        {
            return FindComponents(ProgramsFolder, searchPattern);
        }

        public static InstalledComponents EntityComponents
        {
            get { return GetAllLikeNamedComponents("Entity*.dll"); }
        }

        public static InstalledComponents PropertiesComponents
        {
            get { return GetAllLikeNamedComponents("Properties*.dll"); }
        }

        public static InstalledComponents SharedComponents
        {
            get { return GetAllLikeNamedComponents("Shared.dll"); }
        }

        public static InstalledComponents ServiceManagerComponents
        {
            get { return GetAllLikeNamedComponents("ServiceManager.dll"); }
        }
    }
}
