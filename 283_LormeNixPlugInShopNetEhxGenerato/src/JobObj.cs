/*
 * Builds the root Job element of the output tree: the job-wide descriptive fields, then every
 * level sorted by description, then an optional Beams group. Levels in turn write their bundles,
 * and bundles their panels. One ToXml call here therefore serializes the whole job and sorts, in
 * place, each list it passes through. Beams holds general ItemObject instances, but only
 * RectPrismObject items are written.
 */
using LormeNix.Production.Output.ProductionItemObjects;
using System.Collections.Generic;
using System.Xml.Linq;
using Daldaren.Shared;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  public class JobObj
  {
    public string Customer                       { get; set; }
    public string Project                        { get; set; }
    public string Phase                          { get; set; }
    public string StructureType                  { get; set; }
    public string BuildingName                   { get; set; }
    public string LotName                        { get; set; }
    public string UnitName                       { get; set; }
    public string JobId                          { get; set; }
    public string DesignSoftware                 { get; set; }
    public string DesignerPerson                 { get; set; }
    public string WorkStation                    { get; set; }
    public string Model                          { get; set; }
    public string DepthProjection                { get; set; }
    public string FileDate                       { get; set; }
    public string ScheduleDate                   { get; set; }
    public string JobPath                        { get; set; }
    public List<LevelObj> Levels                 { get; set; }
    public List<ItemObject> Beams                { get; set; }

    public JobObj()
    {
      Levels = new List<LevelObj>();
      Beams = new List<ItemObject>();
    }

    /// <summary>
    /// units is used only for the beam elements; compactXml, precision and truncate are handed down
    /// unchanged to every level.
    /// </summary>
    public XElement ToXml(Units units, bool compactXml, string precision, int truncate)
    {
      XElement job = new XElement(XmlMD70aDataFormat.Job);

      job.Add(new XElement(XmlMD70aDataFormat.JobID, JobId));
      job.Add(new XElement(XmlMD70aDataFormat.Customer, Customer));
      job.Add(new XElement(XmlMD70aDataFormat.Project, Project));
      job.Add(new XElement(XmlMD70aDataFormat.Phase, Phase));
      job.Add(new XElement(XmlMD70aDataFormat.StructureType, StructureType));
      job.Add(new XElement(XmlMD70aDataFormat.BuildingName, BuildingName));
      job.Add(new XElement(XmlMD70aDataFormat.LotName, LotName));
      job.Add(new XElement(XmlMD70aDataFormat.UnitName, UnitName));
      job.Add(new XElement(XmlMD70aDataFormat.DesignSoftware, DesignSoftware));
      job.Add(new XElement(XmlMD70aDataFormat.DesignerPerson, DesignerPerson));
      job.Add(new XElement(XmlMD70aDataFormat.WorkStation, WorkStation));
      job.Add(new XElement(XmlMD70aDataFormat.Model, Model));
      job.Add(new XElement(XmlMD70aDataFormat.DepthProjection, DepthProjection));
      job.Add(new XElement(XmlMD70aDataFormat.FileDate, FileDate));
      job.Add(new XElement(XmlMD70aDataFormat.ScheduleDate, ScheduleDate));
      job.Add(new XElement(XmlMD70aDataFormat.JobPath, JobPath));

      // Add the levels
      Levels.Sort();

      foreach (LevelObj l in Levels)
      {
        job.Add(l.ToXml(compactXml, precision, truncate));
      }

      // The Beams element appears whenever the list is non-empty. If no item turns out to be a
      // RectPrismObject, it is still added, with no children.
      if (Beams.Count > 0)
      {
        // Sort them
        Beams.Sort(delegate(ItemObject io1, ItemObject io2)
        {
          // Items that are not RectPrismObject become null here. Comparing the two bools puts
          // those items after every RectPrismObject, because false sorts before true, and two such
          // items compare equal. Example: a prism against a plain ItemObject gives
          // false.CompareTo(true), a negative value, so the prism comes first. Prisms are ordered
          // among themselves by PartLabel.
          RectPrismObject rpo1 = io1 as RectPrismObject;
          RectPrismObject rpo2 = io2 as RectPrismObject;

          if (rpo1 == null || rpo2 == null)
            return (rpo1 == null).CompareTo(rpo2 == null);

          return rpo1.PartLabel.CompareTo(rpo2.PartLabel);
        });

        XElement beams = new XElement(XmlMD70aDataFormat.Beams);

        // Add them and their features
        foreach (ItemObject item in Beams)
        {
          // Non-prism items stay in the list but produce no element.
          if (item is RectPrismObject)
          {
            RectPrismObject rpo = item as RectPrismObject;
            beams.Add(rpo.ToXml(units, XmlMD70aDataFormat.Beam, precision,truncate));
          }
        }

        job.Add(beams);
      }

      return job;
    }
  }
}
