/*
 * Declares a compatibility contract with these groups: removing material cost categories and
 * costs; cleaning, inserting and deleting consider lists; linking consider lists and string
 * inventory ids in both directions; adding materials that carry a legacy id; and creating consider
 * lists and cost categories or listing manufacturers. Operations on costs and lists report their
 * outcome as a list of BrokenRule values, while the material additions return the concrete created
 * type. Any signature change here must be matched by every implementing class.
 */
using LormeNix.Common;
using LormeNix.Foundation.Validation;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using System;
using System.Collections.Generic;

namespace LormeNix.MaterialManagement.MaterialsAPI {
        public interface IV2CompatilbityAPI {
                #region Material Cost 
                IList<BrokenRule> DeleteMaterialCostCategory(MaterialCostCategory costCategory);
                IList<BrokenRule> DeleteMaterialCost(MaterialCost cost);
                #endregion // Material Cost;



                #region Consider List 
                IList<BrokenRule> CleanConsiderMaterials(IConsiderList materialList);
                IList<BrokenRule> InsertConsiderList(IConsiderList materialList);
                /// <summary>
                /// The overloads with and without the propagate flag sit side by side, and what the
                /// shorter form does is left to the implementation, so callers who need a given
                /// behaviour should pass the flag.
                /// </summary>
                IList<BrokenRule> InsertConsiderList(IConsiderList materialList, bool propagate);
                IList<BrokenRule> DeleteConsiderList(IConsiderList materialList);
                IList<BrokenRule> DeleteConsiderList(IConsiderList materialList, bool propagate);

                /// <summary>
                /// Takes the concrete ConsiderList class rather than IConsiderList, so a caller
                /// holding only the interface cannot pass it without a cast.
                /// </summary>
                string GetV2InventoryId(ConsiderList materialList);

                Guid? GetConsiderListsIDByInventoryID(string invId, IApplicationCategory applicationCategory, IOrganization org);

                /// <summary>
                /// Takes the list Guid first and the inventory id second, the reverse of how
                /// GetConsiderListsIDByInventoryID is called.
                /// </summary>
                bool AddV2InventoryIdMapping(Guid materialListsId, string inventoryId);
                #endregion // Consider list;


                #region Material
                AlternateLumber AddAlternateLumber(IAlternateLumber existingMaterial, string legacyId, ILumber[] memberLumbers);

                /// <summary>
                /// The two nominal undersize arguments default to 0.0f; C# compiles default values
                /// into each call site, so changing them here affects callers only once they are
                /// rebuilt.
                /// </summary>
                OddSizeLumber AddOddSizeLumber(IOddSizeLumber existingMaterial, string legacyId, IWoodMaterial baseMaterial,
                    float depthUndersize, float widthUndersize, OddSizeTreatmentType treatmentType, string treatmentCode,
                    bool isCambered, float camberRadius, float nominalDepthUndersize = 0.0f, float nominalWidthUndersize = 0.0f);

                UserDefinedSheet AddUserDefinedSheet(IUserdefinedSheet existingMaterial, string legacyId, string name, string description,
                       float actualWidth, float length, float thickness, float weight, string grade, SheetProductTypeEnum productTypeEnum);

                UserDefinedStrip AddUserDefinedStrip(IUserdefinedStrip existingMaterial, string legacyId, string name, string description,
                        float actualWidth, float thickness, float weight, string grade);

                /// <summary>
                /// Four float arguments sit next to each other (nominal then actual width and
                /// depth), so swapping them in a positional call still compiles; named arguments
                /// avoid that.
                /// </summary>
                UserDefinedRectangular AddUserDefinedRectangular(IUserdefinedRectangular existingMaterial, string legacyId, string name, string description,
                        float nominalWidth, float nominalDepth, float actualWidth, float actualDepth, string grade, float weight,
                        string treatment, string condition, string size);

                UserDefinedIShape AddUserDefindIShape(IUserdefinedIShape existingMaterial, string legacyId, string name, string description, 
                        float width, float depth, string grade, float weight, string treatment, float flangeDepth, float webThickness);
                #endregion // Material;


                #region Helpers
                IConsiderList CreateConsiderList(string name, IApplicationCategory application, IOrganization org);

                IMaterialCostCategory CreateMaterialCostCategory(string name, IOrganization org); 
 
                IList<IManufacturer> GetManufacturers();
                #endregion // Helpers
        }
}
