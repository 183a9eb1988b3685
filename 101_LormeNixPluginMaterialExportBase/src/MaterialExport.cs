/*
 * Abstract base for exports that pull job data into a DataSet; subclasses implement CreateExport.
 * PopulateDataset runs one MmdlGetDataCollection per type in OutputScheme.MmdlTypes into the
 * shared _dataset, limited to OutputScheme.SelectedMaterial. CollectJobMaterialList runs the same
 * types in material query mode and gathers only material names. Both report progress through the
 * MaterialExporter's Fire method, and both show errors in a message box instead of throwing.
 * OutputScheme must be set before either method is called, and PopulateDataset passes _dataset
 * exactly as the subclass left it.
 */
namespace LormeNix.Plugin.MaterialExportBase
{
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using LormeNix.PlugIn.Settings;
    using System.Windows.Forms;
    using LormeNix.Production.mmdl.Utils;


    public abstract class MaterialExport
    {
        protected const string PRECISION = "N2";
        protected const int TRUNCATE = 2;
        protected readonly Units _units = UnitsFactory.DefaultInstance;
        public MaterialExporter Exporter { get; set; }
        public SchemeDef OutputScheme { get; set; }
        public string JobName { get; set; }
        public string FileName { get; set; }
        protected DataSet _dataset;
        public abstract void CreateExport(IJob job, string fileOutput, MaterialExporter gen );

        protected void PopulateDataset(IJob job, MaterialExporter gen)
        {
            // Post-incremented per type, so with three types the fetches get sequence numbers 0, 1
            // and 2.
            var fetchId = 0;


            //fetch job information
            foreach (var fetchType in this.OutputScheme.MmdlTypes)
            {
                // Each type has its own try block, so a failing type is reported and the loop
                // moves on; its sequence number is still used up, because the initializer runs
                // before Run.
                try
                {
                    var dataCol = new MmdlGetDataCollection
                    {
                        CollectionName = fetchType,
                        CollectionType = fetchType,
                        FetchSequence = fetchId++,
                        MaterialQueryMode = false,
                        MaterialKeyList = this.OutputScheme.SelectedMaterial,
                        FireFunc = new Func<int, int, string, int>(gen.Fire)
                    };
                    dataCol.Run(this._dataset, job);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        //get collection of material types
        public List<string> CollectJobMaterialList(IJob job, MaterialExporter gen)   
        {
            // Starts empty, so the method returns an empty list if every type fails or none
            // reports materials.
            var materialCollectionVal = new List<string>();
            var materialCollectionDataSet = new DataSet();
            // Used only for the final progress call, which reports 1 of 1 as completed.
            var fetchId = 1;

            try
            {
                foreach (var fetchType in this.OutputScheme.MmdlTypes)
                {
                    // The collection is named from its type here, and that name also titles the
                    // error box for that type.
                    var collectionName = Helpers.GetCollectionTypeName(fetchType);
                    try
                    {
                        var dataCol = new MmdlGetDataCollection
                        {
                            CollectionType = fetchType,
                            CollectionName = collectionName,
                            MaterialQueryMode = true,
                            MaterialKeyList = this.OutputScheme.SelectedMaterial,
                            FireFunc = new Func<int, int, string, int>(gen.Fire)
                        };
                        // The DataSet is local and is thrown away afterward; only
                        // CollectionMaterials is kept.
                        dataCol.Run(materialCollectionDataSet, job);
                        if (dataCol.CollectionMaterials.Count > 0)
                        {
                            // Names are appended without any duplicate check, so a material found
                            // under two types appears twice.
                            materialCollectionVal.AddRange(dataCol.CollectionMaterials);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString(), collectionName + " Data Collection Error");
                    }
                }

                gen.Fire(fetchId, fetchId, "Completed!");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // After an outer failure, whatever was collected before it is still returned.
            return materialCollectionVal;
        }
    }
}
