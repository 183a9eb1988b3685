using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Daldaren.Interfaces;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.Utilities;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.Libraries.Utilities;

namespace Daldaren.ServiceManager.TrussLibraries
{
    /// <summary>
    /// The truss libraries of a facility (parts 020, 185 and 332's macro steps): a library file's
    /// trusses imported into the facility's library store, a library removed from it, and the names
    /// of libraries kept in a file outside the store (an external library is named by its file).
    /// The store is the library manager's (SQL Server through part 034's TrussLibraryManagerBC).
    /// </summary>
    public partial class TrussLibraryUtility
    {
        private const string ExternalLibraryPrefix = "External:";

        /// <summary>
        /// The entry a library file keeps its trusses under (part 032 writes it so).
        /// </summary>
        private enum SaveLocation
        {
            TLPersistList
        }

        /// <summary>
        /// The libraries of the facility new jobs take.
        /// </summary>
        public TrussLibraryUtility() : this(ServicesFactory.Services()?.CurrentFacilityID ?? Guid.Empty)
        {
        }

        public TrussLibraryUtility(Guid facilityID)
        {
            FacilityId = facilityID;
        }

        public Guid FacilityId { get; private set; }

        public static bool IsExternalTrussLibraryName(string libraryName)
        {
            return libraryName != null && libraryName.StartsWith(ExternalLibraryPrefix, StringComparison.Ordinal);
        }

        /// <summary>
        /// The name of the library kept in the file.
        /// </summary>
        public static string BuildExternalLibraryName(string libraryPath)
        {
            return ExternalLibraryPrefix + libraryPath;
        }

        /// <summary>
        /// The library's plain name: an external library's file name without its extension, any
        /// other name as it is.
        /// </summary>
        public static string StripExternalLibraryName(string libraryName)
        {
            return IsExternalTrussLibraryName(libraryName)
                ? Path.GetFileNameWithoutExtension(libraryName.Substring(ExternalLibraryPrefix.Length))
                : libraryName;
        }

        /// <summary>
        /// Puts the trusses of the library file (.lsu) into the library of the name, each in place
        /// of the same truss already there.
        /// </summary>
        public void ImportLibraryTrussFile(string fileName, bool allowDuplicateTrusses, string libraryName, ProgressBarIncrementor progress, string progressMessage = null)
        {
            IList<TLPersist> trusses = new ModelPersistenceAPI().ReadObjectFromFile<IList<TLPersist>>(fileName, SaveLocation.TLPersistList);
            if (trusses == null || trusses.Count == 0)
                return;

            progress?.Start(progressMessage);
            Guid blockID = GetLibraryBlockID();
            for (int i = 0; i < trusses.Count; i++)
            {
                TLPersist truss = trusses[i];
                // A truss read from a file is set up as deserialization would set it up.
                truss.OnDeserialization();
                TrussMetaData metaData = new TrussObjectPropertyExtractor(truss, truss.ObjectToByteArray(), truss.Truss.Name, libraryName).ExtractMetaData();
                TrussLibraryManagerBC.DeleteTrussFromLibrary(metaData, blockID);
                TrussLibraryManagerBC.AddTrussToLibrary(metaData, blockID, allowDuplicateTrusses, libraryName);
                progress?.Increment((i + 1) * progress.Maximum / trusses.Count, progressMessage);
            }
        }

        /// <summary>
        /// Takes every truss of the library of the name out of the store.
        /// </summary>
        public void RemoveTrussLibrary(string libraryName)
        {
            Guid blockID = GetLibraryBlockID();
            List<Guid> trussIDs = TrussLibraryManagerBC.GetAllTrusses(blockID)
                .Where(truss => truss.TrussLibraryName == libraryName)
                .Select(truss => truss.TrussID)
                .ToList();
            TrussLibraryManagerBC.DeleteTrussesFromLibrary(trussIDs, blockID);
        }

        /// <summary>
        /// The trusses of the library of the name, by their library IDs (part 185 finds a job's
        /// library trusses by them): an external library's read from its file, any other's from the
        /// facility's store. A library with no truss gives an empty dictionary.
        /// </summary>
        public Dictionary<Guid, LormeNix.TrussBase.ITruss> GetTrussDictionaryFromLibrary(string libraryName)
        {
            var dictionary = new Dictionary<Guid, LormeNix.TrussBase.ITruss>();
            if (IsExternalTrussLibraryName(libraryName))
            {
                string fileName = libraryName.Substring(ExternalLibraryPrefix.Length);
                IList<TLPersist> persisted = new ModelPersistenceAPI().ReadObjectFromFile<IList<TLPersist>>(fileName, SaveLocation.TLPersistList);
                foreach (TLPersist truss in persisted ?? new List<TLPersist>())
                {
                    // A truss read from a file is set up as deserialization would set it up.
                    truss.OnDeserialization();
                    if (truss.Truss != null)
                    {
                        dictionary[truss.ID != Guid.Empty ? truss.ID : truss.Truss.ID] = truss.Truss;
                    }
                }

                return dictionary;
            }

            foreach (TrussMetaData metaData in TrussLibraryManagerBC.GetAllTrusses(GetLibraryBlockID())
                .Where(truss => truss.TrussLibraryName == libraryName))
            {
                LormeNix.TrussBase.ITruss truss = metaData.TrussObject;
                if (truss != null)
                {
                    dictionary[metaData.TrussID] = truss;
                }
            }

            return dictionary;
        }

        /// <summary>
        /// The facility's library store; the root organization's when no facility is named.
        /// </summary>
        private Guid GetLibraryBlockID()
        {
            return FacilityId == Guid.Empty
                ? TrussLibraryManagerBC.GetTrussLibraryBlockID((LormeNix.Common.IOrganization)null)
                : TrussLibraryManagerBC.GetTrussLibraryBlockID(FacilityId);
        }
    }
}
