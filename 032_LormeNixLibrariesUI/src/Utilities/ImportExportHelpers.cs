/*
 * Reads and writes truss persistence records as a single list object in a file, through one shared
 * persistence API instance. Both directions pass the same SaveLocation key, so a file is read back
 * from the location it was written to.
 */
using LormeNix.Integration.Utilities;
using LormeNix.Libraries.BusinessEntities;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.Libraries.Utilities;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LormeNix.Libraries.UI.Utilities
{
    internal static class ImportExportHelpers
    {
        /// <summary>
        /// The single value names the location the list is stored under. Reading and writing must
        /// use the same value.
        /// </summary>
        enum SaveLocation
        {
            TLPersistList
        }

        #region Helper Functions 
        public static void SaveTrussesToFile(String fileName, IList<TLPersist> trussesToSave)
        {
            modelPersistenceAPI.WriteObjectToFile(trussesToSave, SaveLocation.TLPersistList, fileName);
        }
        public static IList<TLPersist> ReadTrussesFromFile(String fileName)
        {
            return modelPersistenceAPI.ReadObjectFromFile<IList<TLPersist>>(fileName, SaveLocation.TLPersistList);
        }
        private static readonly ModelPersistenceAPI modelPersistenceAPI = new ModelPersistenceAPI();


        #endregion 
    }
}
