// Part of LormeNix.ProductionShared.Driver, which no part of the suite holds; written from its
// callers with only the members they use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace LormeNix.ProductionShared.Driver.Utilities.GeneralUtilities
{
    /// <summary>
    /// A record file that a machine driver reads: the whole text is read when it is opened. The
    /// records are written as XML, one element for each record under the file's root.
    /// </summary>
    public abstract class MachineFile
    {
        public string Text { get; private set; }

        /// <summary>Reads the file; 0 when it was read, 1 when it could not be.</summary>
        protected int OpenReadOnly(string fileName)
        {
            try
            {
                Text = File.ReadAllText(fileName);
                return 0;
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
            {
                return 1;
            }
        }

        public void Close()
        {
            Text = null;
        }

        /// <summary>The records of an open file under the named root, or null when its text holds none.</summary>
        internal List<T> ReadRecords<T>(string rootName)
        {
            if (Text == null)
            {
                return null;
            }

            try
            {
                var serializer = new XmlSerializer(typeof(List<T>), new XmlRootAttribute(rootName));
                using (var reader = new StringReader(Text))
                {
                    return (List<T>)serializer.Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }

    /// <summary>The records read from a record file.</summary>
    public abstract class RecordFile<T>
    {
        protected List<T> Records { get; private set; } = new List<T>();

        /// <summary>Reads the records of the open file; false, and none taken, when it holds none that can be read.</summary>
        protected bool Scan(MachineFile machineFile, string rootName)
        {
            var records = machineFile.ReadRecords<T>(rootName);
            if (records == null)
            {
                return false;
            }

            Records = records;
            return true;
        }
    }
}
