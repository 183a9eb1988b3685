using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.Model.Costing;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View
{
    public class XmlCostImporter
    {
        #region Fields

        private DataHandle _data;

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only if at least one cost or price was written. Unmatched categories,
        /// dates, material categories or part codes are recorded in issues, not thrown. If the file
        /// cannot be deserialized, nothing is updated and issues comes from Deserialize.
        /// </summary>
        public bool ImportMaterialsCosts(DataHandle data, string filePath, out CostImportModel.ValidationIssueTracker issues)
        {
            _data = data ?? throw new ArgumentNullException(nameof(data));

            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentNullException(nameof(filePath));

            var anyUpdated = false;

            var costImport = CostImportModel.Deserialize(filePath, out issues);
            if (costImport != null)
                anyUpdated = UpdateCostsFromImport(costImport, issues);

            return anyUpdated;
        }

        #endregion

        #region Private Helper Methods

        private bool UpdateCostsFromImport(CostImportModel costImport, CostImportModel.ValidationIssueTracker issues)
        {
            var anyUpdated = false;
            var costCategories = _data.SelectedBlockHandle.CostCategoryCollection;

            foreach (var importCostCategory in costImport.CostCategories)
            {
                UpdateCostsFromImportCostCategory(importCostCategory, costCategories, issues, ref anyUpdated);
            }

            return anyUpdated;
        }

        private void UpdateCostsFromImportCostCategory(CostCategoryModel importCostCategory, IEnumerable<CostCategoryHandle> costCategories, CostImportModel.ValidationIssueTracker issues, ref bool anyUpdated)
        {
            // Cost categories match by name, ignoring case under the current culture. Material
            // categories below match by exact case and skip obsolete ones.
            var costCategory = costCategories.FirstOrDefault(cc => string.Equals(cc.Name, importCostCategory.Name, StringComparison.CurrentCultureIgnoreCase));
            if (costCategory == null)
            {
                issues.SetIsMissingCostCategories(importCostCategory.Name);
                return;
            }

            foreach (var importEffectiveDate in importCostCategory.EffectiveDates)
            {
                UpdateCostsFromImportEffectiveDate(importEffectiveDate, costCategory, issues, ref anyUpdated);
            }
        }

        private void UpdateCostsFromImportEffectiveDate(EffectiveDateModel importEffectiveDate, CostCategoryHandle costCategory, CostImportModel.ValidationIssueTracker issues, ref bool anyUpdated)
        {
            // Only the calendar day is compared, so any time of day on the stored effective date
            // is ignored.
            var effectiveDate = costCategory.EffectiveDateCollection.FirstOrDefault(d => d.DateTime.Date == importEffectiveDate.Date);
            if (effectiveDate == null)
            {
                issues.SetIsMissingEffectiveDates(costCategory.Name, importEffectiveDate.Date);
                return;
            }

            foreach (var importMaterialCategory in importEffectiveDate.MaterialCategories)
            {
                UpdateCostsFromImportMaterialCategory(importMaterialCategory, effectiveDate, issues, ref anyUpdated);
            }
        }

        private void UpdateCostsFromImportMaterialCategory(MaterialCategoryModel importMaterialCategory, EffectiveDateHandle effectiveDate, CostImportModel.ValidationIssueTracker issues, ref bool anyUpdated)
        {
            var matCat = _data.MaterialCategoryCollection.FirstOrDefault(mc => mc.IsObsolete == false && mc.Name == importMaterialCategory.Name);
            if (matCat == null)
            {
                issues.SetIsMissingMaterialCategories(importMaterialCategory.Name);
                return;
            }

            foreach (var importMaterial in importMaterialCategory.Materials)
            {
                UpdateCostsFromImportMaterial(importMaterial, effectiveDate, matCat, issues, ref anyUpdated);
            }
        }

        private void UpdateCostsFromImportMaterial(MaterialModel importMaterial, EffectiveDateHandle effectiveDate, MaterialCategoryHandle matCat, CostImportModel.ValidationIssueTracker issues, ref bool anyUpdated)
        {
            // Rejects the whole material if its unit base is not offered by the category's unit
            // base group.
            if (!matCat.GetUnitBaseGroup().UnitBaseList.Any(item => item.Type == importMaterial.UnitBaseType))
            {
                issues.SetHasInvalidMaterials();
                return;
            }

            var partCodeMaterials = _data.PartCodeMaterialCollection[matCat.Id];
            var targetPartCodes = FindPartCodes(partCodeMaterials, importMaterial.PartCode);

            // the part code value of the material can exist in multiple part codes and thereby the material will have
            // multiple part code material rows.  This is a requirement in the engineering code to support mapping nominal
            // stock length size to actual stock length size (for lengths) and also it can map translation part codes to
            // one part code value.

            var anyPartCodesMatch = targetPartCodes.Any();
            if (!anyPartCodesMatch)
            {
                issues.SetIsMissingPartCodes(importMaterial.PartCode);
                return;
            }

            // baseLen is null when the imported material has no stock length
            var baseLen = importMaterial.RawStockLength != null ? new StockLength(importMaterial.ConvertStockLengthToInternal(), importMaterial.Usage) : null;

            var prodCosts = effectiveDate.ProductCostCollection[matCat.Id];

            foreach (var partCodeMaterial in targetPartCodes)
            {
                var productCost = prodCosts[partCodeMaterial.MaterialID];

                if (matCat.IsStockLength)
                {
                    if (productCost == null)
                    {
                        // if the user has made changes to the part code mapping or we've added new stock lengths or 
                        // explicitly removed stock length values then we need to fix them from here
                        productCost = new ProductCostHandle(matCat.Id, partCodeMaterial.MaterialID, CostingMethod.StockLength, matCat.UnitBaseType);
                        prodCosts.Add(productCost);

                        UniqueStockLengthBuilder.CreateAutoGeneratedStockLengths(productCost, matCat);
                    }

                    // find the stock lengths (there could be more than 1) on product that matches the value on part code material OR
                    // the stock length value on the part code item (which should always be present and when they don't match we ignore it)
                    foreach (var lengthCost in productCost.LengthCostCollection)
                    {
                        // The part code comes from the part code item whose stock length is within
                        // tolerance of this row. If no item matches, the material's own part code
                        // is used, and the row is then updated only if it is stocked or used for
                        // costing.
                        var targetStockLength = new StockLength(lengthCost.StockLength, lengthCost.Usage);
                        var targetPartCodeItem = partCodeMaterial.PartCodeItemCollection.FirstOrDefault(x => x.StockLength.IsMatch(targetStockLength, MaterialsGeneralSettings.Instance.SizeTolerance));
                        var partCode = targetPartCodeItem != null ? targetPartCodeItem.PartCodeValue.Text : partCodeMaterial.PartCodeValue.Text;

                        var isMatch = string.Equals(partCode, importMaterial.PartCode, StringComparison.CurrentCultureIgnoreCase);

                        if (isMatch && baseLen != null)
                            isMatch = targetStockLength.IsMatch(baseLen, MaterialsGeneralSettings.Instance.SizeTolerance);

                        if (isMatch)
                            UpdateCosting(lengthCost, matCat, importMaterial, targetPartCodeItem == null, ref anyUpdated);
                    }
                }
                else
                {
                    // ignore imported materials with a stock length for categories that are not stock length based
                    if (baseLen == null)
                    {
                        if (productCost == null)
                        {
                            productCost = new ProductCostHandle(matCat.Id, partCodeMaterial.MaterialID, CostingMethod.Normal, matCat.UnitBaseType);
                            prodCosts.Add(productCost);
                        }

                        UpdateCosting(productCost, matCat, importMaterial, true, ref anyUpdated);
                    }
                    else
                    {
                        issues.SetHasInvalidMaterials();
                    }
                }
            }
        }

        private void UpdateCosting(ICostHandle costHandle, MaterialCategoryHandle matCat, MaterialModel importMaterial, bool requireIsStockedOrUseForCosting, ref bool anyUpdated)
        {
            // When required is false the write always happens. Otherwise it happens only if the
            // cost is stocked or used for costing.
            if (!requireIsStockedOrUseForCosting || costHandle.IsStocked || costHandle.IsUsedForCosting)
            {
                anyUpdated = true;
                costHandle.UnitBaseType = importMaterial.UnitBaseType;
                // The shape decides how the unit base converts. Cost and price are stored in
                // internal units after that conversion.
                var isLengthShape = matCat.ShapeItem.Shape == ShapeType.DurationLength;
                var unitBase = UnitBaseHandle.Get(importMaterial.UnitBaseType, isLengthShape);
                costHandle.Cost = unitBase.ConvertToInternalUnit(importMaterial.Cost);
                costHandle.Price = unitBase.ConvertToInternalUnit(importMaterial.Price);
            }
        }

        /// <summary>
        /// Returns each part code material at most once. It is returned if its own part code, or
        /// any of its length part code items, equals the name, ignoring case. An empty result means
        /// no match.
        /// </summary>
        private IEnumerable<PartCodeMaterialHandle> FindPartCodes(MaterialCategoryPartCodes mcPartCodes, string partCodeName)
        {
            // PartCodeHandle could also mean PartCodeItemHandle since the later is a subset of the first object
            var toReturn = new List<PartCodeMaterialHandle>();

            foreach (var partCodeMaterial in mcPartCodes)
            {
                if (string.Equals(partCodeMaterial.PartCodeValue.Text, partCodeName, StringComparison.CurrentCultureIgnoreCase))
                {
                    toReturn.Add(partCodeMaterial);
                }
                else
                {
                    // also check if part code value matches the lenght target part code (which is really a type of 'part code'-like value)
                    foreach (var partCodeItem in partCodeMaterial.PartCodeItemCollection)
                    {
                        if (string.Equals(partCodeItem.PartCodeValue.Text, partCodeName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // we have a match - return the PartCodeMaterialHandle and not the PartCodeItemHandle since PartCodeMaterialHandle
                            // has the MaterialID values
                            toReturn.Add(partCodeMaterial);
                            // Stops after the first matching item so the same material is not
                            // added twice.
                            break;
                        }
                    }
                }
            }

            return toReturn;
        }

        #endregion
    }
}
