/*
 * Groups panels into a bundle and writes it as an XML element: bundle fields first, then each
 * panel's element in the order PanelObj's sort gives. Bundles compare by BundleName so that a
 * level can list them in name order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Daldaren.Utilities;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  public class BundleObj : IComparable<BundleObj>
  {
    public string JobId {get; set;}
    public string LevelId {get; set;}
    public int LevelNo {get; set;}
    public string BundleId {get; set;}
    public string BundleName {get; set;}
    public string Description {get; set;}
    public string Type {get; set;}
    public float Weight {get; set;}
    public List<PanelObj> Panels {get; set;}

    public BundleObj()
    {
      Panels = new List<PanelObj>();
    }

    /// <summary>
    /// compactXml drops the job and level identifiers and is also passed down to each panel.
    /// BundleName is written under the Label element name. Panels is sorted in place on every call.
    /// </summary>
    public XElement ToXml(bool compactXml, string precision, int truncate)
    {
      XElement bundle = new XElement(XmlMD70aDataFormat.Bundle);

      if (!compactXml)
      {
        bundle.Add(new XElement(XmlMD70aDataFormat.JobID, JobId));
        bundle.Add(new XElement(XmlMD70aDataFormat.LevelGuid, LevelId));
        bundle.Add(new XElement(XmlMD70aDataFormat.LevelNo, LevelNo));
      }

      bundle.Add(new XElement(XmlMD70aDataFormat.BundleGuid, BundleId));
      bundle.Add(new XElement(XmlMD70aDataFormat.Label, BundleName));
      bundle.Add(new XElement(XmlMD70aDataFormat.Type, Type));
      bundle.Add(new XElement(XmlMD70aDataFormat.Weight, OutputFormat.RoundAndTruncate(Weight, precision, truncate)));

      Panels.Sort();

      foreach (PanelObj p in Panels)
      {
        bundle.Add(p.ToXml(compactXml, precision,truncate));
      }

      return bundle;
    }

    /// <summary>
    /// Uses String.CompareTo, a culture-sensitive comparison of the names; a null argument sorts
    /// before this bundle.
    /// </summary>
    public int CompareTo(BundleObj compareObj)
    {
      // If other is not a valid object reference, this instance is greater.
      if (compareObj == null) return 1;

      return BundleName.CompareTo(compareObj.BundleName);
    }
  }
}
