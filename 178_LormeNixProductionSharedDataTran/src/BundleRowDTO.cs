/*
 * Describes one numbered row of a bundle, with its height and its entries.
 */
using System.Collections.Generic;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class BundleRowDTO
    {
        public string Name { get; set; }
        public bool IsEmpty { get; set; }
        public int RowNumber { get; set; }
        public float RowHeight { get; set; }
        
        /// <summary>
        /// Starts null, unlike the outline lists of each entry, so check it before iterating.
        /// </summary>
        public List<BundleRowMemberDTO> BundleRowMembers { get; set; }
    }

}
