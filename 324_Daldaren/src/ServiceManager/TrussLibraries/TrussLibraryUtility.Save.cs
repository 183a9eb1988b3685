using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.Utilities;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.Libraries.Utilities;

namespace Daldaren.ServiceManager.TrussLibraries
{
    public partial class TrussLibraryUtility
    {
        /// <summary>
        /// Puts each truss in place of the truss of its ID in the facility's library store, in the
        /// library that holds it (as a library file's import does); a truss no library holds is
        /// left out. Gives the number written.
        /// </summary>
        public int SaveTrussesToLibraries(IEnumerable<LormeNix.TrussBase.ITruss> trusses)
        {
            Guid blockID = GetLibraryBlockID();
            Dictionary<Guid, TrussMetaData> stored = new Dictionary<Guid, TrussMetaData>();
            foreach (TrussMetaData metaData in TrussLibraryManagerBC.GetAllTrusses(blockID))
                stored[metaData.TrussID] = metaData;

            int written = 0;
            foreach (LormeNix.TrussBase.ITruss truss in trusses)
            {
                TrussMetaData held;
                if (!stored.TryGetValue(truss.ID, out held))
                    continue;
                TLPersist persist = new TLPersist(truss) { ID = truss.ID };
                TrussMetaData metaData = new TrussObjectPropertyExtractor(persist, persist.ObjectToByteArray(), truss.Name, held.TrussLibraryName).ExtractMetaData();
                TrussLibraryManagerBC.DeleteTrussFromLibrary(metaData, blockID);
                TrussLibraryManagerBC.AddTrussToLibrary(metaData, blockID, true, held.TrussLibraryName);
                written++;
            }

            return written;
        }
    }
}
