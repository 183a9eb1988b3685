/*
 * Collects the IFCLOD values a user may pick for trusses and for walls in two separate lists. Both
 * lists start empty, keep the order values are added in, and grow only through AddTrussLOD and
 * AddWallLOD. The getters return the live lists, not copies.
 */
using System.Collections.Generic;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;

namespace IFCImportExport
{
    public class AvailableIFCExportOptions
    {
        private List<IFCLOD> availableTrussLODs;

        public List<IFCLOD> AvailableTrussLODs
        {
            get { return availableTrussLODs; }
        }

        private List<IFCLOD> availableWallLODs;

        public List<IFCLOD> AvailableWallLODs
        {
            get { return availableWallLODs; }
        }

        public AvailableIFCExportOptions()
        {
            availableWallLODs = new List<IFCLOD>();
            availableTrussLODs = new List<IFCLOD>();
        }

        public void AddTrussLOD(IFCLOD value)
        {
            availableTrussLODs.Add(value);
        }

        public void AddWallLOD(IFCLOD value)
        {
            availableWallLODs.Add(value);
        }
    }
}
