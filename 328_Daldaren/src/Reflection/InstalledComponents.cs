using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Daldaren.Reflection
{
    /// <summary>
    /// A set of component assemblies (files) of the installed suite, searched for the types that
    /// implement or derive from a given type.
    /// </summary>
    public class InstalledComponents
    {
        private readonly List<string> _files = new List<string>();

        public InstalledComponents()
        {
        }

        public InstalledComponents(IEnumerable<string> files)
        {
            AddFiles(files);
        }

        public InstalledComponents(InstalledComponents components)
        {
            AddComponents(components);
        }

        public IEnumerable<string> Files
        {
            get { return _files; }
        }

        public void AddComponents(InstalledComponents components)
        {
            if (components != null)
                AddFiles(components._files);
        }

        private void AddFiles(IEnumerable<string> files)
        {
            foreach (string file in files)
            {
                if (!_files.Contains(file, StringComparer.OrdinalIgnoreCase))
                    _files.Add(file);
            }
        }

        /// <summary>
        /// The type of that full name in the first component holding it, or null. A file that is no
        /// loadable assembly is passed over.
        /// </summary>
        public Type FindType(string fullName)
        {
            foreach (string file in _files)
            {
                try
                {
                    Type type = Assembly.LoadFrom(file).GetType(fullName, false);
                    if (type != null)
                        return type;
                }
                catch (BadImageFormatException)
                {
                }
                catch (FileLoadException)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// The concrete public types of the components that are, implement or derive from
        /// baseType. A file that is no loadable assembly is passed over.
        /// </summary>
        public Type[] DiscoverAll(Type baseType)
        {
            List<Type> found = new List<Type>();
            foreach (string file in _files)
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                catch (FileLoadException)
                {
                    continue;
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                found.AddRange(types.Where(t => t.IsClass && !t.IsAbstract && IsOfKind(t, baseType)));
            }
            return found.ToArray();
        }

        /// <summary>
        /// Whether the type is, implements or derives from baseType; a type that can't be loaded (a
        /// field of a type the runtime lacks, as WPF's under Mono) is skipped as none.
        /// </summary>
        private static bool IsOfKind(Type type, Type baseType)
        {
            try
            {
                return baseType.IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }
    }
}
