/*
 * Computes the material cost of trusses and wood walls by turning each costable piece into a
 * MaterialPieceInfo paired with a count, then pricing each pair through MaterialApi.Costs and
 * summing cost times count. The truss and wall entry points gather pieces through private
 * collectors. These skip pieces that have no lumber or plate material, and members or wall pieces
 * with no polygon. A member's length is first checked against a rounding/wastage rule. When no
 * rule applies, the length is replaced by a stock length from the cost category. Material and
 * cost-category data come from the shared DataModel.Instance caches, and the class also lists cost
 * categories for an organization.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Defaults;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Integration.FramingModel;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Pieces;
using LormeNix.TrussBase;
using LormeNix.TrussHelper;
using System;
using System.Collections.Generic;
using Organization = LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization;
using IOrganization = LormeNix.Common.IOrganization;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.ComponentCosting.Interfaces;

namespace LormeNix.ComponentCosting.Implementation
{
   /// <summary>
   /// Stateless apart from the shared instance, so every method works only from its arguments and
   /// the global DataModel and MaterialApi services.
   /// </summary>
   public class ComponentMaterialCostingAPI : IComponentMaterialCostingAPI
   {
      /// <summary>
      /// Backing field for Instance; stays null until the property is first read.
      /// </summary>
      static ComponentMaterialCostingAPI _instance;
      /// <summary>
      /// Public, so callers can also create separate instances beside the shared one.
      /// </summary>
      public ComponentMaterialCostingAPI()
      {
      }

      public static IComponentMaterialCostingAPI Instance
      {
         get
         {
            // Lazily creates the shared instance on first access and returns the same object on
            // each later call.
            if (_instance == null)
            {
               _instance = new ComponentMaterialCostingAPI();
            }

            return _instance;
         }
      }
      /// <summary>
      /// Get all the material cost categories for the database for the specified facility.
      /// </summary>
      /// <param name="facilityId">The facility identifier.</param>
      /// <returns>The list of material cost categories.</returns>
      public IEnumerable<IdValuePair> GetMaterialCostCategories(Guid facilityId)
      {
         // The facility identifier is used directly as the organization key for the lookup below.
         Guid organizationId = facilityId;
         // Obtains the organization manager from the mapper and casts it to the root-entity
         // manager type so that Get by id is available.
         RootEntityManagerBC<Organization, OrganizationManagerBC> orgManager = (RootEntityManagerBC<Organization, OrganizationManagerBC>)ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>();
         Organization org = orgManager.Get(organizationId);

         List<IdValuePair> costCategories = new List<IdValuePair>();
         // Each cost category handle becomes an id/name pair, in the order MaterialApi returns
         // them.
         foreach (CostCategoryHandle cch in MaterialApi.Costs.GetMaterialCostCategories(org))
         {
            costCategories.Add(new IdValuePair(cch.Id, cch.Name));
         }

         return costCategories;
      }

      /// <summary>
      /// Converts the Usage value to StockLengthUsageTypes by cast and forwards it, so both
      /// overloads give the same result.
      /// </summary>
      public float GetCostLengthForMember(CostCategoryHandle costCategory, Usage usage, MaterialKey materialKey, float actualLength, bool useAlternateLengthCost, LengthConsumptionRuleHandle lengthRule)
      {
         return GetCostLengthForMember(costCategory, (StockLengthUsageTypes)usage, materialKey, actualLength, useAlternateLengthCost, lengthRule);
      }

      /// <summary>
      /// Returns the length that pricing should use for a member, which may differ from its actual
      /// length.
      /// </summary>
      public float GetCostLengthForMember(CostCategoryHandle costCategory, StockLengthUsageTypes usage, MaterialKey materialKey, float actualLength, bool useAlternateLengthCost, LengthConsumptionRuleHandle lengthRule)
      {
         // the member length is used to determine the price of the material
         // so need to determine the cost length first for this member
         float memberLength;
         // With no rule, the length comes from the cost category's stock-length logic, read from
         // the DataModel cache by the category key; the key must exist there.
         if (lengthRule == null)
         {
            MaterialCostCategoryModel matCostCategory = DataModel.Instance.MaterialCostCategoryCache[costCategory.Key];
            memberLength = MaterialApi.Costs.GetMaterialStockLength(materialKey, actualLength, usage, true, matCostCategory, true);  // calculate the length of what is to be memberLen for CostLength
         }
         else
         {
            // Get the cost length for this material and member type
            ProductCostHandle productCost = MaterialApi.Costs.GetProductCost(costCategory, materialKey);
            // When a product cost is found for the material, GetMaterialLengthCost fills
            // mpc.StockLength from the product's length-cost table using the supplied rule.
            if (productCost != null)
            {
               // the member length is used to determine the price of the material
               // so need to determine the cost length first for this member
               MaterialCostParams mpc = new MaterialCostParams
               {
                  ActualLength = actualLength,
                  StockLengthUsage = usage,
                  UseAlternateCost = useAlternateLengthCost,
                  LengthRoundingWastageRule = lengthRule                  
               };

               // The call's result is not used here; only the StockLength it writes into mpc is
               // read afterwards.
               MaterialApi.Costs.GetMaterialLengthCost(productCost.LengthCostCollection, mpc);
               memberLength = mpc.StockLength;
            }
            else
            {
               // With a rule but no product cost for this material in the category, the actual
               // length is priced unchanged.
               memberLength = actualLength;
            }
         }
         return memberLength;
      }

      /// <summary>
      /// Returns null when no rounding/wastage scheme is given (Guid.Empty) or when MaterialApi
      /// finds no matching rule for the member.
      /// </summary>
      public LengthConsumptionRuleHandle GetLengthRuleForMember(EntityTypeMember memberType, Guid entityTypeId, Guid applicationCategoryId, Guid materialCategoryId, Guid roundingWastageSchemeId, float actualLength)
      {
         LengthConsumptionRuleHandle lengthRule = null;
         if (!roundingWastageSchemeId.Equals(Guid.Empty))
         {
            lengthRule = MaterialApi.RoundingWastage.GetLengthRoundingWastageRule(actualLength, entityTypeId,
              memberType, applicationCategoryId, materialCategoryId, roundingWastageSchemeId);
         }

         return lengthRule;
      }

      public decimal GetMaterialCost(ITruss truss, Guid facilityId, DateTime date, Guid materialCostCategoryId, Guid lengthRoundingSchemeId, Guid costWastageSchemeId)
      {
         // A null truss costs zero rather than throwing.
         if (truss == null)
            return 0;

         ITrussHelper helper = TrussHelperFactory.CreateTrussHelper(truss);

         // The cost category is resolved once and reused for length lookup and pricing of every
         // piece.
         CostCategoryHandle matCostCategory = MaterialApi.Instance.GetMaterialCostCategory(materialCostCategoryId);
         List<Tuple<MaterialPieceInfo, int>> costablePieces = GetCostableTrussPieces(helper, matCostCategory, truss.Pieces,
            truss.EntityTypeId, truss.Defaults.TrussApplicationType, lengthRoundingSchemeId, costWastageSchemeId);

         float costAsFloat = 0;
         foreach (Tuple<MaterialPieceInfo, int> item in costablePieces)
         {
            MaterialPieceInfo mpi = item.Item1;
            MaterialPieceCost mpc = MaterialApi.Costs.GetMaterialPieceCost(mpi, matCostCategory, date, true);
            // A unit cost of -1 is treated as "no price" and adds nothing; otherwise cost times
            // count is added, for example 2.5 × 4 plates = 10.
            costAsFloat += (mpc.Cost == -1f ? 0.0f : mpc.Cost * item.Item2);
         }

         // The summed single-ply cost is multiplied by the truss ply count, so 10 for a 2-ply
         // truss returns 20; summing is done in float and converted to decimal only at the end.
         return (decimal)(costAsFloat * truss.Plies);
      }

      public decimal GetMaterialCost(IWoodWall wall, Guid facilityId, DateTime date, Guid materialCostCategoryId, Guid lengthRoundingSchemeId, Guid costWastageSchemeId)
      {
         if (wall == null)
            return 0;

         // Walls are always costed with an empty application category.
         Guid applicationCategoryId = Guid.Empty;
         CostCategoryHandle matCostCategory = MaterialApi.Instance.GetMaterialCostCategory(materialCostCategoryId);
         List<Tuple<MaterialPieceInfo, int>> costablePieces = GetCostableWallPieces(matCostCategory, wall.GetAllPieces(),
            wall.EntityTypeId, applicationCategoryId, lengthRoundingSchemeId, costWastageSchemeId);

         float costAsFloat = 0;
         foreach (Tuple<MaterialPieceInfo, int> item in costablePieces)
         {
            MaterialPieceInfo mpi = item.Item1;
            MaterialPieceCost mpc = MaterialApi.Costs.GetMaterialPieceCost(mpi, matCostCategory, date, true);
            // Same -1 rule as trusses, but here the count is the piece's ply count, and the total
            // is not multiplied again.
            costAsFloat += (mpc.Cost == -1f ? 0.0f : mpc.Cost * item.Item2);
         }

         return (decimal)costAsFloat;
      }
      /// <summary>
      /// Only Factory trusses are costed as LormeNixBuild. Every other application type passes
      /// Undefined.
      /// </summary>
      private List<Tuple<MaterialPieceInfo, int>> GetCostableTrussPieces(ITrussHelper trussHelper, CostCategoryHandle matCostCategory, ITrussPieces trussPieces, Guid entityTypeId, TrussApplicationType trussApplicationType, Guid lengthRoundingSchemeId, Guid costWastageSchemeId, bool includeTandIBracing = true)
      {
         // Truss pieces are costed with an empty application category for both members and plates.
         Guid applicationCategoryGuid = Guid.Empty;
         CostConsumptionProductType costConsumptionProductType = CostConsumptionProductType.None;
         // Only Factory trusses get LormeNixBuild; every other application type keeps None, and
         // this value is applied to members and plates alike.
         if (trussApplicationType == TrussApplicationType.Factory)
         {
            costConsumptionProductType = CostConsumptionProductType.LormeNixBuild;
         }
         List<Tuple<MaterialPieceInfo, int>> pieces = new List<Tuple<MaterialPieceInfo, int>>();
         // Members are added before plates, both into the same list.
         AddCostableTrussMembers(trussHelper, matCostCategory, trussPieces, entityTypeId, applicationCategoryGuid,
            lengthRoundingSchemeId, costWastageSchemeId, includeTandIBracing, costConsumptionProductType, pieces);
         AddCostablePlates(trussPieces, entityTypeId, applicationCategoryGuid, costWastageSchemeId, costConsumptionProductType, pieces);
         return pieces;
      }
      private List<Tuple<MaterialPieceInfo, int>> GetCostableWallPieces(CostCategoryHandle matCostCategory,
         IEnumerable<IPiece> wallPieces, Guid entityTypeId, Guid appCatId, Guid lengthRoundingSchemeId, Guid costWastageSchemeId)
      {
         List<Tuple<MaterialPieceInfo, int>> pieces = new List<Tuple<MaterialPieceInfo, int>>();

         // Stays false for every wall piece, for both the length lookup and the MaterialPieceInfo.
         bool allowCostChanusageLengthgeDuringTransition = false;
         foreach (IPiece piece in wallPieces)
         {
            IEntityPiece modulePiece = piece as IEntityPiece;
            // Only entity pieces with a material key are costable; other pieces are skipped
            // silently.
            if (modulePiece == null || modulePiece.MaterialKey == null)
               continue;

            // The cache lookup may return null, which the null-conditional below turns into a
            // skip.
            MaterialModel mat = DataModel.Instance.MaterialCache[piece.MaterialKey];
            ILumber lumber = mat?.Entity as ILumber;
            if (lumber == null)
               continue;

            Polygon2D polygon = modulePiece.Polygon;
            if (polygon == null || polygon.Count == 0)
               continue;

            var sMatCategoryId = piece.MaterialKey.MaterialCategoryKey;
            var sWWUsage = LormeNix.Materials.Common.StockLengthUsageTypes.Regular;
            float dStockLength = modulePiece.Length;
            EntityTypeMember memberType = modulePiece.EntityMemberType;
            // The rule is looked up with the piece's own length, before any stock-length
            // substitution.
            LengthConsumptionRuleHandle rule = GetLengthRuleForMember(memberType, entityTypeId, appCatId, sMatCategoryId, lengthRoundingSchemeId, dStockLength);

            // When a rule applies, the actual length is kept and the rule is carried by the scheme
            // id in MaterialPieceInfo. Only when there is no rule is the length replaced, through
            // the cost-category stock-length branch of GetCostLengthForMember.
            if(rule == null)
               dStockLength = GetCostLengthForMember(matCostCategory, sWWUsage, mat.Key, dStockLength, allowCostChanusageLengthgeDuringTransition, rule);

            MaterialPieceInfo npi = new MaterialPieceInfo(mat, lumber.Width, lumber.Depth, dStockLength,
               sWWUsage, lengthRoundingSchemeId, entityTypeId, memberType, appCatId, sMatCategoryId,
               allowCostChanusageLengthgeDuringTransition, costWastageSchemeId, CostConsumptionProductType.Component);

            // Wall pieces are counted by ply, so a 2-ply stud is priced twice.
            pieces.Add(new Tuple<MaterialPieceInfo, int>(npi, modulePiece.Plies));
         }

         return pieces;
      }
      private void AddCostableTrussMembers(ITrussHelper trussHelper, CostCategoryHandle matCostCategory,
         ITrussPieces trussPieces, Guid entityTypeId, Guid appCatId, Guid lengthRoundingSchemeId,
         Guid costWastageSchemeId, bool includeTandIBracing, CostConsumptionProductType costWastageProductType, List<Tuple<MaterialPieceInfo, int>> pieces)
      {
         // Iterates every member of the truss; each member that passes the filters contributes one
         // entry with count 1.
         foreach (ITrussMember member in trussPieces.Members.AllPieces())
         {
            MaterialModel mat = DataModel.Instance.MaterialCache[member.MaterialKey];
            ILumber lumber = mat?.Entity as ILumber;
            if (lumber == null)
               continue;

            Polygon2D polygon = member.Polygon;
            if (polygon == null || polygon.Count == 0)
               continue;

            if (!includeTandIBracing)
            {
               if (member.MemberType == MemberType.TorI)
               {
                  continue;
               }
            }

            var sMatCategoryId = member.MaterialKey.MaterialCategoryKey;
            var sWWUsage = (member.EntityMemberType == EntityTypeMember.PlasticGussett)
                ? LormeNix.Materials.Common.StockLengthUsageTypes.Regular
                : LormeNix.Materials.Common.StockLengthUsageTypes.Regular;
            // Pricing starts from the member's overall length as computed by the truss helper, not
            // from its polygon.
            float dStockLength = trussHelper.GetMemberOverallLength(member);
            bool allowCostChanusageLengthgeDuringTransition = false;
            EntityTypeMember memberType = member.EntityMemberType;
            LengthConsumptionRuleHandle rule = GetLengthRuleForMember(memberType, entityTypeId, appCatId, sMatCategoryId, lengthRoundingSchemeId, dStockLength);

            // Same as for walls: with no rounding rule, the length becomes the category's stock
            // length before pricing.
            if (rule == null)
               dStockLength = GetCostLengthForMember(matCostCategory, sWWUsage, mat.Key, dStockLength, allowCostChanusageLengthgeDuringTransition, rule);

            MaterialPieceInfo npi = new MaterialPieceInfo(mat, lumber.Width, lumber.Depth, dStockLength,
               sWWUsage, lengthRoundingSchemeId, entityTypeId, memberType, appCatId, sMatCategoryId,
               allowCostChanusageLengthgeDuringTransition, costWastageSchemeId, costWastageProductType);

            pieces.Add(new Tuple<MaterialPieceInfo, int>(npi, 1));
         }
      }

      /// <summary>
      /// Adds connector plates, which are priced by plate width and length rather than by a lumber
      /// cut length.
      /// </summary>
      private static void AddCostablePlates(ITrussPieces trussPieces, Guid entityTypeId, Guid appCatId, Guid costWastageSchemeId, CostConsumptionProductType costWastageProductType, List<Tuple<MaterialPieceInfo, int>> pieces)
      {
         for (int i = 0; i < trussPieces.Plates.Count; i++)
         {
            var plate = trussPieces.Plates[i];
            // Fictitious plates are skipped and never priced.
            if (plate.IsFictitious)
               continue;

            MaterialModel mat = DataModel.Instance.MaterialCache[plate.MaterialKey];
            // Materials whose entity is not a plate are skipped.
            IPlate IPlate = mat?.Entity as IPlate;
            if (IPlate == null)
               continue;

            var sMatCategoryId = plate.MaterialKey.MaterialCategoryKey;
            // Plates use no stock-length usage, no member type and an empty rounding scheme, so no
            // length rounding is requested for them.
            StockLengthUsageTypes sWWUsage = LormeNix.Materials.Common.StockLengthUsageTypes.None;
            bool allowCostChanusageLengthgeDuringTransition = false;
            EntityTypeMember memberType = EntityTypeMember.None;

            // Depth is passed as 0, and the plate's catalog length stands in for the stock length.
            MaterialPieceInfo npi = new MaterialPieceInfo(mat, IPlate.Width, 0, IPlate.Length,
               sWWUsage, Guid.Empty, entityTypeId, memberType, appCatId, sMatCategoryId,
               allowCostChanusageLengthgeDuringTransition, costWastageSchemeId, costWastageProductType);

            // The count is the plate's NumberOfPlates, so one entry covers all identical plates at
            // that position.
            pieces.Add(new Tuple<MaterialPieceInfo, int>(npi, plate.NumberOfPlates));
         }
      }
   }
}
