/*
 * Turns a job's item objects into Hundegger BVX files. CreateExport fills the shared _dataset,
 * adjusts its match keys, consolidates items and converts them into BVX parts. Depending on the
 * scheme's SeparateFilesOption, it writes either one file or one file per level or per cassette.
 * Each file goes through WriteBVXFile, and progress is reported to the calling exporter after each
 * file is written. When system trace is on, WriteBVXFile also writes the dataset's item objects as
 * XML beside each BVX file.
 */
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using LormeNix.Plugin.MaterialExportBase;
using LormeNix.Production.Output.ProductionItemObjects;
using LormeNix.Production.Output.Drivers.BVX;
using Daldaren.Security;
using System.Globalization;
using LormeNix.Infrastructure.ProductInfo;
using System.IO;



namespace LormeNix.PlugIn.BVXExporter
{
	public class HundeggerBvxExport : MaterialExport
	{
		#region Constructors

		/// <summary>
		/// Internal, so instances come from within this assembly, such as BvxExporter's StatusForm
		/// property.
		/// </summary>
		internal HundeggerBvxExport()
		{
		}
		#endregion Constructors

		#region Methods
		/// <summary>
		/// Receives either the whole part list or one group of it, and writes a single BVX file at
		/// the given full path.
		/// </summary>
		private void WriteBVXFile(string fileOutput,  IEnumerable<LormeNix.Production.Output.Drivers.BVX.Part> parts)
		{
            
            // DeliveryDate is month.day.year with no zero padding, so month 3, day 7 gives "3.7."
            // followed by the year.
            var baseBVx = new LormeNix.Production.Output.Drivers.BVX.Bvx
            {
                BvxVersion = OutputScheme.FileVersion,
                ProgVersion = LormeNix.Infrastructure.ProductInfo.LormeNixProductInformation.Instance.SuiteVersion.ToString(),
                JobInfo = OutputScheme.JobName
                , Operator = "Lormenix"
                , DeliveryDate = DateTime.Now.Month.ToString(CultureInfo.InvariantCulture) + "." + DateTime.Now.Day.ToString(CultureInfo.InvariantCulture) + "." + DateTime.Now.Year.ToString(CultureInfo.InvariantCulture)
            };
            Bvx bvx = baseBVx;

			// An empty sequence adds no parts, but the write below still runs, so a header-only
			// file is produced.
			if(parts.Count() > 0) //only export the bvx file if there are any items in the part list
			{
                bvx.Parts.AddRange(parts);
			}

            LormeNix.Production.Output.Drivers.BVX.BvxHelpers.WriteBvxToFile(bvx, fileOutput, OutputScheme);

			// The trace reads all of _dataset rather than just these parts, so in split modes
			// every trace file repeats the full item list.
			if (SecurityChecker.IsSystemTrace)
			{
				var itemObjectCollection = new ItemObjects();
				itemObjectCollection._items.AddRange(ItemObjectHelpers.GenerateListForItemObjectCollection(_dataset, "dtItemObject"));
				var itemObjectXml = new XDocument();
				itemObjectXml.Add(itemObjectCollection.ToXml(_units, "Items", "Item", "N2", 2));//Convert the item object document to XML since IO objects is not inherited from XML base class

				var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true };
				// The trace file sits next to the BVX file; only the extension is changed.
				using (var writer = XmlWriter.Create(Path.ChangeExtension(fileOutput, ".ioxml"), settings))
				{
					itemObjectXml.WriteTo(writer);
				}
			}
		}

		/// <summary>
		/// Create an export file in BVX format
		/// </summary>
		public override void CreateExport(IJob job, string fileOutput, MaterialExporter gen)
		{

			//Create dataset
			_dataset = ItemObjectDatabaseHelper.CreateItemObjectDataSet();
			// Must run before the helpers below, which all read and modify _dataset in place.
			PopulateDataset(job, gen);

			//preprocess the dataset to fit the BVX infomation structure
			BvxHelpers.ModifyItemObjectMatchkey(_dataset);

			//Consolidate the item objects only when part identical (info fieldvalue excluded)is consolidatable.
			//otherwise it keeps the default consolidation settings
			MaterialExporterHelpers.GenerateConsolidatededItemObjectCollection(_dataset);

			//Get the list ofBVX part objects
			var partList = BvxHelpers.GenerateBvxPartListForItemObjectCollection(_dataset, OutputScheme, JobName.Trim());

            
            // Only the three listed values are handled; any other value writes no file and fires
            // no progress.
            var fileType = OutputScheme.SeparateFilesOption;
            switch (fileType)
            {
                case "Default":
                    {
                        var fileOut = Path.Combine(fileOutput, FileName.Trim() + ".bvx");
                        WriteBVXFile(fileOut, partList);
                        // The single file counts as one step of one.
                        gen.Fire(1, 1, "Completed!");
                        break;
                    }
                case "By Level":
                    {
                        // For example, levels A and B with postfix "x" give "A-x.bvx" and
                        // "B-x.bvx", with progress 1 of 2 and then 2 of 2.
                        var groupedItemsInLevel = partList.GroupBy(p => p.LevelName);
                        int count = 1;
                        foreach (var g in groupedItemsInLevel)
                        {
                            string levelname = g.Key;
                            if (OutputScheme.FilePostfix.Trim().Length > 0)
                            {
                                levelname = levelname + "-" + OutputScheme.FilePostfix.Trim();
                            }
                            var fileOut = Path.Combine(fileOutput, levelname + ".bvx");
                            WriteBVXFile(fileOut, g);
                            // Count() re-enumerates the grouping on each pass to get the total.
                            gen.Fire(count, groupedItemsInLevel.Count(), "Completed!");
                            count = count + 1;
                        }
                        break;

                    }
                case "By Cassette":
                    {
                        var groupedItemsInCassette = partList.GroupBy(p => p.ParentCassette);
                        int count = 1;
                        foreach (var g in groupedItemsInCassette)
                        {
                            // Parts with no parent cassette are grouped under a null key and
                            // written to "loose.bvx".
                            var cassetteName = g.Key ?? "loose";
                            if (OutputScheme.FilePostfix.Trim().Length > 0)
                            {
                                cassetteName = cassetteName + "-" + OutputScheme.FilePostfix.Trim();
                            }
                            var fileOut = Path.Combine(fileOutput, cassetteName + ".bvx");
                            WriteBVXFile(fileOut, g);
                            gen.Fire(count, groupedItemsInCassette.Count(), "Completed!");
                            count = count + 1;
                        }
                        break;

                    }                
            }
        }
		#endregion Methods
	}

}
