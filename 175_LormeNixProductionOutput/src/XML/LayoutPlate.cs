/*
 * Describes a plate for XML output as a Plate element with an id, a description, the thickness as
 * text and an outline held as a list of coordinates inside a Profile wrapper.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using LormeNix.Production.Output;

namespace LormeNix.Production.Output.XML
{
  [Serializable]
  [XmlType("Plate")]
  public class LayoutPlate
  {
    private List<LayoutCoords> _profile;

    public LayoutPlate()
    {
      // Starts with an empty profile, so callers can add points without creating the list first.
      _profile = new List<LayoutCoords>();
    }

    [XmlElement("UniqueId")]
    public long PlateId{ get; set; }

    [XmlElement("Description")]
    public string Description{ get; set; }

    [XmlElement("Thickness")]
    public string Thickness{ get; set; }

    [XmlArray("Profile")]
    public List<LayoutCoords> Profile
    {
      get { return _profile; }
      set { _profile = value; }
    }

  }
}
