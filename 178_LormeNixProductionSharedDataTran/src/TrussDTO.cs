/*
 * Extends the item record with truss data: span, height and length figures, splice count, quantity
 * and ply, lateral braces and bearings, camber, and left and right overhang, cantilever, cut-off
 * and seat-cut values. FloorTrussDTO and RoofTrussDTO build on it with their own fields.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class TrussDTO : ItemDTO
    {
        public float BaseSpan { get; set; }
        public float Height { get; set; }
        public float ShippingHeight { get; set; }
        public float OverallLength { get; set; }
        public bool IsSheathed { get; set; }
        public float Span { get; set; }
        public int NumberOfSplices { get; set; }
        /// <summary>
        /// Not nullable, unlike ModelItemId on ItemDTO, so an unset type cannot be detected by
        /// null.
        /// </summary>
        public Guid EntityTypeId { get; set; }
        public string EntityTypeName { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// LateralBraces and Bearings both start as empty lists.
        /// </summary>
        public List<LateralBraceDTO> LateralBraces { get; set; } = new List<LateralBraceDTO>();
        public int Ply { get; set; }
        public List<BearingDTO> Bearings { get; set; } = new List<BearingDTO>();
        public float Camber { get; set; }
        public float LeftOverhang { get; set; }
        public bool LeftTopChordOverhang { get; set; }
        public float LeftOverhangHeight { get; set; }
        public float LeftCantilever { get; set; }
        public float RightOverhang { get; set; }
        public bool RightTopChordOverhang { get; set; }
        public float RightOverhangHeight { get; set; }
        public float RightCantilever { get; set; }
        public float LeftCutOff { get; set; }
        public float RightCutOff { get; set; }
        /// <summary>
        /// These three are double while the other dimensions here are float, so copying them to
        /// float can lose precision.
        /// </summary>
        public double AtticRoomWidth { get; set; }
        public double AtticRoomHeight { get; set; }
        public double StudSpacing { get; set; }
        public float LeftSeatCut { get; set; }
        public float RightSeatCut { get; set; }
    }
}
