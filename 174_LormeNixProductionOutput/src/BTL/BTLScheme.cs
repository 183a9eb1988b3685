/*
 * Holds the BTL output configuration read from XML: output format, folder and naming flags, member
 * inclusion lists, relief lengths, saw orientation and trimming choices. Several properties are
 * mapped by XmlElement and XmlArray attributes to element names that differ from the property
 * names, and stored settings depend on those names. FillData supplies defaults after
 * deserialization. The reference-side properties are derived from SawOrientation and are never
 * serialized. GetReliefValue picks the relief length that applies to a floor member type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.Production.Output.d2mBTL.Helpers;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.Production.Output.BTL
{
    [Serializable]
    public class BTLScheme
    {
        public const string OrderLeftRight = "Left to Right";
        public const string OrderRightLeft = "Right to Left";

        /// <summary>
        /// HoleCuttingNone also serves as the "None" consolidation value in FillData.
        /// </summary>
        public const string HoleCuttingNone = "None";
        public const string HoleCuttingDrilling = "Drilling";
        public const string HoleCuttingFreeContour = "Free Contour";

        #region Constructors
        /// <summary>
        /// XmlSerializer needs this parameterless constructor. These defaults survive only for
        /// elements the XML leaves out, because deserialization assigns every element that is
        /// present.
        /// </summary>
        public BTLScheme()
        {
            BottomViewStandard = BottomViewStandard.BottomPage;
            FileFormatType = Enums.BTLFormatType.Cutting;
            SortOption = OrderLeftRight;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// FillData replaces this list with a new empty one when the helper reports it null or
        /// empty.
        /// </summary>
        [XmlArray("PartDefinitionList")]
        [XmlArrayItem("PartDefinitionMember")]
        public List<PartDefinition> PartDefinitionList { get; set; } = new List<PartDefinition>();
        
        public Enums.BTLFormatType FileFormatType { get; set; }
        public string FilePostfix { get; set; }
        public bool IsCreateJobSubfolder { get; set; }
        public bool IsPlaceInJobFolder { get; set; }
        public bool IsPrependJobName { get; set; }
        public bool IsOutputByPanel { get; set; }
        public bool IsOutputByBundle { get; set; }
        public bool IsOutputByBundleRow { get; set; }
        public bool IsOutputByLevel { get; set; }
        public bool IsCreateBundleSubfolder { get; set; }
        public bool IsOutputByCassette { get; set; }
        public bool IsCreateFloorSubfolder { get; set; }
        public bool IncludePrecuts { get; set; }
        public bool IncludeSheathingMaterialMembers { get; set; }
        public bool IncludePanelIDInLabel { get; set; }
        public bool IncludeMemberLength { get; set; }
        public bool IsMarkIntersectingMembers { get; set; }
        public bool IsMarkReceptacle { get; set; }
        public bool MemberLabelAsMarking { get; set; }
        public string InterfaceVersion { get; set; }
        public string InputUnits { get; set; }
        public List<MaterialCosting> MaterialCosts { get; set; } = new List<MaterialCosting>();

        [XmlElement(ElementName = "SelectedConsolidateOption")]
        public string ConsolidateOption { get; set; }
        [XmlElement(ElementName = "SelectedSortOption")]
        public string SortOption { get; set; }
        /// <summary>
        /// The XML element name "IsExcludeJuntions" must match stored settings exactly. Changing it
        /// stops existing files from filling this property.
        /// </summary>
        [XmlElement("IsExcludeJuntions")]
        public bool IsExcludeSubcomponents { get; set; }
        /// <summary>
        /// Items are written as elements named "string" that hold enum names. When this list is
        /// empty, FillData adds every OutputMemberType value, so an empty configured list means all
        /// types.
        /// </summary>
        [XmlArray("IncludedMembersList")]
        [XmlArrayItem("string")]
        public List<OutputMemberType> IncludedMemberList { get; set; } = new List<OutputMemberType>();
        [XmlArray("ExcludedMembersList")]
        [XmlArrayItem("string")]
        public List<OutputMemberType> ExcludeMemberList { get; set; } = new List<OutputMemberType>();
        public bool IsExcludeMultiPlyStuds { get; set; }
        public float FloorJoistRelief { get; set; }
        public float FloorRimboardRelief { get; set; }
        public float FloorBlockingRelief { get; set; }

        public string WallHoleCutting { get; set; }
        public Enums.BTLSawOrientation SawOrientation { get; set; }

        /// <summary>
        /// Reference sides follow the saw orientation. BeamTEQ uses RS4 for holes and RS1 for
        /// cuts; any other orientation uses RS1 and RS2.
        /// </summary>
        [XmlIgnore]
        public BTLReferenceSide HolesRefSide
        {
            get { return SawOrientation != Enums.BTLSawOrientation.BeamTEQ ? BTLReferenceSide.RS1 : BTLReferenceSide.RS4; }
        }

        [XmlIgnore]
        public BTLReferenceSide CutsRefSide
        {
            get { return SawOrientation != Enums.BTLSawOrientation.BeamTEQ ? BTLReferenceSide.RS2 : BTLReferenceSide.RS1; }
        }

        [XmlIgnore]
        public BTLReferenceSide MarkingLabelsRefSide
        {
            // Labels share the cut side, so any change to CutsRefSide also moves the marking
            // labels.
            get { return CutsRefSide; }
        }

        public int WallHoleCuttingToolID { get; set; }

        public bool IsConsolidationNone { get; set; }
        public bool IsConsolidationPanel { get; set; }
        public bool NoTransformations { get; set; }
        public BottomViewStandard BottomViewStandard { get; set; }
        public bool UseMaterialAlias { get; set; }
        public bool DescribeRipCuts { get; set; }
        public bool DrillAngledObstructions { get; set; }
        public string SelectedCostCategory { get; set; }        
        public bool IncludeNailLines { get; set; }
        public Enums.BTLPerimeterTrimming SelectedPerimeterTrimmingOption { get; set; }
        public Enums.BTLOpeningTrimming SelectedOpeningTrimmingOption { get; set; }
        #endregion Properties

        #region ConfigData
        /// <summary>
        /// Called by TryParseConfigurationValues after deserialization. An empty ConsolidateOption
        /// becomes "Panel" when IsConsolidationPanel is set and "None" otherwise.
        /// </summary>
        public void FillData()
        {
            if (string.IsNullOrEmpty(ConsolidateOption))
            {
                if (IsConsolidationPanel)
                {
                    ConsolidateOption = "Panel";
                }
                else
                {
                    ConsolidateOption = HoleCuttingNone;
                }
            }

            if (BTLHelpers.IsNullOrEmpty(PartDefinitionList))
            {
                PartDefinitionList = new List<PartDefinition>();
            }

            if (BTLHelpers.IsNullOrEmpty(IncludedMemberList))
            {
                IncludedMemberList.AddRange(System.Enum.GetValues(typeof(OutputMemberType)).Cast<OutputMemberType>());
            }
        }
        #endregion ConfigData

        #region Functions

        /// <summary>
        /// Only three cases carry relief. TJI joists get FloorJoistRelief, spandrels and rims get
        /// FloorRimboardRelief, and bridging or bracing gets FloorBlockingRelief unless it is a
        /// truss member. Every other type, and truss bridging, returns 0.
        /// </summary>
        public float GetReliefValue(OutputMemberType memberType, bool memberIsTruss)
        {
            float result = 0.0f;

            switch (memberType)
            {
                case OutputMemberType.FloorTJIJoist:
                    result = FloorJoistRelief;
                    break;
                case OutputMemberType.FloorSpandrel:
                case OutputMemberType.FloorRim:
                    result = FloorRimboardRelief;
                    break;
                case OutputMemberType.FloorBridgingBracing:
                    if (!memberIsTruss)
                    {
                        result = FloorBlockingRelief;
                    }
                    break;
                default:
                    break;
            }
            return result;
        }


        #endregion Functions
    }
}
