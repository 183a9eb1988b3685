/*
 * Describes one part for XML output, written by XmlSerializer as a Part element with stock sizes,
 * features, custom attributes and print features. The constructor creates the measures and the
 * collections, so getters and the Specified and ShouldSerialize checks can be read at once. The
 * nullable material id is exposed through a string property instead of the Guid itself. An empty
 * Side, AOSide, CustomAttributes or PrintFeatures value is left out of the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using LormeNix.Production.Output;

namespace LormeNix.Production.Output.XML
{
  [Serializable]
  [XmlType("Part")]
  public class LayoutPart
  {
    #region *** Private Variables ***

    private long _uniqueId;
    private string _job;
    private string _assembly;
    private string _description;
    private string _grade;
    private Guid? _materialsId;
    private string _stockLength;
    private LayoutMeasure _stockThickness;
    private LayoutMeasure _stockWidth;
    private string _partType;
    private string _crown;
    private string _assemblyOrderSide;
    private string _side;
    private LayoutFeatures _features;
    private List<LayoutCustomAttribute> _customAttributes;
    private bool _includeMaterialsIdTags;
    private List<LayoutPrintFeature> _printFeatures;


    #endregion
    #region *** Constructors ***

    public LayoutPart()
    {
      _stockLength = string.Empty;

      // Thickness and width start at zero with an "Actual" measure, so they are written as 0.0000
      // rather than being absent.
      _stockThickness = new LayoutMeasure(0.0, "Actual");
      _stockWidth = new LayoutMeasure(0.0, "Actual");
      _customAttributes = new List<LayoutCustomAttribute>();
      _features = new LayoutFeatures();
      _includeMaterialsIdTags = false;
      // An empty side makes SideSpecified false, so no Side element is written until a value is
      // set.
      _side = "";
      _printFeatures = new List<LayoutPrintFeature>();
    }

    #endregion
    #region *** Public Properties ***

    public long UniqueId
    {
      get { return _uniqueId; }
      set { _uniqueId = value; }
    }

    public string Job
    {
      get { return _job; }
      set { _job = value; }
    }

    public string Assembly
    {
      get { return _assembly; }
      set { _assembly = value; }
    }

    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    public string Grade
    {
      get { return _grade; }
      set { _grade = value; }
    }

    /// <summary>
    /// Kept out of the XML; the MaterialsId element comes from MaterialsIdDisplay instead.
    /// </summary>
    [XmlIgnore]
    public Guid? MaterialsId
    {
      get { return _materialsId; }
      set { _materialsId = value; }
    }

    //Removed the default xmlserializer handling of the nullable type for backwards compatibility
    [XmlElement("MaterialsId")]
    public string MaterialsIdDisplay
    {
      get
      {
        // A null id returns null, and the serializer writes no element for a null string.
        if (_materialsId != null)
          return _materialsId.ToString();
        else
          return null;
      }
      set
      {
        Guid parsed;
        // Text that is not a valid Guid, including null or empty text, clears the id instead of
        // throwing.
        _materialsId = Guid.TryParse(value, out parsed) ? parsed : (Guid?)null;
      }
    }

    public string StockLength
    {
      get { return _stockLength; }
      set { _stockLength = value; }
    }

    [XmlElement("StockThickness")]
    public LayoutMeasure StockThickness
    {
      get { return _stockThickness; }
      set { _stockThickness = value; }
    }

    [XmlElement("StockWidth")]
    public LayoutMeasure StockWidth
    {
      get { return _stockWidth; }
      set { _stockWidth = value; }
    }

    public string PartType
    {
      get { return _partType; }
      set { _partType = value; }
    }

    public string Crown
    {
      get { return _crown; }
      set { _crown = value; }
    }

    [XmlElement("Side")]
    public string Side
    {
      get { return _side; }
      set { _side = value; }
    }

    [XmlElement("AOSide")]
    public string AssemblyOrderSide
    {
      get { return _assemblyOrderSide; }
      set { _assemblyOrderSide = value; }
    }

    [XmlElement("Features")]
    public LayoutFeatures Features
    {
      get { return _features; }
      set { _features = value; }
    }

    [XmlArray("CustomAttributes")]
    [XmlArrayItem("CustomAttribute")]
    public List<LayoutCustomAttribute> CustomAttributes
    {
      get { return _customAttributes; }
      set { _customAttributes = value; }
    }

    /// <summary>
    /// Follows the serializer's Specified naming convention to drop CustomAttributes when the list
    /// is empty; the list must not be null here, because Any() throws on a null source.
    /// </summary>
    [XmlIgnore]
    public bool CustomAttributesSpecified
    {
      get { return _customAttributes.Any(); }
    }

    //Removed the default xmlserializer handling of the nullable type for backwards compatibility
    [XmlIgnore]
    public bool MaterialsIdSpecified
    {
      // Only stores the flag callers set; the constructor starts it at false.
      get { return _includeMaterialsIdTags; }
      set { _includeMaterialsIdTags = value; }
    }

    [XmlIgnore]
    public bool SideSpecified
    {
      // Reads the property, so both null and empty suppress the Side element.
      get { return !string.IsNullOrEmpty(Side); }
    }

    [XmlIgnore]
    public bool AssemblyOrderSideSpecified
    {
      get { return !string.IsNullOrEmpty(AssemblyOrderSide); }
    }

    [XmlArray("PrintFeatures")]
    [XmlArrayItem("PrintFeature")]
    public List<LayoutPrintFeature> PrintFeatures
    {
      get { return _printFeatures; }
      set { _printFeatures = value; }
    }

    /// <summary>
    /// Found by the serializer by name; with an empty list no PrintFeatures wrapper is written, and
    /// a null list would throw here.
    /// </summary>
    public bool ShouldSerializePrintFeatures()
    {
      return PrintFeatures.Count > 0;
    }

    #endregion
  }
}
