/*
 * Represents one level of a job and writes it as a Level element holding its bundles in name
 * order. Levels compare by Description so that the job can list them in that order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  public class LevelObj : IComparable<LevelObj>
  {
    public string JobId                      { get; set; }
    public string LevelId                    { get; set; }
    public int LevelNo                       { get; set; }
    public string Description                { get; set; }
    public List<BundleObj> Bundles           { get; set; }


    public LevelObj()
    {
      Bundles = new List<BundleObj>();
    }

    /// <summary>
    /// compactXml drops only JobID here; LevelGuid, LevelNo and Description are always written.
    /// Bundles is sorted in place before writing.
    /// </summary>
    public XElement ToXml(bool compactXml, string precision, int truncate)
    {
      XElement Level = new XElement(XmlMD70aDataFormat.Level);

      if (!compactXml)
      {
        Level.Add(new XElement(XmlMD70aDataFormat.JobID, JobId));
      }

      Level.Add(new XElement(XmlMD70aDataFormat.LevelGuid, LevelId));
      Level.Add(new XElement(XmlMD70aDataFormat.LevelNo, LevelNo));
      Level.Add(new XElement(XmlMD70aDataFormat.Description, Description));

      Bundles.Sort();
      foreach (BundleObj b in Bundles)
      {
        Level.Add(b.ToXml(compactXml, precision,truncate));
      }

      return Level;
    }

    /// <summary>
    /// String.CompareTo on Description, which is culture-sensitive; a null argument sorts before
    /// this level.
    /// </summary>
    public int CompareTo(LevelObj compareObj)
    {
      // If other is not a valid object reference, this instance is greater.
      if (compareObj == null) return 1;

      return Description.CompareTo(compareObj.Description);
    }
  }
}
