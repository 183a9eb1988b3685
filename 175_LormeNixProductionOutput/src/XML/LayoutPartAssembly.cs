/*
 * Describes an assembly for XML output: its id, job, description, camber, custom attributes, and
 * the lists of parts, plates and bracing it holds. The constructor sets job and description to
 * empty strings and creates the four lists, so each Specified check can call Any() without a null
 * test. Through the serializer's Specified convention, each list element is written only when it
 * holds at least one item.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
  public class LayoutPartAssembly
  {
    private long _assemblyId;
    private string _job;
    private string _description;
    private string _camber;
    private List<LayoutAssemblyPart> _assemblyParts;
    private List<LayoutAssemblyPlate> _assemblyPlates;
    private List<LayoutAssemblyBracing> _assemblyBracing;
    private List<LayoutCustomAttribute> _customAttributes;

    public LayoutPartAssembly()
    {
      // Job and Description start empty rather than null, so their elements are still written;
      // Camber stays null and is omitted until it is set.
      _description = string.Empty;
      _job = string.Empty;
      _assemblyParts = new List<LayoutAssemblyPart>();
      _assemblyPlates = new List<LayoutAssemblyPlate>();
      _assemblyBracing = new List<LayoutAssemblyBracing>();
      _customAttributes = new List<LayoutCustomAttribute>();
    }

    #region *** Public Properties ***

    [XmlElement("UniqueId")]
    public long UniqueId
    {
      get
      {
        return _assemblyId;
      }
      set
      {
        _assemblyId = value;
      }
    }

    [XmlElement("Job")]
    public string Job
    {
      get
      {
        return _job;
      }
      set
      {
        _job = value;
      }
    }

    [XmlElement("Description")]
    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        _description = value;
      }
    }

    [XmlElement("Camber")]
    public string Camber
    {
      get
      {
        return _camber;
      }
      set
      {
        _camber = value;
      }
    }

    [XmlArray("CustomAttributes")]
    [XmlArrayItem("CustomAttribute")]
    public List<LayoutCustomAttribute> CustomAttributes
    {
      get
      {
        return _customAttributes;
      }
      set
      {
        _customAttributes = value;
      }
    }

    [XmlArray("AssemblyParts")]
    [XmlArrayItem("AssemblyPart")]
    public List<LayoutAssemblyPart> AssemblyParts
    {
      get
      {
        return _assemblyParts;
      }
      set
      {
        // Setting any of these lists to null makes its Specified getter throw during
        // serialization, so assign an empty list instead.
        _assemblyParts = value;
      }
    }

    [XmlIgnore]
    public bool AssemblyPartsSpecified
    {
      get { return _assemblyParts.Any(); }
    }


    [XmlArray("AssemblyPlates")]
    [XmlArrayItem("AssemblyPlate")]
    public List<LayoutAssemblyPlate> AssemblyPlates
    {
      get { return _assemblyPlates; }
      set
      {
        _assemblyPlates = value;
      }
    }

    [XmlIgnore]
    public bool AssemblyPlatesSpecified
    {
      get { return _assemblyPlates.Any(); }
    }

    /// <summary>
    /// With no item attribute here, the element names inside AssemblyBracing follow the
    /// serializer's defaults for the item type.
    /// </summary>
    [XmlArray("AssemblyBracing")]
    public List<LayoutAssemblyBracing> AssemblyBracing
    {
      get { return _assemblyBracing; }
      set
      {
        _assemblyBracing = value;
      }
    }

    [XmlIgnore]
    public bool AssemblyBracingSpecified
    {
      get { return _assemblyBracing.Any(); }
    }


    [XmlIgnore]
    public bool CustomAttributesSpecified
    {
      get { return _customAttributes.Any(); }
    }

    #endregion
  }
}
