using System;
using System.Collections.Generic;
using System.Collections;

namespace Daldaren.Materials
{
    /// <summary>
    /// Description of Sheathings and Joist Materials together.
    /// </summary>
    public interface IFloorPerformanceSelector
    {
        /// <summary>
        /// This tells which materials are chosen as the sheathing on top
        /// of the joists.
        /// </summary>
        IEnumerable<Guid> SelectedSheathings
        {
            // Guids of the sheathing materials chosen to sit on top of the joists.
            get;
        }
        /// <summary>
        /// This gets and delivers the pcc.
        /// </summary>
        DesignMaterialSelection PossibleSheathingMaterialList
        {
            get;
            set;
        }
        
    }
}
