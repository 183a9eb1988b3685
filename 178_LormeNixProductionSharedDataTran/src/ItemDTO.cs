/*
 * Base record for a produced item, shared by the truss and wall types: ids, label, volume,
 * members, and item-level obstructions, annotations, fasteners and work units.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class ItemDTO
    {
        public long ManagementItemId { get; set; }
        public Guid? ModelItemId { get; set; }
        public string FloorLevel { get; set; }
        public string Label { get; set; } = string.Empty;
        public float NominalVolume { get; set; }
        /// <summary>
        /// Only this list starts empty; the next three start null. Its type is the base MemberDTO,
        /// so it holds plate, wood or attachment members alike.
        /// </summary>
        public List<MemberDTO> Members { get; set; } = new List<MemberDTO>();
        public List<ObstructionDTO> ItemObstructions { get; set; }
        public List<AnnotationDTO> ItemAnnotations { get; set; }
        public List<FastenerSetDTO> Fasteners { get; set; }
        public WorkUnits.ItemWorkUnitsDTO WorkUnits { get; set; }
    }
}
