/*
 * Holds one part's identifier, its list of BTLPosition transformations and the cutting member
 * record it comes from, all as plain settable properties with no defaults.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
using System.Collections.Generic;

namespace LormeNix.Production.Output.BTL
{
    public class BTLPartUID
    {
        #region Public Properties

        public long Id { get; set; }

        public List<BTLPosition> Transformations { get; set; }

        public IOutputCuttingMember CuttingRecord { get; set; }

        #endregion Public Properties
    }
}
