using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessLogic.Printers;

namespace LormeNix.Reporting.BusinessManagers.Printers
{
    /// <summary>
    /// Manager for the Output Printer Mapping.
    /// </summary>
    public class OutputPrinterMappingManagerBC : RootEntityManagerBC<OutputPrinterMapping, OutputPrinterMappingManagerBC>
    {
        #region Helpers
        /// <summary>
        /// Logic to re-hydrate entities.
        /// </summary>
        /// <param name="entity">Output printer mapping entity.</param>
        /// <returns>True if the entity could be re-hydrated.</returns>
        protected override bool Realize(OutputPrinterMapping entity)
        {
            var managerBC = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>();
            // A mapping whose logical printer cannot be found fails to re-hydrate, so a mapping is
            // never returned with a dangling printer reference.
            OutputLogicalPrinter logicalPrinter = managerBC.Get(entity.OutputLogicalPrinterId);
            if (logicalPrinter == null)
            {
                return false;
            }
            entity.OutputLogicalPrinter = logicalPrinter;
            return true;
        }
        #endregion
        #region API
        /// <summary>
        /// Retrieve the best printer name for the current user, facility and output printer.
        /// </summary>
        /// <param name="outputLogicalPrinterId">the output printer</param>
        /// <param name="userId">user logged in</param>
        /// <param name="facilityId">facility selected</param>
        /// <param name="bestPrinter">best printer name</param>
        /// <returns></returns>
        public bool TryGetBestPrinterName(Guid outputLogicalPrinterId, Guid? userId, Guid? facilityId, out string bestPrinter)
        {
            var transactionManager = TransactionManager.DefaultInstance;
            // The choice is made by the custom function; a result that is not a string becomes
            // null through the "as" cast.
            bestPrinter = transactionManager.ExecuteCustomFunction(OutputPrinterMappingBC.CustomFunction.GetBestPrinterName, typeof(OutputPrinterMapping), outputLogicalPrinterId, userId, facilityId) as string;

            // A null, empty or whitespace-only name counts as no printer found, although
            // bestPrinter still carries that value.
            if (string.IsNullOrWhiteSpace(bestPrinter))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieve the best printer name for the current user, facility and output printer.
        /// </summary>
        /// <param name="outputLogicalPrinterId">the output printer</param>
        /// <param name="userId">user logged in</param>
        /// <param name="facilityId">facility selected</param>
        /// <param name="printerMapping">best printer mapping</param>
        /// <returns></returns>
        public bool TryGetBestPrinterMapping(Guid outputLogicalPrinterId, Guid? userId, Guid? facilityId, out OutputPrinterMapping printerMapping)
        {
            bool found = false;
            printerMapping = null;

            var printerMappings = GetMappingsByOwner(userId, facilityId);
            if (printerMappings != null && printerMappings.Count > 0)
            {
                //find the best printer mapping 
                List<OutputPrinterMapping> printerMappingsList = new List<OutputPrinterMapping>(printerMappings);
                printerMappingsList.RemoveAll(m => m == null);
                // Sorting before the scan makes the first match the best one: user-specific
                // mappings come before facility-only ones, then by physical printer name.
                printerMappingsList.Sort(ComparePrinterMapping.Instance);

                foreach (OutputPrinterMapping obj in printerMappingsList)
                {
                    // Only mappings of the requested logical printer qualify; with no match, false
                    // is returned and printerMapping stays null.
                    if (obj.OutputLogicalPrinterId == outputLogicalPrinterId)
                    {
                        printerMapping = obj;
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }

        private class ComparePrinterMapping : IComparer<OutputPrinterMapping>
        {
            private static ComparePrinterMapping _instance;
            /// <summary>
            /// Instance of the ComparePrinterMapping class
            /// </summary>
            public static ComparePrinterMapping Instance
            {
                // Lazy creation is not synchronized, so concurrent first calls may create more
                // than one comparer; each behaves the same.
                get
                {
                    if (_instance == null)
                    {
                        _instance = new ComparePrinterMapping();
                    }
                    return _instance;
                }
            }
            /// <summary>
            /// A mapping with a user id sorts before one without; when both or neither have one,
            /// names are compared case-insensitively, so "LaserA" and "lasera" compare as equal.
            /// </summary>
            public int Compare(OutputPrinterMapping x, OutputPrinterMapping y)
            {
                //user - physical  printer
                if (x.UserId.HasValue)
                {
                    if (!y.UserId.HasValue)
                    {
                        return -1;
                    }
                }
                else if (y.UserId.HasValue)
                {
                    return 1;
                }
                return string.Compare(x.PhysicalPrinter, y.PhysicalPrinter, true);
            }
        }

        /// <summary>
        /// Retrieve all output printer mappings
        /// </summary>
        /// <returns>the list of output printer mappings</returns>
        public IList GetAllItems()
        {
            return GetAllItems(null, Guid.Empty, null);
        }

        /// <summary>
        /// Retrieve the output printer mappings for the user and facility.
        /// </summary>
        /// <param name="userId">user logged in</param>
        /// <param name="facilityId">facility selected</param>
        /// <returns>the output printer mappings</returns>
        public IList<OutputPrinterMapping> GetMappingsByOwner(Guid? userId, Guid? facilityId)
        {
            Guid[] mappingIds = TransactionManager.DefaultInstance.ExecuteCustomFunction(OutputPrinterMappingBC.CustomFunction.GetByOwnerId, typeof(OutputPrinterMapping), userId, facilityId) as Guid[];

            // An empty array is returned rather than null, so callers can enumerate the result
            // without a null check.
            if (mappingIds == null || mappingIds.Length < 1)
            {
                return new OutputPrinterMapping[0];
            }
            OutputPrinterMapping[] mappings = new OutputPrinterMapping[mappingIds.Length];
            int counter = 0;
            foreach (Guid id in mappingIds)
            {
                // Each id is loaded through Get, so the array can hold null entries for mappings
                // that failed to re-hydrate.
                mappings[counter++] = Get(id);
            }

            return mappings;
        }
        #endregion
    }
}
