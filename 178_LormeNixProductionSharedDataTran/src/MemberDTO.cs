/*
 * Base record for one piece of an item, shared by the plate, wood and attachment types: its size,
 * material, angle, plies, elevation outline, ids, alias, shape descriptor and obstructions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class MemberDTO
    {
        /// <summary>
        /// Defaults to an empty string, so an unset label is never null.
        /// </summary>
        public string Label { get; set; } = string.Empty;
        public float Thickness { get; set; }
        public float Width { get; set; }
        public float Length { get; set; }
        public Guid? MaterialId { get; set; }
        public string MaterialName { get; set; }
        public float Angle { get; set; }
        /// <summary>
        /// PliesUsedOn and Obstructions start null, while ElevationViewPoints starts empty.
        /// </summary>
        public List<int> PliesUsedOn { get; set; }
        public List<PointF> ElevationViewPoints { get; set; } = new List<PointF>();
        public Guid? ModelEntityPieceId { get; set; }
        public string Alias { get; set; }
        /// <summary>
        /// The management piece, passed on only when the management app sends the data.
        /// </summary>
        public long? ManagementPieceId { get; set; }
        public bool IsLooseMember { get; set; }
        public string UniqueShapeDescriptor { get; set; }
        public List<ObstructionDTO> Obstructions { get; set; }
    }
}
