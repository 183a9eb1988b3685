/*
 * Root of the Layout XML document that XmlSerializer writes and reads, carrying units, assembly
 * type, file name and lists of parts, plates, braces, cutting batches, part assemblies and build
 * stacks. The constructor creates the backing lists empty, so callers can add to the properties
 * backed by them without a null check. CustomAttributes is not set by the constructor and starts
 * null. Parts has no companion Specified property, so it is written even when empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    [Serializable]
    [XmlRoot("Layout")]
    public class Layout
    {
        /// <summary>
        /// XmlSerializer writes enum members by name, so the Units element holds Inches or
        /// Millimeters; the byte values matter only to code that casts them.
        /// </summary>
        public enum UnitType : byte
        {
            Inches = 0,
            Millimeters
        }

        public enum AssemblyType : byte
        {
            NotSpecified = 0,
            Truss,
            WallPanel,
            Floor,
        }
        
        private UnitType _units;
        private AssemblyType _assemblyType;
        private List<LayoutPart> _parts;
        private List<LayoutPlate> _plates;
        private List<LayoutBrace> _braces;
        private List<LayoutCustomAttribute> _customAttributes;
        private List<LayoutCuttingBatch> _cutLists;
        private List<LayoutPartAssembly> _partAssemblies;
        private List<LayoutAssemblyStack> _buildAssemblyStacks;

        /// <summary>
        /// Starting as an empty string rather than null means the FileName element is written even
        /// when no name is ever assigned.
        /// </summary>
        [XmlElement("FileName")]
        public string FileName { get; set; } = string.Empty;

        public Layout()
        {
            this._parts = new List<LayoutPart>();
            this._plates = new List<LayoutPlate>();
            this._braces = new List<LayoutBrace>();
            this._customAttributes = new List<LayoutCustomAttribute>();
            this._cutLists = new List<LayoutCuttingBatch>();
            this._partAssemblies = new List<LayoutPartAssembly>();
            this._buildAssemblyStacks = new List<LayoutAssemblyStack>();
        }

        /// <summary>
        /// This auto-property is separate from the lists built in the constructor, so it is null
        /// until assigned.
        /// </summary>
        [XmlArray(ElementName = "CustomAttributes")]
        [XmlArrayItem(ElementName = "CustomAttribute")]
        public List<LayoutCustomAttribute> CustomAttributes
        {
            get;
            set;
        }

        /// <summary>
        /// Returns or sets the _units for this Layout
        /// </summary>
        [XmlElement("Units")]
        public UnitType Units
        {
            get { return _units; }
            set { _units = value; }
        }

        /// <summary>
        /// Returns or sets the AssemblyType for this Layout
        /// </summary>
        [XmlElement("AssemblyType")]
        public AssemblyType LayoutAssemblyType
        {
            get { return _assemblyType; }
            set { _assemblyType = value; }
        }

        /// <summary>
        /// Returns or sets the Parts for this Layout
        /// </summary>
        [XmlArray("Parts", IsNullable = false)]
        public List<LayoutPart> Parts
        {
            get { return _parts; }
            set { _parts = value; }
        }

        /// <summary>
        /// Returns or sets the Plates for this Layout
        /// </summary>
        [XmlArray("Plates", IsNullable = false)]
        public List<LayoutPlate> Plates
        {
            get { return _plates; }
            set { _plates = value; }
        }

        /// <summary>
        /// XmlSerializer reads a property named after a member plus "Specified" to decide whether
        /// to write that member, so an empty Plates list is left out of the XML. Plates must not be
        /// set to null, because this getter reads Count.
        /// </summary>
        [XmlIgnore]
        public bool PlatesSpecified => _plates.Count > 0;

        /// <summary>
        /// The property is Braces, but its element is named Bracing in the XML.
        /// </summary>
        [XmlArray("Bracing", IsNullable = false)]
        public List<LayoutBrace> Braces
        {
            get { return _braces; }
            set { _braces = value; }
        }

        [XmlIgnore]
        public bool BracesSpecified => _braces.Count > 0;

        /// <summary>
        /// Returns or sets the CutLists for this Layout's Output
        /// </summary>
        [XmlArray("Cutting")]
        [XmlArrayItem("Batch")]
        public List<LayoutCuttingBatch> CutLists
        {
            get { return _cutLists; }
            set { _cutLists = value; }
        }

        [XmlIgnore]
        public bool CutListsSpecified => _cutLists.Count > 0;

        /// <summary>
        /// Returns or sets the PartAssemblies for this Layout
        /// </summary>
        [XmlArray("PartAssemblies")]
        [XmlArrayItem("PartAssembly")]
        public List<LayoutPartAssembly> PartAssemblies
        {
            get { return _partAssemblies; }
            set { _partAssemblies = value; }
        }

        /// <summary>
        /// Any() and Count &gt; 0 give the same answer here. The list must still not be null, since
        /// Any throws on a null source.
        /// </summary>
        [XmlIgnore]
        public bool PartAssembliesSpecified => _partAssemblies.Any();

        /// <summary>
        /// Returns or sets the Build for this Layout
        /// </summary>
        [XmlArray("Build")]
        [XmlArrayItem("Stack")]
        public List<LayoutAssemblyStack> AssemblyStacks
        {
            get { return _buildAssemblyStacks; }
            set { _buildAssemblyStacks = value; }
        }

        /// <summary>
        /// No property is named BuildAssembly, so the serializer does not pair this flag with a
        /// member. It takes effect only through AssemblyStacksSpecified below, which decides
        /// whether Build is written.
        /// </summary>
        [XmlIgnore]
        public bool BuildAssemblySpecified => _buildAssemblyStacks.Any();

        /// <summary>
        /// Omits Build when there are no stacks.
        /// </summary>
        [XmlIgnore]
        public bool AssemblyStacksSpecified => BuildAssemblySpecified;
    }
}
