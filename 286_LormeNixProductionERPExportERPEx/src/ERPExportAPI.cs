/*
 * Turns production material lists into ERP export files.
 * GetMaterialInfoConsolidatedByMaterialAndLength merges raw (material, count) pairs into one
 * ProductionOutputMaterial per material and stock length, looking up names and part codes through
 * MaterialApi. A list of that shape can be written as a comma separated text file, or built into a
 * WorkOrder, WorkOrderHeader and WorkOrderLine tree and written as XML with XmlSerializer. Both
 * writers delete any existing file first and report file errors through a bool result and an error
 * message instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Foundation.Units.UI;
using LormeNix.MaterialManagement.BusinessInterfaces;


namespace LormeNix.Production.ERPExport.ERPExportManager

{
   public class ERPExportAPI
    {

        /// <summary>
        /// Builds a WorkOrder with one header and one "Source" line per material, then passes it to
        /// the XML serializer; the returned bool and errorMessage come from that call.
        /// </summary>
        public bool WriteBizTrakFileOutput(IEnumerable<ProductionOutputMaterial> materialInformationCollection, string workOrderNumber, string description, string fullFileName, out string errorMessage)
        {
            errorMessage = string.Empty;
            WorkOrder workOrder = new WorkOrder();
            WorkOrderHeader workOrderHeader = new WorkOrderHeader();
            workOrderHeader.Description = description;
            // XmlSerializer leaves out a null string element, so a null or empty number becomes a
            // single space and the ExternalWONumber element is still written.
            workOrderHeader.WorkOrderNumber = string.IsNullOrEmpty(workOrderNumber) ? " " : workOrderNumber;
            workOrder.WorkOrderHeader = workOrderHeader;
            // AVOLine is left null, so XmlSerializer writes no AVOLine elements for this work
            // order.
            workOrder.WorkOrderLines = new List<WorkOrderLine>();
            foreach (ProductionOutputMaterial materialInfo in materialInformationCollection)
            {
               WorkOrderLine workOrderLine = new WorkOrderLine();
                workOrderLine.Type = "Source";
                // Same single-space substitution as the header, so each line keeps a ProductCode
                // element.
                workOrderLine.ProductCode = string.IsNullOrEmpty(materialInfo.PartCode) ? " " : materialInfo.PartCode;  
                Quantity quantity = new Quantity();
                quantity.Amount = materialInfo.Quantity;
                // Every line uses the unit code EA, whatever UnitOfMeasure the material carries.
                quantity.UOMCode = "EA";
                workOrderLine.Quantity = quantity;
                workOrder.WorkOrderLines.Add(workOrderLine);
            }
            return SerializeBizTrakFileOutputToERPFormat(fullFileName, workOrder, out errorMessage);
             
        }

        /// <summary>
        /// Writes a header row and then one Description,Quantity,ProductCode row per material. Any
        /// exception returns false with its message.
        /// </summary>
        public bool WriteCSVFileOutput(IEnumerable<ProductionOutputMaterial> materialInformationCollection, string workOrderNumber, string description, string fullFileName, out string errorMessage)
        {
            bool result = true;
            errorMessage = string.Empty;
            try
            {
                if (File.Exists(fullFileName))
                {
                    File.Delete(fullFileName);
                }

                using (StreamWriter outfile = File.CreateText(fullFileName))
                {
                    outfile.WriteLine(String.Format("{0},{1},{2}", "Description", "Quantity", "ProductCode"));
                    foreach (ProductionOutputMaterial materialInfo in materialInformationCollection)
                    {
                        // Commas in the description become periods so the row keeps three columns.
                        // A null Description throws inside the try, so the method returns false
                        // and leaves the rows written before it in the file.
                        outfile.WriteLine(string.Format("{0},{1},{2}", materialInfo.Description.Replace(",", "."), materialInfo.Quantity, materialInfo.PartCode));
                    }
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Serializes the whole WorkOrder with WorkOrder as the root element. FileShare.None blocks
        /// other access to the file while it is written.
        /// </summary>
        private bool SerializeBizTrakFileOutputToERPFormat(string fileName, WorkOrder workOrder, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                var xmlSerializer = new XmlSerializer(typeof(WorkOrder));
                using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    xmlSerializer.Serialize(fileStream, workOrder);
                }
            }
            catch(Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
            return true;

        }

        /// <summary>
        /// Shared converter that turns a decimal stock length into the text appended to each
        /// consolidated description.
        /// </summary>
        private static LengthConverter _lengthConverter = new LengthConverter(); 

        /// <summary>
        /// Returns members of material information collection which is grouped by material and length adding quantity of members within a group.
        /// </summary>
        /// <param name="productionMaterials"> Material information collection </param>
        /// <returns> Collection of new ProductionOutputMaterial objects with recalculated quantities</returns>
        public IEnumerable<ProductionOutputMaterial> GetMaterialInfoConsolidatedByMaterialAndLength(IList<Tuple<ProductionOutputMaterial, int>> productionMaterials, Guid? facilityId = null)
        {
            // Example: (A, 6000, count 3), (A, 6000, 2) and (A, 4000, 1) give two entries, A at
            // 6000 with quantity 5 and A at 4000 with quantity 1. Entries without a material id
            // come first in the list, then the identified groups in order of first appearance.
            List<ProductionOutputMaterial> consolidatedMaterialInformationList = new List<ProductionOutputMaterial>();

            // add the material that doesn't have any materials id
            var namedMaterialOB = productionMaterials.Where(p => p.Item1.MaterialsId == Guid.Empty);
            // Entries without a material id get a description and a quantity but no PartCode.
            if (namedMaterialOB.Any())
            {
                // split the named materials into their named material types
                var namedMaterialSplit = namedMaterialOB.GroupBy(b => new Tuple<string, decimal>(b.Item1.Description, b.Item1.StockLength), b => b);

                foreach (var matTypes in namedMaterialSplit)
                {
                    consolidatedMaterialInformationList.Add(new ProductionOutputMaterial
                                                      {
                                                          Description =
                                                              String.Format("{0} - {1}",
                                                                            matTypes.ElementAt(0).Item1.Description,
                                                                            _lengthConverter.Convert(matTypes.ElementAt(0).Item1.StockLength, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture)),
                                                          Quantity =
                                                              (decimal) matTypes.Sum(gp => gp.Item2)
                                                      });

                }
            }


            // This grouping uses the id and length only, so every id-less entry of one length
            // would share a group; the check below skips those groups because the pass above
            // already split them by description.
            foreach (var materialGroup in productionMaterials.GroupBy(b => new Tuple<Guid, decimal>(b.Item1.MaterialsId, b.Item1.StockLength), b => b))
            {
                IMaterial material = MaterialApi.Definitions.FindMaterial(materialGroup.ElementAt(0).Item1.MaterialsId);

                if (materialGroup.ElementAt(0).Item1.MaterialsId != Guid.Empty)
                {
                    // The name falls back to the first entry's description when FindMaterial
                    // returns null.
                    consolidatedMaterialInformationList.Add(new ProductionOutputMaterial
                        {
                            Description = String.Format("{0} - {1}", material != null ? material.Name : materialGroup.ElementAt(0).Item1.Description, _lengthConverter.Convert(materialGroup.ElementAt(0).Item1.StockLength, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture)),
                            PartCode = GetPartCode(materialGroup.ElementAt(0).Item1.MaterialsId, materialGroup.ElementAt(0).Item1.StockLength, facilityId),
                            Quantity = (decimal)materialGroup.Sum(gp => gp.Item2)
                        });
                }

            }

            return consolidatedMaterialInformationList;
        }

        

        /// <summary>
        /// Gets the part code.
        /// </summary>
        /// <param name="materialsId">The materials id.</param>
        /// <param name="length">The length.</param>
        /// <param name="facilityId">The facility id.</param>
        /// <returns>System.String.</returns>
        private string GetPartCode(Guid materialsId, decimal length, Guid? facilityId = null)
        {
            // Returns an empty string when no part code matches.
            string partCode = string.Empty;
            var partCodes = MaterialApi.PartCode.GetPartCodesForMaterials(new[] { materialsId }, facilityId);
            
            // Prefers a part code whose block stock length equals the requested length, compared
            // as float, for example 6000m against 6000f.
            var withOrder = partCodes.FirstOrDefault(pc => pc.MaterialBlock.StockLength == (float)length);
            // Otherwise falls back to a part code whose stock length is zero.
            if (withOrder == null) withOrder = partCodes.FirstOrDefault(pc => pc.MaterialBlock.StockLength == 0);
            if (withOrder != null) partCode = withOrder.PartCode.Text;
            return partCode;
        }
    }
}
