using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Daldaren.ServiceInterfaces;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The file exporters of the program's add-ins, found by the file they write (parts 020 and 329).
    /// </summary>
    public class FileExporterCollection : IEnumerable<IFileExporter>
    {
        private readonly List<IFileExporter> exporters;

        public FileExporterCollection(IEnumerable<IFileExporter> exporters)
        {
            this.exporters = exporters.ToList();
        }

        /// <summary>
        /// The first exporter whose extension is the file's (any case); null when none writes it.
        /// </summary>
        public IFileExporter FindExporterForFile(string fileName)
        {
            string extension = Path.GetExtension(fileName).TrimStart('.');
            return exporters.FirstOrDefault(exporter => string.Equals(exporter.SupportedFileExtension, extension, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<IFileExporter> GetEnumerator() => exporters.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// The file importers of the program's add-ins, found by the file they read (parts 020 and 332).
    /// </summary>
    public class FileImporterCollection : IEnumerable<Daldaren.Interfaces.IFileImporter>
    {
        private readonly List<Daldaren.Interfaces.IFileImporter> importers;

        public FileImporterCollection(IEnumerable<Daldaren.Interfaces.IFileImporter> importers)
        {
            this.importers = importers.ToList();
        }

        /// <summary>
        /// The first importer that reads the file's extension (any case); null when none reads it.
        /// </summary>
        public Daldaren.Interfaces.IFileImporter FindImporterForFile(string fileName)
        {
            string extension = Path.GetExtension(fileName).TrimStart('.');
            return importers.FirstOrDefault(importer => importer.SupportedFileExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase));
        }

        public IEnumerator<Daldaren.Interfaces.IFileImporter> GetEnumerator() => importers.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// The service manager's exchange with other programs' files (here, below IServices, which
    /// hands it out): the IFileExporter and IFileImporter
    /// classes, internal ones too, of the assemblies in an add-in folder, one instance each; and the
    /// mirrors (output plug-ins) beside the program.
    /// </summary>
    public class InteropServices
    {
        public InteropServices(string addInFolder)
        {
            FileExporters = new FileExporterCollection(FindClasses<IFileExporter>(addInFolder));
            FileImporters = new FileImporterCollection(FindClasses<Daldaren.Interfaces.IFileImporter>(addInFolder));
        }

        public FileExporterCollection FileExporters { get; }

        public FileImporterCollection FileImporters { get; }

        private RenreRioManager renreRioManager;

        /// <summary>
        /// The mirrors of the plug-in assemblies in the program's folder (part 020's Output menu and
        /// its saves), found on first use.
        /// </summary>
        public RenreRioManager RenreRioManager
        {
            get
            {
                return renreRioManager ?? (renreRioManager = new RenreRioManager(AppDomain.CurrentDomain.BaseDirectory));
            }
        }

        /// <summary>
        /// One instance of each concrete class of T with a constructor without parameters, in the
        /// folder's assemblies (only the files that takeFile takes, when given), by file name. A
        /// class whose constructor fails is left out, so that one faulty plug-in does not lose the
        /// others.
        /// </summary>
        internal static IEnumerable<T> FindClasses<T>(string folder, Func<string, bool> takeFile = null)
        {
            if (!Directory.Exists(folder))
            {
                yield break;
            }

            foreach (string file in Directory.GetFiles(folder, "*.dll").OrderBy(name => name, StringComparer.OrdinalIgnoreCase))
            {
                if (takeFile != null && !takeFile(file))
                {
                    continue;
                }

                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // The types that load stay usable; the others need assemblies that are not there.
                    types = e.Types.Where(type => type != null).ToArray();
                }
                catch (BadImageFormatException)
                {
                    // Not a managed assembly.
                    continue;
                }

                foreach (Type type in types)
                {
                    if (type.IsClass && !type.IsAbstract && typeof(T).IsAssignableFrom(type)
                        && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        object instance;
                        try
                        {
                            instance = Activator.CreateInstance(type, true);
                        }
                        catch (TargetInvocationException e)
                        {
                            System.Diagnostics.Trace.WriteLine(type.FullName + " was not made: " + e.InnerException?.Message);
                            continue;
                        }

                        yield return (T)instance;
                    }
                }
            }
        }
    }
}
