/*
 * Holds the settings that steer CDT output and round-trips them through XmlSerializer under a
 * CDTScheme root element. The constructor fills a handful of defaults and every list property
 * starts empty, so a freshly built or deserialized scheme has no null lists unless a caller
 * assigns one; all other scalars keep their type defaults (false, zero, null). Slot keeps a
 * reference to a scheme and passes it along when it builds values. FastenerInfo is the name-and-ID
 * pair stored in JobFastenerInfos.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.Enums;
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.Helpers;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

namespace LormeNix.Production.Output.CDT.Helpers
{
    [Serializable]
    [XmlRoot("CDTScheme")]
    public class CDTScheme
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; the values set here stand
        /// until the XML being read supplies its own element for that property.
        /// </summary>
        public CDTScheme()
        {
            // Version defaults to V4, not V3, the first enum member an unset enum property would
            // hold.
            Version = CDTVersion.V4;
            OffsetFromEdge = 0.75;
            //1 nail using the nail length limits.
            NailLength = 3.5;
            OneNail = 2;
            TwoNails = 3;
            ThreeNails = 6;
            IsSheathingTrimmed = false;
            TrimWidth = 0.125;
            SawKerf  = 0.15748031496062992;
            SpliceWidth = 3.0;

            // The one boolean set true here; every other boolean in the class starts false.
            IsTrimmedFullSize = true;

            DisplayUnits = "mm";
        }

        public CDTVersion Version { get; set; }
        public bool IsIncludeDecimals { get; set; }
        public string FilePostfix { get; set; }
        public string InterfaceVersion { get; set; }
        public bool IsRegionAsiaPacific { get; set; }
        public bool IsCreateBundleSubfolder { get; set; }
        public bool IsCreateProcessingFile { get; set; }
        public bool SingleWallFile { get; set; }
        public bool AddStackingData { get; set; }
        public bool MultiWallFile { get; set; }
        public bool AppendWallIdsToFileName { get; set; }
        public bool IsCreateMultiwallPickList { get; set; }
        public double PredefinedOverhangSetting { get; set; }
        public double MultiWallSawKerf { get; set; }
        public float MultiWallSpacing { get; set; }   
     
        /// <summary>
        /// Lists are created inline so they exist before XmlSerializer adds deserialized items; a
        /// missing XML element leaves them empty rather than null.
        /// </summary>
        public List<float> SheathingLengths { get; set; } = new List<float>();
        public List<float> SheathingWidths { get; set; } = new List<float>();
        public List<MaterialInfo> JobMaterialInfos { get; set; } = new List<MaterialInfo>();
        /// <summary>
        /// Serialized as an IncludeTypes element holding one "string"-named item per
        /// OutputMemberType value, so the XML names differ from the property name.
        /// </summary>
        [XmlArray("IncludeTypes")]
        [XmlArrayItem("string")]
        public List<OutputMemberType> IncludedMemberList { get; set; } = new List<OutputMemberType>();
        public List<FastenerInfo> JobFastenerInfos { get; set; } = new List<FastenerInfo>();
        public List<float> PanelHeights { get; set; } = new List<float>();
        public List<MaterialLength> StockLengths { get; set; } = new List<MaterialLength>();

        public bool IsIncludeStudLokPrint { get; set; }

        public float OneNail { get; set; }
        public float TwoNails { get; set; }
        public float ThreeNails { get; set; }
        public double NailLength { get; set; }
        public double OffsetFromEdge { get; set; }
        public double MinimumLengthToNail { get; set; }
        public double MinimumThicknessToNail { get; set; }
        public int FramingNailIndex { get; set; }
        public bool ExcludeHeaderNails { get; set; }
        public CDTSheathingDesign SheathingDesign { get; set; }
        public CDTRoutType PerimeterTrimming { get; set; }
        public bool TrimAcrossTop { get; set; }
        public bool RoutBeampockets { get; set; }
        public bool TrimAcrossBottom { get; set; }
        public CDTRoutType OpeningCutting { get; set; }
        public bool IsCutBottomOfDoorways { get; set; }
        public bool IsReplaceSheetsWithStockLength { get; set; }

        public List<FalsePanelData> FalsePanelList { get; set; } = new List<FalsePanelData>();
        public bool IsSheathingTrimmed { get; set; }
        public double TrimWidth { get; set; }
        public bool IsTrimmedFullSize { get; set; }

        /// <summary>
        /// The XML element is named SelectedCostCategory; renaming either side stops existing files
        /// from reading back into this property.
        /// </summary>
        [XmlElement("SelectedCostCategory")]
        public string CostCategory { get; set; }
        
        public bool IsIncludeAllSheathing { get; set; }
        public bool IsIncludeNailLines { get; set; }
        public bool IsIncludeAllGlueLines { get; set; }

        /// <summary>
        /// Nullable, so a scheme with no DefaultMaterialIndex element stays null rather than
        /// pointing at index zero.
        /// </summary>
        public int? DefaultMaterialIndex { get; set; }

        public bool IsIncludeAllAttachedPlates { get; set; }
        public bool IsCombineSplicedPlates { get; set; }
        public double SpliceWidth { get; set; }
        public bool IsTrimTopPlateForBeampocket { get; set; }

        public double SawKerf { get; set; }
        public bool IsBuildFlatStudJunctionsAsSubcomponents { get; set; }
        public int DefaultFastenerID { get; set; }
        public bool IsOutputByLevel { get; set; }
        public int DeckingFastenerIndex { get; set; }
        public int GlueLineIndex { get; set; }
        public bool MarkCenterOfGravity { get; set; }
        public string FloorOpeningAndStep { get; set; }
        public string FloorPerimeter { get; set; }

        public bool IsRoutObstructions { get; set; }
        public bool IsRoutLiftingPoints { get; set; }
        public bool IsExcludeAllDecking { get; set; }

        public string DisplayUnits { get; set; }

        public JobObj JobBundleData { get; set; }
    }

    /// <summary>
    /// A fastener name paired with an integer ID, as listed in CDTScheme.JobFastenerInfos.
    /// </summary>
    [Serializable]
    public class FastenerInfo
    {
        private string _name;
        private int _id;
        
        /// <summary>
        /// Empty constructor for XmlSerializer, which then fills Name and ID through the public
        /// setters.
        /// </summary>
        public FastenerInfo()
        {
        }

        public FastenerInfo(string name, int id)
        {
            _name = name;
            _id = id;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
