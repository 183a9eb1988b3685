/*
 * Groups cut material items into purchasable lengths and quantities according to accumulation
 * schemes kept in costing configuration blocks. Accumulate runs each rule of a scheme in order
 * against one shared input list. Range rules remove the items they match from that list, so later
 * rules no longer see them; the other rule kinds leave the list unchanged. Each rule yields
 * AccumulationResult entries per material. Stock lengths come from the material's current costing
 * data through RoundingWastageAPI, and wastage settings can raise quantities.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Common;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;


using MaterialModel = LormeNix.MaterialManagement.BusinessModel.MaterialModel;

namespace LormeNix.Materials.API
{
	public class AccumulationAPI
	{
		private static readonly AccumulationAPI _instance = new AccumulationAPI();
		private readonly MaterialApi _materialApi;
		

		private AccumulationAPI()
		{
			_materialApi = MaterialApi.Instance;
		}

		public static AccumulationAPI Instance
		{
			get { return _instance; }
		}
		/// <summary>
		/// Searches each business's own configuration block first, then the blocks of its
		/// facilities, and returns the first scheme with a matching id, or null when none matches.
		/// </summary>
		public AccumulationSchemeHandle GetAccumulationScheme(Guid schemeId)
		{
			foreach (var orgHandle in _materialApi.DataHandle.BusinessCollection)
			{
				var configBlock = orgHandle.Block;
				if (configBlock != null)
				{
					var scheme = configBlock.AccumulationSchemeCollection.FirstOrDefault(s => s.Id == schemeId);
					if (scheme != null) return scheme;
				}
				foreach (var fac in orgHandle.FacilityCollection)
				{
					configBlock = fac.Block;
					if (configBlock != null)
					{
						var scheme = configBlock.AccumulationSchemeCollection.FirstOrDefault(s => s.Id == schemeId);
						if (scheme != null) return scheme;
					}
				}
			}


			return null;
		}
		/// <summary>
		/// Returns an empty sequence rather than null when the organization has no costing
		/// configuration block.
		/// </summary>
		public IEnumerable<AccumulationSchemeHandle> GetAccumulationSchemes(IOrganization org)
		{
			var block = _materialApi.GetCostingConfigurationBlock(org);
			if (block == null) return Enumerable.Empty<AccumulationSchemeHandle>();
			return block.AccumulationSchemeCollection;
		}
		
		/// <summary>
		/// Results are concatenated in rule order. The caller's list is modified, because range
		/// rules remove the items they claim. Rule types not handled in the switch add nothing.
		/// </summary>
		public List<AccumulationResult> Accumulate(AccumulationSchemeHandle scheme, IList<AccumulationInput> accumulationInput)
		{
			var results = new List<AccumulationResult>();
			foreach (var rule in scheme.AccumulationRules)
			{
				switch (rule.RuleType)
				{
					case AccumulationRuleType.Range:
						results.AddRange(EvaluateRangeRule(rule, accumulationInput));
						break;
					case AccumulationRuleType.RandomLength:
						results.AddRange(EvaluateRandomLengthRule(rule, accumulationInput));
						break;
					case AccumulationRuleType.TotalLinearFootage:
						results.AddRange(EvaluateTotalLinearFootRule(rule, accumulationInput));
						break;
					case AccumulationRuleType.StockLengthOptimization:
						results.AddRange(EvaluateStockLengthOptimizationAccumulationRule(rule, accumulationInput));
						break;
				}
			}
			return results;
		}
		/// <summary>
		/// Returns true only when the formula exists, evaluates without error and yields a
		/// BooleanResult whose value is true. Any other outcome counts as false, so the item fails
		/// the check.
		/// </summary>
		private bool EvaluateAccumulationRuleFormula(IEnumerable<IDynamicPropertyCalculator> calculators, Guid formulaId)
		{
			var result = false;
			var f = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().Get(formulaId, null, false);
			if (f == null) return result;
			var r = f.CalculateResult(calculators);

			if (r.HasError) return result;
			var br = r as BooleanResult;
			if (br == null)
				return result;
			result = br.Value;
			return result;
		}

		/// <summary>
		/// Takes the lengths flagged for costing from the material's product cost at the category's
		/// current effective date, then has RoundingWastageAPI derive the stock length for the
		/// requested length under a BPStockLength rule.
		/// </summary>
		private double GetAccumulatedItemStockLength(float currentLength, Guid materialCostCategoryId, Guid materialId)
		{
			var currentEffectiveDate = MaterialApi.GetCurrentCostEffectiveDate(MaterialApi.Costs.GetMaterialCostCategory(materialCostCategoryId)?.Handle);
			var materialModel = (MaterialModel)MaterialApi.Definitions.FindMaterialModel(null, materialId);
			var productCost = currentEffectiveDate?.ProductCostCollection.Find(materialModel.MaterialKey);
			var productLengths = productCost?.LengthCostCollection.Where(lc => lc.IsUsedForCosting).ToList();
			var rule = new LengthConsumptionRuleHandle
			{
				StockType = StockTypeEnum.BPStockLength
			};
			return RoundingWastageAPI.Instance.CalculateStockLength(rule, productLengths, currentLength, 0);
		}


		private List<AccumulationResult> EvaluateRangeRule(AccumulationRuleHandle rule, IList<AccumulationInput> accumulationInput)
		{
			var result = new List<AccumulationResult>();
			// Rules whose properties are not range properties produce no results.
			if (!(((IAccumulationRule)rule)?.Properties is RangeProperties rangeProperties))
				return result;
			
			foreach (var ruleMaterialId in rule.MaterialList)
			{
				var items = accumulationInput
					.Where(x => x.MaterialId == ruleMaterialId)
					.ToList();

				var foundItems = new List<AccumulationInput>();

				// Both range bounds are inclusive. The loop walks a copied list, so removing items
				// from accumulationInput inside it is allowed.
				foreach (var item in items)
				{
					//Length check
					if (rangeProperties.From > item.Length || item.Length > rangeProperties.To)
						continue;
					//Formula check
					if (Guid.Empty != rangeProperties.FormulaId &&
					    !EvaluateAccumulationRuleFormula(item.Calculators, rangeProperties.FormulaId))
						continue;

					// Removing the item keeps later rules from accumulating it a second time.
					accumulationInput.Remove(item);
					foundItems.Add(item);
				}

				if (foundItems.Any())
				{
					var stockLength = GetAccumulatedItemStockLength((float)rangeProperties.ResultingLength, items.First().MaterialCostCategoryId, ruleMaterialId);

					// The total length of the matched items is divided by the resulting length and
					// rounded up. For example, 3×2 plus 4×1 gives 10, and a resulting length of 6
					// gives ceil(1.67) = 2 pieces.
					var quantity = (int)Math.Ceiling(foundItems.Sum(x => x.Length * x.Quantity) / rangeProperties.ResultingLength);
					quantity = CalculcateQuantityWithWastage(rangeProperties.WastageType, rangeProperties.WastageValue, quantity);

					var accumulationResult = new AccumulationResult(ruleMaterialId, rangeProperties.ResultingLength, stockLength,
						quantity,
						foundItems.Select(x => x.ItemId).ToList());
					result.Add(accumulationResult);
				}
					
			}
			return result;
		}


		private List<AccumulationResult> EvaluateRandomLengthRule(AccumulationRuleHandle rule, IList<AccumulationInput> accumulationInput)
		{
			var result = new List<AccumulationResult>();
			if (!(((IAccumulationRule)rule)?.Properties is RandomLengthProperties randomLengthProperties))
				return result;

			foreach (var ruleMaterialId in rule.MaterialList)
			{
				var items = accumulationInput
					.Where(x => x.MaterialId == ruleMaterialId)
					.ToList();

				var totalLength = items.Sum(x => x.Length * x.Quantity);

				var accumulationResult = result.FirstOrDefault(x => x.MaterialId == ruleMaterialId) ??
				                         new AccumulationResult(ruleMaterialId,
					                         items.Select(x => x.ItemId).ToList());

				// When the material has no input or a zero total length, the result is still added
				// but carries no lengths.
				if (totalLength > 0)
				{
					double leftOver = 0;
					foreach (var member in randomLengthProperties.Members)
					{
						// Each member takes its percentage share of the total length and buys
						// whole pieces of its own length, truncating. A total of 100 and a 40%
						// member of length 12 give 40, which is 3 pieces with 4 added to leftOver.
						var matchingLengthInMeters = (member.Percentage / 100f) * totalLength;
						var quantity = (int)(matchingLengthInMeters / member.Length);
						quantity = CalculcateQuantityWithWastage(member.WastageType, member.WastageValue, quantity);
						var stockLength = GetAccumulatedItemStockLength((float)member.Length, items.First().MaterialCostCategoryId, ruleMaterialId);
						leftOver += (matchingLengthInMeters % member.Length);

						// Members with the same length are merged into one entry by adding their
						// quantities.
						if (accumulationResult.LengthsAndQuantities.Any(x => x.Length == member.Length))
						{
							accumulationResult.LengthsAndQuantities.FirstOrDefault(x => x.Length == member.Length).Quantity += quantity;
						}
						else
						{
							accumulationResult.LengthsAndQuantities.Add(new LengthsAndQuantity
							{
								Length = member.Length,
								StockLength = stockLength,
								Quantity = quantity
							});
						}

					}

					// InsertLeftOverIntoResults relies on this ascending order to find the
					// shortest length that covers the leftover.
					var sortedLengthsAndQuantities = accumulationResult.LengthsAndQuantities.OrderBy(x => x.Length).ToList();

					accumulationResult.LengthsAndQuantities.Clear();
					accumulationResult.LengthsAndQuantities.AddRange(sortedLengthsAndQuantities);

					//Leftovers
					InsertLeftOverIntoResults(accumulationResult.LengthsAndQuantities, leftOver);
				}
				
				result.Add(accumulationResult);
			}

			return result;
		}


	
		/// <summary>
		/// Produces one entry per material with the summed length of all its items, its stock
		/// length and quantity 1. Materials without input are skipped, and no items are removed.
		/// </summary>
		private List<AccumulationResult> EvaluateTotalLinearFootRule(AccumulationRuleHandle rule, IList<AccumulationInput> accumulationInput)
		{
			var result = new List<AccumulationResult>();

			foreach (var ruleMaterialId in rule.MaterialList)
			{
				var items = accumulationInput
					.Where(x => x.MaterialId == ruleMaterialId)
					.ToList();

				if (!items.Any()) continue;

				var totalLength = items.Sum(x => x.Length * x.Quantity);
				var stockLength = GetAccumulatedItemStockLength(totalLength, items.First().MaterialCostCategoryId, ruleMaterialId);
				result.Add(new AccumulationResult(ruleMaterialId, totalLength, stockLength, 1,
					items.Select(x => x.ItemId).ToList()));
			}

			return result;
		}

		/// <summary>
		/// Produces one entry per material with the summed length, its stock length and quantity 1.
		/// Materials without input are skipped, and the input list is not changed.
		/// </summary>
		private List<AccumulationResult> EvaluateStockLengthOptimizationAccumulationRule(AccumulationRuleHandle rule, 
			IList<AccumulationInput> accumulationInput)
		{
			var result = new List<AccumulationResult>();

			foreach (var ruleMaterialId in rule.MaterialList)
			{
				var items = accumulationInput
					.Where(x => x.MaterialId == ruleMaterialId)
					.ToList();

				if (!items.Any()) continue;

				var totalLength = items.Sum(x => x.Length * x.Quantity);
				var stockLength =
					GetAccumulatedItemStockLength(totalLength, items.First().MaterialCostCategoryId, ruleMaterialId);

				result.Add(new AccumulationResult(ruleMaterialId, totalLength, stockLength, 1,
					items.Select(x => x.ItemId).ToList()));
			}

			return result;
		}


		/// <summary>
		/// Adds pieces until the leftover is used up. Each pass gives one piece to the first length
		/// longer than the remainder and stops; if no length is longer, the last and longest entry
		/// gets a piece and the loop goes on. With lengths 6 and 12, a leftover of 15 adds one 12,
		/// leaving 3, and then one 6.
		/// </summary>
		private void InsertLeftOverIntoResults(List<LengthsAndQuantity> lengthsAndQuantities, double leftOverLength)
		{
			while (leftOverLength > 0)
			{

				foreach (var l in lengthsAndQuantities)
				{
					if (l.Length > leftOverLength)
					{
						l.Quantity++;
						leftOverLength -= l.Length;
						break;
					}

					if (l.Length == lengthsAndQuantities.Last().Length)
					{
						l.Quantity++;
						leftOverLength -= l.Length;
					}
					
				}
			}
		}

		/// <summary>
		/// Percent raises the quantity by the percentage and rounds up, so 10 with 5 gives
		/// ceil(10.5) = 11. Value adds the wastage truncated to an integer, so 10 with 2.7 gives
		/// 12. Any other type leaves the quantity unchanged.
		/// </summary>
		private int CalculcateQuantityWithWastage(WastageTypeEnum wastageType, double wastageValue, int quantity)
		{
			var result = quantity;
			if (wastageType == WastageTypeEnum.Percent)
			{
				result = (int)Math.Ceiling(quantity * (wastageValue + 100) / 100);
			}
			else if (wastageType == WastageTypeEnum.Value)
			{
				result += (int)wastageValue;
			}
			return result;
		}
	}
}
