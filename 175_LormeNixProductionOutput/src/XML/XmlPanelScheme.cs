/*
 * Holds the output settings read from panel or truss configuration XML: folder and file layout,
 * which faces and labels to print, member lists, part definitions, size limits, length reliefs and
 * edge-marking flags. XmlSerializer builds it through the public constructor and then sets each
 * public read-write property found in the XML. Anything the XML omits keeps its constructor or
 * field default. XMLValidator produces it and may then replace the part list and the
 * floor-assembly flag.
 */
using LormeNix.Production.Output.Enums;
using LormeNix.ProductionShared.DriverControlInterfaces.DriverKeys;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    /// <summary>
    /// This attribute serves runtime serialization; XmlSerializer does not need it.
    /// </summary>
    [Serializable]
    public class XmlPanelScheme
    {
        public XmlPanelScheme()
        {
            // float.MinValue is the most negative float, not the smallest positive one, so the
            // minimums set no lower limit until the XML gives one.
            _minThickness = float.MinValue;
            _maxThickness = float.MaxValue;

            _minWidth = float.MinValue;
            _maxWidth = float.MaxValue;

            // The maximums start at float.MaxValue for the same reason. Length has only a maximum
            // field and no minimum.
            _maxLength = float.MaxValue;
        }
        private string _filePostfix;
        /// <summary>
        /// Both lists start empty and have getters only; XmlSerializer fills such collection
        /// properties by adding items to the existing list.
        /// </summary>
        private List<string> _includedMembersList = new List<string>();
        private List<string> _availableMembersList = new List<string>();
        private bool _isCreateJobSubfolder;
        private bool _isPlaceInJobFolder;
        private bool _isOutputByLevel;
        private bool _isOutputByBundle;
        private bool _isOutputByPanel;
        private bool _isCreateBundleSubfolder;
        private bool _isOutputByCassette;
        private bool _isCreateFloorSubfolder;


        /// <summary>
        /// Kept as a string rather than the PrintType enum, so any text in the XML is accepted as
        /// it stands.
        /// </summary>
        private string _printType;
        private bool _isFrontPrinting;
        private bool _isEdgePrinting;
        private bool _isRearPrinting;
        private bool _isIncludeMemberLabel;
        private bool _isIncludePanelLabel;
        private bool _isIncludeJobName;

        /// <summary>
        /// Starts empty. After parsing, XMLValidator swaps in the layout helper's wall member
        /// markings if the list is still empty.
        /// </summary>
        private List<PartDefinitionMember> _partDefinitionList = new List<PartDefinitionMember>();

        private float _minThickness;
        private float _maxThickness;
        private float _minWidth;
        private float _maxWidth;
        private float _maxLength;

        private bool _includeMaterialsID;

        private string _interfaceVersion;

        private bool _isUseFloorAssembly;

        private bool _includeIntersectionsOnEdge;

        private bool _includeWallPanelIdOnEdge;

        /// <summary>
        /// The four relief values and the sheathing marking flag are auto-properties that default
        /// to 0 and false when the XML leaves them out.
        /// </summary>
        public float PlateLengthRelief { get; set; }

        public float JackLengthRelief { get; set; }

        public float CrippleLengthRelief { get; set; }

        public float BlockLengthRelief { get; set; }

        public bool IncludeSheathingHoldbackAndOverhangMarking { get; set; }

        public string FilePostfix
        {
            get { return _filePostfix; }
            set { _filePostfix = value; }
        }
        public bool IsCreateJobSubfolder
        {
            get { return _isCreateJobSubfolder; }
            set { _isCreateJobSubfolder = value; }


        }
        public bool IsPlaceInJobFolder
        {
            get { return _isPlaceInJobFolder; }
            set { _isPlaceInJobFolder = value; }


        }
        public bool IsOutputByPanel
        {
            get { return _isOutputByPanel; }
            set { _isOutputByPanel = value; }


        }

        public bool IsOutputByBundle
        {
            get { return _isOutputByBundle; }
            set { _isOutputByBundle = value; }


        }

        public bool IsOutputByLevel
        {

            get { return _isOutputByLevel; }
            set { _isOutputByLevel = value; }


        }

        public bool IsCreateBundleSubfolder
        {
            get { return _isCreateBundleSubfolder; }
            set { _isCreateBundleSubfolder = value; }


        }

        public bool IsOutputByCassette
        {
            get { return _isOutputByCassette; }
            set { _isOutputByCassette = value; }


        }

        public bool IsCreateFloorSubfolder
        {
            get { return _isCreateFloorSubfolder; }
            set { _isCreateFloorSubfolder = value; }
        }
        // Overwrite xml element post serialization to be SelectedPrintType when files are saved
        [XmlElement(ElementName = "SelectedPrintType")]
        public string PrintType
        {
            // Inside this class the simple name PrintType resolves to this property, so the enum
            // of that name must be written with its namespace here.
            get { return _printType; }
            set { _printType = value; }
        }
        public bool IsFrontPrinting
        {
            get { return _isFrontPrinting; }
            set { _isFrontPrinting = value; }
        }
        public bool IsEdgePrinting
        {
            get { return _isEdgePrinting; }
            set { _isEdgePrinting = value; }
        }
        public bool IsRearPrinting
        {
            get { return _isRearPrinting; }
            set { _isRearPrinting = value; }
        }
        public bool IsIncludeMemberLabel
        {
            get { return _isIncludeMemberLabel; }
            set { _isIncludeMemberLabel = value; }
        }
        public bool IsIncludePanelLabel
        {
            get { return _isIncludePanelLabel; }
            set { _isIncludePanelLabel = value; }
        }

        public bool IsIncludeJobName
        {
            get { return _isIncludeJobName; }
            set { _isIncludeJobName = value; }
        }

        public List<string> IncludedMembersList
        {
            get { return _includedMembersList; }
        }

        public List<string> AvailableMembersList
        {
            get { return _availableMembersList; }
        }

        /// <summary>
        /// Unlike the two string lists, this one has a setter, so it can be replaced as a whole.
        /// </summary>
        public List<PartDefinitionMember> PartDefinitionList
        {
            get { return _partDefinitionList; }
            set { _partDefinitionList = value; }
        }


        public float MinThickness
        {
            get { return _minThickness; }
            set { _minThickness = value; }
        }

        public float MaxThickness
        {
            get { return _maxThickness; }
            set { _maxThickness = value; }
        }

        public float MinWidth
        {
            get { return _minWidth; }
            set { _minWidth = value; }
        }

        public float MaxWidth
        {
            get { return _maxWidth; }
            set { _maxWidth = value; }
        }

        public float MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }

        public bool IncludeMaterialsID
        {
            get { return _includeMaterialsID; }
            set { _includeMaterialsID = value; }
        }

        public string InterfaceVersion
        {
            get { return _interfaceVersion; }
            set { _interfaceVersion = value; }
        }

        /// <summary>
        /// XMLValidator overwrites this after deserializing when the configuration has a
        /// UseFloorAssembly key.
        /// </summary>
        public bool IsUseFloorAssembly
        {
            get { return _isUseFloorAssembly; }
            set { _isUseFloorAssembly = value; }

        }

        public bool IncludeIntersectionsOnEdge
        {
            get { return _includeIntersectionsOnEdge; }
            set { _includeIntersectionsOnEdge = value; }
        }

        public bool IncludeWallPanelIdOnEdge
        {
            get { return _includeWallPanelIdOnEdge; }
            set { _includeWallPanelIdOnEdge = value; }
        }
    }
}
