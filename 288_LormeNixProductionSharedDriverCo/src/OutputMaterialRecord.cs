/*
 * Groups the stock records for one material under its optional id and its name, and copies the
 * group with each stock record cloned in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputMaterialRecord : IOutputMaterialRecord
    {
        public OutputMaterialRecord()
        {
        }

        /// <summary>
        /// Takes the interface, so any IOutputMaterialRecord can be copied. StockRecordList has no
        /// null check here: a null list on the source makes Select throw ArgumentNullException.
        /// </summary>
        public OutputMaterialRecord(IOutputMaterialRecord materialRecord)
        {
	        MaterialId = materialRecord.MaterialId;
            MaterialName = materialRecord.MaterialName;
            StockRecordList = materialRecord.StockRecordList.Select(stock => stock.Clone()).ToList();
        }

        /// <summary>
        /// Starts as an empty list, so a new record can be enumerated before any stock is set; the
        /// copy constructor replaces it with its own list.
        /// </summary>
        public IEnumerable<IOutputStockRecord> StockRecordList { get; set; } = new List<IOutputStockRecord>();
        public Guid? MaterialId { get; set; }
        public string MaterialName { get; set; }

        public IOutputMaterialRecord Clone()
        {
            return new OutputMaterialRecord(this);
        }
    }
}
