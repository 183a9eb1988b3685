using System;
using System.Linq;

namespace LormeNix.PlugIn.PanelExportShared
{
    /// <summary>
    /// The writers of one kind (T, an abstract writer base) by file format version: every concrete
    /// writer class that derives from T in T's assembly (part 171's factory declares no members).
    /// </summary>
    public abstract class ObjectWriterFactory<T> where T : ObjectWriterBase
    {
        private readonly Type[] _writerTypes = typeof(T).Assembly.GetTypes()
            .Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract)
            .ToArray();

        /// <summary>
        /// The versions the writers write, in ascending order (the first is the dialog's default).
        /// </summary>
        public string[] GetAllVersions()
        {
            return _writerTypes.Select(t => NewWriter(t).Version).OrderBy(v => v, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// A new writer for the version, or null where no writer writes it.
        /// </summary>
        public T GetObjectWriter(string version)
        {
            return _writerTypes.Select(NewWriter).FirstOrDefault(w => w.Version == version);
        }

        private static T NewWriter(Type writerType)
        {
            return (T)Activator.CreateInstance(writerType);
        }
    }
}
