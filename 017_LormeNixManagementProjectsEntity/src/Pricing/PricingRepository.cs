/*
 * Reads and writes pricing data through an Entity Framework context held by the base repository.
 * The main path loads one structure with a wide graph of order, invoicing, service and set data,
 * pulls its sibling structures into the same context, and then sets its Items from a separate
 * query. Lookups for labor cost schemes, facility material cost categories and company profiles
 * use AsNoTracking, so they return detached snapshots, while settings and the structure graph stay
 * tracked. The insert and delete methods only stage changes on the context and nothing here calls
 * SaveChanges, so the caller must save.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing.Invoicing;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing.TaxRates;
using LormeNix.Utilities.Configuration;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Pricing
{
    using LormeNix.Management.Projects.EntityFramework.Models.Pricing;

    using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;

    /// <summary>
    /// Pricing  Repository
    /// </summary>
    /// <seealso cref="LormeNix.Management.Projects.EntityFramework.DataAccess.BaseRepository{LormeNix.Management.Projects.EntityFramework.DataAccess.PricingDataContext}" />
    /// <seealso cref="LormeNix.Management.Projects.EntityFramework.DataAccess.IPricingRepository" />
    public class PricingRepository : BaseRepository<PricingDataContext>, IPricingRepository
    {
        /// <summary>
        /// The context goes to the base repository, and every method below reaches it through
        /// DataContext.
        /// </summary>
        public PricingRepository(PricingDataContext context): base(context)
        {
           
        }

        /// <summary>
        /// Gets the priceable structure.
        /// </summary>
        /// <param name="structureDatabaseId">The structure database identifier.</param>
        /// <returns></returns>
        public StructureModel GetPriceableStructure(long structureDatabaseId)
        {
            // GetStructure uses First, so an unknown id raises InvalidOperationException rather
            // than returning null.
            StructureModel structure = GetStructure(structureDatabaseId);

            // Assigning the list replaces whatever the Items navigation held. The items come from
            // their own query, each with its pricings, cost breakdowns and component links.
            structure.Items = GetItems(structureDatabaseId);
            return structure;
        }

        /// <summary>
        /// Gets the setting model.
        /// </summary>
        /// <param name="viewId">The view identifier.</param>
        /// <param name="ownerId">The owner identifier.</param>
        /// <returns>SettingsModel.</returns>
        public SettingsModel GetSettingsModel(Guid viewId, Guid ownerId)
        {
            // Returns null when no setting matches both the view id and the owner id. The result
            // is tracked, so changes made to it are written when the context saves.
            return this.DataContext.Settings
                .FirstOrDefault(x => x.Id == viewId && x.OwnerId == ownerId);
        }

        /// <summary>
        /// Insert the specified setting.
        /// </summary>
        /// <param name="setting">The setting.</param>
        public void InsertSetting(SettingsModel setting)
        {
            // Only marks the setting as added. It reaches the database when the caller saves the
            // context.
            this.DataContext.Settings.Add(setting);
        }

        /// <summary>
        /// Deletes the structure delivery calculations.
        /// </summary>
        /// <param name="structure">The structure.</param>
        public void DeleteStructureDeliveryCalculations(StructureModel structure)
        {
            // The collection is copied first because removing a tracked entity can change the
            // navigation collection that is being looped over. The calculations must already be
            // loaded on the structure, or nothing is removed.
            foreach (var structureDeliveryCalculationModel in structure.DeliveryCostCalculations.ToList())
            {
                this.DataContext.DeliveryCostCalculations.Remove(structureDeliveryCalculationModel);
            }
        }

        /// <summary>
        /// Gets the labor cost schemes.
        /// </summary>
        /// <returns>IEnumerable&lt;LaborCostSchemeModel&gt;.</returns>
        public IEnumerable<LaborCostSchemeModel> GetLaborCostSchemes()
        {
            // The schemes are detached, so edits to them are not saved through this context.
            return this.DataContext.LaborCostSchemes.AsNoTracking().ToList();
        }
        /// <summary>
        /// Returns the categories mapped to the facility, each with its cost effective dates. The
        /// first ToList runs the query and the Select then runs in memory. A facility with no
        /// mappings gives an empty list.
        /// </summary>
        public IEnumerable<MaterialCostCategoryModel> GetMaterialCostCategoryByFacilityId(Guid facilityId)
        {
            return this.DataContext.FacilityMaterialCostSchemes
                .Include(x => x.MaterialCostCategory.CostEffectiveDates)
                .AsNoTracking()
                .Where(x => x.FacilityId == facilityId)
                .ToList()
                .Select(x=>x.MaterialCostCategory)
                .ToList();
        }

        /// <summary>
        /// Get Company Profiles
        /// </summary>
        /// <param name="companyProfileId">The company profile identifier.</param>
        public CompanyProfileModel GetCompanyProfileById(Guid companyProfileId)
        {
            // First throws when no profile has this id. The profile comes detached, with its
            // blocks and each block's detail models.
            return this.DataContext.CompanyProfiles.Include(x => x.CompanyProfileBlocks.Select(y => y.BlockDetailModels))
                .AsNoTracking().First(x => x.Id.Equals(companyProfileId));
           
        }
        /// <summary>
        /// Loads the structure with its category, job site, order transaction (project facility
        /// delivery mapping, taxes, invoice groups and their items, packages and pricings),
        /// services, pricings and sets. First throws when no structure has this database id.
        /// </summary>
        private StructureModel GetStructure(long structureDatabaseId)
        {
            var structure =  DataContext.Structures
                .Include(x => x.Category)
                .Include(x => x.JobSiteInfo)
                .Include(x => x.OrderTransaction.Project.Facility.DeliveryCostToAreasMapping)
                .Include(x => x.OrderTransaction.DeliveryCostCalculations)
                .Include(x => x.OrderTransaction.TransactionPriceSettings)
                .Include(x => x.OrderTransaction.TransactionTaxes)
                .Include(x => x.OrderTransaction.Pricings)
                .Include(x => x.OrderTransaction.TradingCountry)
                .Include(x => x.OrderTransaction.TaxRateGroup)
                .Include(x => x.OrderTransaction.InvoiceGroups.Select(y => y.Invoicings))
                .Include(x => x.OrderTransaction.InvoiceGroups.Select(y => y.GroupItems.Select(z => z.Item)))
                .Include(x => x.OrderTransaction.InvoiceGroups.Select(y=>y.GroupPackages))
                .Include(x => x.OrderTransaction.InvoiceGroups.Select(y=>y.StructureGroupInfos))
                .Include(x=>x.OrderTransaction.InvoiceGroups.Select(y=>y.Pricings))
                .Include(x => x.OrderTransaction.Invoicings)
                .Include(x => x.OrderTransaction.JobSiteInfo)
                .Include(x => x.Services.Select(y => y.Pricings))
                .Include(x => x.Services.Select(y => y.ServiceConfiguration))
                .Include(x=>x.Pricings)
                .Include(x => x.Sets.Select(y=>y.Items))
                .Include(x=>x.Sets.Select(y=>y.Pricings))
                .Include(x => x.Sets.Select(y => y.Services))
                .Include(x => x.Sets.Select(y => y.SubSets))
                .First(x => x.DatabaseId.Equals(structureDatabaseId));

            // Loads the other structures that share this structure's ParentDbId, excluding the
            // structure itself, into the tracked context with their pricings, item and service
            // pricings and sets. Relationship fix-up then links them to the entities already
            // loaded.
            DataContext.Structures.Where(x => x.ParentDbId == structure.ParentDbId && x.DatabaseId != structure.DatabaseId)
                .Include(x => x.Pricings)
                .Include(x => x.Items.Select(y => y.Pricings))
                .Include(x => x.Services.Select(y => y.Pricings))
                .Include(x => x.Sets.Select(y => y.Items))
                .Include(x => x.Sets.Select(y => y.Pricings))
                .Include(x => x.Sets.Select(y => y.Services))
                .Include(x => x.Sets.Select(y => y.SubSets))
                .ToList();


            return structure;
        }

        /// <summary>
        /// Returns the tracked items whose StructureDbId matches, with pricings, labor work types
        /// and component links including floor, roof and wall attributes. The list is empty when
        /// the structure has no items.
        /// </summary>
        private ICollection<ItemModel> GetItems(long structureDatabaseId)
        {
            return DataContext.Items
                 .Include(x => x.Pricings)
                 .Include(x => x.ItemCostBreakdowns.Select(y => y.LaborWorkType))
                 .Include(x => x.ComponentLinkedItems.Select(y => y.AssociatedItem))
                 .Include(x => x.ChildComponentLinkItems.Select(y => y.Item))
                 .Include(x => x.ComponentLinkedItems.Select(y => y.Component.FloorAttributes))
                 .Include(x => x.ComponentLinkedItems.Select(y => y.Component.RoofAttributes))
                 .Include(x => x.ComponentLinkedItems.Select(y => y.Component.WallAttributes))
                 .Where(x => x.StructureDbId.Equals(structureDatabaseId))
                 .ToList();
        }
    }


}
