/*
 * Binds a column-cap search response with Newtonsoft.Json: a root object whose data array groups
 * caps by style, each group holding items that describe one cap. Each item carries identity
 * fields, Std, Min and Max triples for main-beam, column and side-beam dimensions and
 * eccentricity, and load capacities. The JsonProperty names, not the C# property names, decide
 * which keys bind, and a key absent from the JSON leaves its number at 0.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ColumnCapAPI
{
    public class GaltenixAPIColumnCapDataDTO
    {
        [JsonProperty("data")]
        public List<GaltenixAPIColumnCapStyleDTO> Data { get; set; }
    }

    /// <summary>
    /// The style name is carried both on the group and on each item.
    /// </summary>
    public class GaltenixAPIColumnCapStyleDTO
    {
        [JsonProperty("capStyle")]
        public string CapStyle { get; set; }
        [JsonProperty("items")]
        public List<GaltenixAPIColumnCapDTO> Items { get; set; }
    }

    public class GaltenixAPIColumnCapDTO
    {
        [JsonProperty("sku")]
        public string Sku { get; set; }
        [JsonProperty("series")]
        public string Series { get; set; }
        [JsonProperty("capStyle")]
        public string CapStyle { get; set; }
        /// <summary>
        /// Read as an integer, unlike the boolean Inverted below.
        /// </summary>
        [JsonProperty("allowRotation")]
        public int AllowRotation { get; set; }
        [JsonProperty("specialDimensions")]
        public int SpecialDimensions { get; set; }
        [JsonProperty("handing")]
        public string Handing { get; set; }
        [JsonProperty("state")]
        public string State { get; set; }
        [JsonProperty("corrosionResistance")]
        public string CorrosionResistance { get; set; }
        /// <summary>
        /// The C# name GUID binds the JSON key centralGUID, so renaming the property leaves binding
        /// alone, but editing the attribute string changes the bound key.
        /// </summary>
        [JsonProperty("centralGUID")]
        public string GUID { get; set; }
        [JsonProperty("collectionGUID")]
        public string CollectionGUID { get; set; }
        //These fields are for the main beam, and help dictate the valid column/beam widths and heights allowed with this cap
        [JsonProperty("h1Std")]
        public double MainBeamHeightStd { get; set; }
        /// <summary>
        /// Each Std, Min and Max triple has the shape of ColumnCapModel.GeometryModel.Dimension,
        /// whose IsValid treats a zero Min or Max as unset, the same 0 an absent key leaves.
        /// </summary>
        [JsonProperty("h1StdMin")]
        public double MainBeamHeightMin { get; set; }
        [JsonProperty("h1StdMax")]
        public double MainBeamHeightMax { get; set; }
        [JsonProperty("w1Std")]
        public double MainBeamWidthStd { get; set; }
        [JsonProperty("w1StdMin")]
        public double MainBeamWidthMin { get; set; }
        [JsonProperty("w1StdMax")]
        public double MainBeamWidthMax { get; set; }
        /// <summary>
        /// The w2 keys hold column width and the w2t keys column depth.
        /// </summary>
        [JsonProperty("w2Std")]
        public double ColumnWidthStd { get; set; }
        [JsonProperty("w2StdMin")]
        public double ColumnWidthMin { get; set; }
        [JsonProperty("w2StdMax")]
        public double ColumnWidthMax { get; set; }
        [JsonProperty("w2tStd")]
        public double ColumnDepthStd { get; set; }
        [JsonProperty("w2tStdMin")]
        public double ColumnDepthMin { get; set; }
        [JsonProperty("w2tStdMax")]
        public double ColumnDepthMax { get; set; }
        
        [JsonProperty("eStd")]
        public double EccentricityStd { get; set; }
        [JsonProperty("eStdMin")]
        public double EccentricityMin { get; set; }
        [JsonProperty("eStdMax")]
        public double EccentricityMax { get; set; }

        //These fields are for the side beam(s) and help dictate the valid beam widths and heights allowed with this cap
        [JsonProperty("h2Std")]
        public double SideBeamHeightStd { get; set; }
        [JsonProperty("h2StdMin")]
        public double SideBeamHeightMin { get; set; }
        [JsonProperty("h2StdMax")]
        public double SideBeamHeightMax { get; set; }
        [JsonProperty("w3Std")]
        public double SideBeamWidthStd { get; set; }
        [JsonProperty("w3StdMin")]
        public double SideBeamWidthMin { get; set; }
        [JsonProperty("w3StdMax")]
        public double SideBeamWidthMax { get; set; }
        /// <summary>
        /// The h3 and w4 keys describe a second side beam, matching SideBeam2 beside SideBeam1 in
        /// GeometryModel.
        /// </summary>
        [JsonProperty("h3Std")]
        public double SideBeam2HeightStd { get; set; }
        [JsonProperty("h3StdMin")]
        public double SideBeam2HeightMin { get; set; }
        [JsonProperty("h3StdMax")]
        public double SideBeam2HeightMax { get; set; }
        [JsonProperty("w4Std")]
        public double SideBeam2WidthStd { get; set; }
        [JsonProperty("w4StdMin")]
        public double SideBeam2WidthMin { get; set; }
        [JsonProperty("w4StdMax")]
        public double SideBeam2WidthMax { get; set; }

        [JsonProperty("inverted")]
        public bool Inverted { get; set; }

        /// <summary>
        /// These two fields match ColumnCapModel.InstallationModel.
        /// </summary>
        [JsonProperty("fasteningMethod")]
        public string FasteningMethod { get; set;  }
        [JsonProperty("installedCost")]
        public double InstalledCost { get; set; }

        /// <summary>
        /// TotalUplift, TotalDownload and LateralLoads share names with
        /// ColumnCapModel.CapacityModel.ColumnModel.
        /// </summary>
        [JsonProperty("totalUplift")]
        public double TotalUplift { get; set; }

        [JsonProperty("totalDownload")]
        public double TotalDownload { get; set; }

        [JsonProperty("lateralLoads")]
        public double LateralLoads { get; set; }

        /// <summary>
        /// Per-beam maxima, one pair for the main beam and one for the side beams, matching the
        /// Uplift and Download of CapacityModel.BeamModel.
        /// </summary>
        [JsonProperty("maxMainBeamUplift")]
        public double MaxMainBeamUplift { get; set; }
        [JsonProperty("maxMainBeamDownload")]
        public double MaxMainBeamDownload { get; set; }

        [JsonProperty("maxSideBeamUplift")]
        public double MaxSideBeamUplift { get; set; }
        [JsonProperty("maxSideBeamDownload")]
        public double MaxSideBeamDownload { get; set; }
    }
}
