/*
 * Holds a transformation matrix as text for the Matrix element.
 */
using System.Xml.Serialization;

using LormeNix.Production.Output;

namespace LormeNix.Production.Output.XML
{
  public class LayoutTransform
  {
    [XmlElement("Matrix")] public string Matrix { get; set; }
  }
}
