/*
 * Collects the header fields of an output file from one of three sources: a wall panel record, an
 * order with a string of wall names, or a floor panel record. Write emits these fields as one
 * semicolon-terminated line each. All three constructors pick the version text from the scheme and
 * stamp the current local time. They also take the interface version from the scheme and the
 * plugin version from the executing assembly. They differ in element description, drawing number,
 * floor number and, for floors, element face. Write emits the lines in a fixed order and adds the
 * floor line only for writers not on V3.
 */
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Utilities;
using System;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.Production.Output.CDT.Sections
{
    public class CDTFileHeader
    {
        #region Constructors

        /// <summary>
        /// Wall header: the floor number is 0, the description follows the record's exterior flag,
        /// the drawing number is the record's external name and the face is OUTSIDE.
        /// </summary>
        public CDTFileHeader(IOutputWallPanelRecord outputWallPanelRecord, string designSoftware, CDTScheme scheme)
        {
            ProductInfo = designSoftware;
            // Any scheme version other than V3 or V4 falls into the last branch and gets the 5.0.8
            // text.
            if (scheme.Version == CDTVersion.V3)
            {
                Version = VERSION_3_TEXT;
            }
            else if (scheme.Version == CDTVersion.V4)
            {
                Version = VERSION_4_TEXT;
            }
            else //// Version == CDTVersion.V5
            {
                Version = VERSION_5_TEXT;
            }
            FileName = outputWallPanelRecord.OrderRecord.ProjectName;
            // DateTime.Now records local time when the header is built, not when it is written.
            CreatedDate = DateTime.Now;
            InterfaceVersion = scheme.InterfaceVersion;
            // Version of the assembly running this code, written as dotted numeric text.
            PluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // The project name fills both FileName and ProjectIdentification.
            ProjectIdentification = outputWallPanelRecord.OrderRecord.ProjectName;
            FloorNumber = 0;
            if (outputWallPanelRecord.IsExterior == true)
                ElementDescription = CDTElementDescription.Exterior;
            else
                ElementDescription = CDTElementDescription.Interior;
            DrawingNumber = outputWallPanelRecord.NameExternal;
            ElementFace = ELEMENT_FACE_OUTSIDE;
        }

        /// <summary>
        /// Header for a manually assembled file: the description is Manual, the caller's wall names
        /// string becomes the drawing number, and the floor number is 0.
        /// </summary>
        public CDTFileHeader(IOutputOrderRecord orderRecord, string wallNames, string designSoftware, CDTScheme scheme)
        {
            ProductInfo = designSoftware;
            if (scheme.Version == CDTVersion.V3)
            {
                Version = VERSION_3_TEXT;
            }
            else if (scheme.Version == CDTVersion.V4)
            {
                Version = VERSION_4_TEXT;
            }
            else //// Version == CDTVersion.V5
            {
                Version = VERSION_5_TEXT;
            }
            FileName = orderRecord.ProjectName;
            CreatedDate = DateTime.Now;
            InterfaceVersion = scheme.InterfaceVersion;
            PluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            ProjectIdentification = orderRecord.ProjectName;
            FloorNumber = 0;
            ElementDescription = CDTElementDescription.Manual;
            DrawingNumber = wallNames;
            ElementFace = ELEMENT_FACE_OUTSIDE;
        }

        /// <summary>
        /// Floor header: the face depends on the version, OUTSIDE for V3 and UP for V4 and later,
        /// and the floor number comes from the record's level number.
        /// </summary>
        public CDTFileHeader(IOutputFloorPanelRecord outputFloorPanelRecord, string designSoftware, CDTScheme scheme)
        {
            ProductInfo = designSoftware;
            if (scheme.Version == CDTVersion.V3)
            {
                Version = VERSION_3_TEXT;
                ElementFace = ELEMENT_FACE_OUTSIDE;
            }
            else
            {
                if (scheme.Version == CDTVersion.V4)
                {
                    Version = VERSION_4_TEXT;
                }
                else //// Version == CDTVersion.V5
                {
                    Version = VERSION_5_TEXT;
                }
                ElementFace = ELEMENT_FACE_UP;
            }
            FileName = outputFloorPanelRecord.OrderRecord.ProjectName;
            CreatedDate = DateTime.Now;
            InterfaceVersion = scheme.InterfaceVersion;
            PluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            ProjectIdentification = outputFloorPanelRecord.OrderRecord.ProjectName;
            FloorNumber = outputFloorPanelRecord.LevelNumber;
            ElementDescription = CDTElementDescription.Floor;
            DrawingNumber = outputFloorPanelRecord.NameExternal;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Texts written after VERSION:=, two-part for V3 and V4 and three-part for V5.
        /// </summary>
        private const string VERSION_3_TEXT = "3.0";
        private const string VERSION_4_TEXT = "4.0";
        private const string VERSION_5_TEXT = "5.0.8";
        private const string ELEMENT_FACE_OUTSIDE = "OUTSIDE";
        private const string ELEMENT_FACE_UP = "UP";

        private string _productInfo;
        public string ProductInfo
        {
            get { return _productInfo; }
            set { _productInfo = value; }
        }

        private string _version;
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        private DateTime _createdDate;
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        private string _projectIdentification;
        public string ProjectIdentification
        {
            get { return _projectIdentification; }
            set { _projectIdentification = value; }
        }

        private int _floorNumber;
        public int FloorNumber
        {
            get { return _floorNumber; }
            set { _floorNumber = value; }
        }

        private CDTElementDescription _elementDescription;
        public CDTElementDescription ElementDescription
        {
            get { return _elementDescription; }
            set { _elementDescription = value; }
        }

        private string _drawingNumber;
        public string DrawingNumber
        {
            get { return _drawingNumber; }
            set { _drawingNumber = value; }
        }

        private string _elementFace;
        public string ElementFace
        {
            get { return _elementFace; }
            set { _elementFace = value; }
        }

        private string _interfaceVersion;
        public string InterfaceVersion
        {
            get { return _interfaceVersion; }
            set { _interfaceVersion = value; }
        }

        private string _pluginVersion;
        public string PluginVersion
        {
            get { return _pluginVersion; }
            set { _pluginVersion = value; }
        }

        #endregion

        #region Methods
        [ExcludeFromCodeCoverage]
        public void Write(CDTWriter writer)
        {
            // Every line is a tag, a colon, the value and a semicolon; product name, file name,
            // timestamp and both versions all go out as TXT lines, told apart only by their order
            // and text prefixes.
            writer.WriteLine("TXT:" + ProductInfo + ";");
            writer.WriteLine("VERSION:=" + Version + ";");
            writer.WriteLine("TXT:" + FileName + ";");
            // DateTime.ToString uses the current culture's format, so the timestamp text varies
            // with the machine's regional settings.
            writer.WriteLine("TXT:Created - " + CreatedDate.ToString() + ";");
            writer.WriteLine("TXT:Interface Version - " + InterfaceVersion + ";");
            writer.WriteLine("TXT:Plugin Version - " + PluginVersion+";");
            writer.WriteLine("PNO:" + ProjectIdentification + ";");

            // This check reads the writer's version, not the Version text chosen in the
            // constructor, so both must agree for the FL line to match the header's version.
            if (writer.Version != CDTVersion.V3)
            {
                writer.WriteLine("FL:" + FloorNumber.ToString()+";");
            }

            // The enum is written by its member name through ToString, for example Exterior or
            // Floor.
            writer.WriteLine("ELD:" + ElementDescription.ToString() + ";");
            writer.WriteLine("DNO:" + DrawingNumber + ";");
            writer.WriteLine("ELF:" + ElementFace + ";");
        }

        #endregion
    }
}
