/*
 * Extends the item record with a wall panel's dimensions, stud layout, flags, entity type, volume
 * and weight, together with its components, connections, junction labels and bundle placement.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class WallPanelDTO : ItemDTO
    {
        /// <summary>
        /// Height and ProductionHeight are separate values; neither is derived from the other here.
        /// </summary>
        public float Height { get; set; }
        public float ProductionHeight { get; set; }
        public float Thickness { get; set; }
        public float Length { get; set; }
        public float StudSpacing { get; set; }
        public bool HasOpenings { get; set; }
        public bool IsRaked { get; set; }
        public bool IsSheathed { get; set; }
        public bool IsInterior { get; set; }
        public Guid EntityTypeId { get; set; }
        public string EntityTypeName { get; set; }
        public float Volume { get; set; }
        public bool ContainsStaggeredStuds { get; set; }
        /// <summary>
        /// WallComponents starts empty, while ConnectionDetails and BundleInfo start null.
        /// </summary>
        public List<WallComponentDTO> WallComponents { get; set; } = new List<WallComponentDTO>();
        public List<ConnectionDetailsDTO> ConnectionDetails { get; set; }
        public string LeftJunctionLabel { get; set; }
        public string RightJunctionLabel { get; set; }
        public BundleInfoDTO BundleInfo { get; set; }
        public string LoadBearing { get; set; }
        public float FirstStudLocation { get; set; }
        public float Weight { get; set; }
    }
}
