using System.IO;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Persistence.Utilities;
using LormeNix.TrussBase;

namespace LormeNix.ReaderWriters.Utilities
{
    /// <summary>
    /// Reads and writes truss files (.tre, and the truss entries of a job file written without the
    /// design engine): the trusses one after another, each saved by the suite's binary formatter, as
    /// the design engine's truss reader-writer (part 301) reads them when it makes its own formatter.
    /// Reading hands on to that reader-writer. The file has no sections apart from its trusses, so
    /// there is nothing for the sections to skip.
    /// </summary>
    public class TrussDataReaderWriter : ITrussReaderWriter
    {
        private readonly LormeNix.TrussDesignEngine.TrussSerialization.TrussReaderWriter trussReaderWriter = new LormeNix.TrussDesignEngine.TrussSerialization.TrussReaderWriter();

        public ITrussList Read(string path)
        {
            using (var stream = new StreamReader(path))
            {
                return Read(stream);
            }
        }

        /// <summary>
        /// Design results don't travel with a truss in the file, so each truss read gets its design
        /// data and analysis model made again (empty, or from its lean summary), as a truss needs them.
        /// </summary>
        public ITrussList Read(StreamReader stream)
        {
            ITrussList trusses = trussReaderWriter.Read(stream.BaseStream);
            foreach (LormeNix.Truss.Truss truss in trusses)
            {
                truss.ReHydrateDesignDataBuilder(true);
            }
            return trusses;
        }

        public ITrussList Read(string path, TreSectionsToSkip treSectionsToSkip)
        {
            return Read(path);
        }

        public ITrussList Read(string name, StreamReader stream)
        {
            return Read(stream);
        }

        public void Write(ITrussList t, string path)
        {
            using (var stream = new StreamWriter(path))
            {
                Write(t, stream);
            }
        }

        public void Write(ITrussList t, StreamWriter stream)
        {
            stream.Flush();
            IFormatter formatter = BinaryFormatterFactory.Instance.CreateFormatter();
            foreach (ITruss truss in t)
            {
                formatter.Serialize(stream.BaseStream, truss);
            }
        }
    }
}
