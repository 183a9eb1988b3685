using System.Xml.Linq;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
    /// <summary>
    /// An object for holding individual material(board) data. Used by ShopNetEHX_Exporter.
    /// </summary>
    public class MaterialObj
    {
        /// <summary>Material ID reference.</summary>
        public long MaterialIdRef { get; set; }
        /// <summary>The description.</summary>
        public string Description { get; set; }
        /// <summary>The type of material (board member, metal product, other).</summary>
        public string MaterialType { get; set; }
        /// <summary>The species and grade.</summary>
        public string SpeciesGrade { get; set; }
        /// <summary>The grade.</summary>
        public string Grade { get; set; }
        /// <summary>The species.</summary>
        public string Species { get; set; }
        /// <summary>The size.</summary>
        public string Size { get; set; }
        /// <summary>The actual thickness.</summary>
        public float ActualThickness { get; set; }
        /// <summary>The actual width.</summary>
        public float ActualWidth { get; set; }
        /// <summary>The actual length.</summary>
        public float ActualLength { get; set; }
        /// <summary>The nominal thickness.</summary>
        public float NominalThickness { get; set; }
        /// <summary>The nominal width.</summary>
        public float NominalWidth { get; set; }
        /// <summary>The nominal length.</summary>
        public float NominalLength { get; set; }
        /// <summary>The board feet.</summary>
        public float BoardFeet { get; set; }
        /// <summary>The thiickness.</summary>
        public float Thickness { get; set; }
        /// <summary>The width.</summary>
        public float Width { get; set; }
        /// <summary>The board unique identifier.</summary>
        public string BoardGuid { get; set; }
        /// <summary>Indicating whether this part is a pre-cut member.</summary>
        public int PreCut { get; set; }
        /// <summary>The material's id of the part.</summary>
        public string MaterialsId { get; set; }
        /// <summary>The treatment.</summary>
        public string Treatment { get; set; }
        /// <summary>The part code.</summary>
        public string PartCode { get; set; } = string.Empty;
        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialObj"/> class.
        /// </summary>
        public MaterialObj()
        {
            // Numeric fields start at zero so an unset dimension is written as a rounded zero
            // rather than left out.
            ActualThickness = 0;
            ActualWidth = 0;
            ActualLength = 0;
            NominalThickness = 0;
            NominalWidth = 0;
            NominalLength = 0;
            BoardFeet = 0;
            PreCut = 0;
            Width = 0;
            Thickness = 0;
            // MaterialsId and Treatment start empty, but Description, MaterialType, Grade,
            // Species, Size and BoardGuid are not set here and stay null until assigned.
            MaterialsId = "";
            Treatment = "";
        }
        /// <summary>
        /// Writes material information out to XML format.
        /// </summary>
        /// <param name="precision">Number of digits after the decimal.</param>
        /// <param name="truncate">Indicates whether or not trailing zeroes will be kept after the decimal.</param>
        /// <returns>EHX XML element</returns>
        public XElement ToXml(string precision, int truncate)
        {
            // Children are written in a fixed order. Code that reads this element by position
            // depends on that order, so new fields belong at the end.
            XElement matXMLobj = new XElement("Material");

            // MaterialIdRef is a long and is written as a plain integer, without rounding.
            matXMLobj.Add(new XElement("MaterialIDRef", MaterialIdRef));
            matXMLobj.Add(new XElement("Description", Description));
            matXMLobj.Add(new XElement("MaterialType", MaterialType));
            matXMLobj.Add(new XElement("SpeciesGrade", SpeciesGrade));
            matXMLobj.Add(new XElement("Grade", Grade));
            matXMLobj.Add(new XElement("Species", Species));
            matXMLobj.Add(new XElement("Size", Size));
            // Every float dimension is passed through the same precision and truncate settings, so
            // all sizes in one export share one format.
            matXMLobj.Add(new XElement("ActualThickness", Daldaren.Utilities.OutputFormat.RoundAndTruncate(ActualThickness, precision, truncate)));
            matXMLobj.Add(new XElement("ActualWidth", Daldaren.Utilities.OutputFormat.RoundAndTruncate(ActualWidth, precision, truncate)));
            matXMLobj.Add(new XElement("ActualLength", Daldaren.Utilities.OutputFormat.RoundAndTruncate(ActualLength, precision, truncate)));
            matXMLobj.Add(new XElement("NominalThickness", Daldaren.Utilities.OutputFormat.RoundAndTruncate(NominalThickness, precision, truncate)));
            matXMLobj.Add(new XElement("NominalWidth", Daldaren.Utilities.OutputFormat.RoundAndTruncate(NominalWidth, precision, truncate)));
            matXMLobj.Add(new XElement("NominalLength", Daldaren.Utilities.OutputFormat.RoundAndTruncate(NominalLength, precision, truncate)));
            matXMLobj.Add(new XElement("BoardFeet", Daldaren.Utilities.OutputFormat.RoundAndTruncate(BoardFeet, precision, truncate)));
            matXMLobj.Add(new XElement("Thickness", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Thickness, precision, truncate)));
            matXMLobj.Add(new XElement("Width", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Width, precision, truncate)));
            matXMLobj.Add(new XElement("BoardGuid", BoardGuid));
            // PreCut is an int flag and is written as a number rather than as a YES or NO string.
            matXMLobj.Add(new XElement("PreCut", PreCut));
            matXMLobj.Add(new XElement("MaterialsId", MaterialsId));
            matXMLobj.Add(new XElement("Treatment", Treatment));
            // PartCode defaults to an empty string in its initializer, so this element is always
            // present, even when no code was assigned.
            matXMLobj.Add(new XElement("PartCode", PartCode));

            return matXMLobj;
        }
    }
}
