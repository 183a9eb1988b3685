using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessLogic;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Integration.Utilities
{
    /// <summary>
    /// Reads, writes and deletes truss files: in the suite's component-file store (the common
    /// TrussData business component, by id) and on disk (by path).
    /// </summary>
    public sealed class TrussAPI
    {
        public static TrussAPI Instance { get; } = new TrussAPI();

        private TrussAPI()
        {
        }

        public IList<BrokenRule> Write(WriteModes mode, byte[] blob, string location, Guid id)
        {
            var entity = new TrussData(id, new MemoryBlob(blob), location, Path.GetFileNameWithoutExtension(location), ContentType.Truss, SqlBinary.Null);
            switch (mode)
            {
                case WriteModes.Insert:
                    return Execute(TrussDataBC.CustomFunction.InsertComponentFile, new[] { entity }) ?? new List<BrokenRule>();
                case WriteModes.Update:
                    return Execute(TrussDataBC.CustomFunction.UpdateComponentFile, entity);
                case WriteModes.InsertOrUpdate:
                    return Execute(TrussDataBC.CustomFunction.InsertOrUpdateComponentFile, entity);
                default:
                    return new List<BrokenRule> { new BrokenRule("Invalid write mode: " + mode) };
            }
        }

        /// <summary>Writes the stored truss file with the given id to the given path.</summary>
        public IList<BrokenRule> Write(Guid id, string fullpath)
        {
            byte[] blob = null;
            Read(id, ref blob);
            if (blob == null)
            {
                return new List<BrokenRule> { new BrokenRule("Truss file not found: " + id) };
            }
            File.WriteAllBytes(fullpath, blob);
            return new List<BrokenRule>();
        }

        /// <summary>Reads the stored truss file with the given id; null when there is none.</summary>
        public void Read(Guid id, ref byte[] blob)
        {
            var entity = (TrussData)TransactionManager.DefaultInstance.Get(typeof(TrussData), id);
            blob = entity?.StreamContent?.ToArray();
        }

        /// <summary>Reads the stored truss with the given id as the library saved it.</summary>
        public void Read(Guid id, ref TLPersist persist)
        {
            byte[] blob = null;
            Read(id, ref blob);
            if (blob != null)
            {
                using (var stream = new MemoryStream(blob))
                {
                    persist = (TLPersist)new BinaryFormatter().Deserialize(stream);
                }
            }
        }

        public void Read(string fullpath, ref byte[] blob)
        {
            blob = File.ReadAllBytes(fullpath);
        }

        public IList<BrokenRule> Delete(Guid trussId)
        {
            return Delete(new[] { trussId });
        }

        public IList<BrokenRule> Delete(IEnumerable<Guid> trussIds)
        {
            return Execute(TrussDataBC.CustomFunction.DeleteComponentFile, trussIds);
        }

        /// <summary>
        /// Creates the truss file reader-writer of the suite's truss reader plug-in
        /// (LormeNix.ReaderWriters.Utilities.dll beside the program, as parts 185 and 287 load it);
        /// null when it is not there.
        /// </summary>
        public ITrussReaderWriter CreateTrussReaderWriter()
        {
            return PluginsManager.GetPluginsFromAssembly<ITrussReaderWriter>("LormeNix.ReaderWriters.Utilities.dll", PluginsManager.SearchFolder.Programs).FirstOrDefault();
        }

        private static IList<BrokenRule> Execute(TrussDataBC.CustomFunction function, object parameter)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<BrokenRule>, TrussData>(function, parameter);
        }
    }
}
