/*
 * Pairs one fastener material and quantity with the nailing lines that place it.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ProductionShared.DataTransferObjects
{
   
    public class FastenerSetDTO
    {
        public string MaterialClassType { get; set; }
        public Guid? MaterialId { get; set; }
        public string MaterialName { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// Starts null, so a list must be created before lines are added.
        /// </summary>
        public List<NailingLine>  NailingLines { get; set; }
    }

}
