/*
 * Builds the map from entity types to the business components that handle them: the
 * AddTypesManually override registers 27 pairs with AddTypeToMap, each naming an entity type and
 * its BC class. Many entity types share one BC, so a change to a shared BC reaches all of them.
 * Eleven group kinds go to GroupBC, five set-like types to SetBC and five component types to
 * ComponentItemBC. Both vehicle types go to TripVehiclesBC and both invoicing types to
 * InvoicingBC.
 */
using LormeNix.Common.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.Common.BusinessEntities.LotsMasterSchedule;
using LormeNix.Common.BusinessEntities.Planning;
using LormeNix.Common.BusinessLogic.LotsMasterSchedule;
using LormeNix.Common.BusinessLogic.Planning;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.BC;
using LormeNix.ProjectManagement.BusinessEntities.Equipment;
using LormeNix.ProjectManagement.BusinessEntities.Ftp;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.Settings;
using LormeNix.ProjectManagement.BusinessEntities.StructureDesign.Conversion;
using LormeNix.ProjectManagement.BusinessEntities.TestInstruments;
using LormeNix.ProjectManagement.BusinessEntities.BC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking;
using LormeNix.ProjectManagement.BusinessEntities.ProductionScheduling;
using LormeNix.ProjectManagement.BusinessEntities.WorkStations;
using LormeNix.ProjectManagement.BusinessLogic.Equipment;
using LormeNix.ProjectManagement.BusinessLogic.Ftp;
using LormeNix.ProjectManagement.BusinessLogic.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.BusinessLogic.LotsMasterSchedule;
using LormeNix.ProjectManagement.BusinessLogic.Planning;
using LormeNix.ProjectManagement.BusinessLogic.Plants;
using LormeNix.ProjectManagement.BusinessLogic.ProductionManualTracking;
using LormeNix.ProjectManagement.BusinessLogic.ProductionScheduling;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.Scheduling;
using LormeNix.ProjectManagement.BusinessLogic.Settings;
using LormeNix.ProjectManagement.BusinessLogic.StructureDesign;
using LormeNix.ProjectManagement.BusinessLogic.TestInstruments;
using LormeNix.ProjectManagement.BusinessLogic.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessLogic.Trips;
using LormeNix.ProjectManagement.BusinessEntities.Sorting;
using LormeNix.ProjectManagement.BusinessLogic.Sorting;
using LormeNix.ProjectManagement.BusinessEntities.Shortcuts;
using LormeNix.ProjectManagement.BusinessLogic.Shortcuts;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.BusinessLogic
    {
    /// <summary>
    /// Subclass of BaseBCFactory whose only addition is this override; an entity type not listed
    /// here gets no mapping from this class.
    /// </summary>
    public class ProjectManagementBCFactory : BaseBCFactory
        {
        /// <summary>
        /// Each entity type appears once in this list, so no mapping is overwritten within this
        /// method; reusing an existing BC for a new entity type takes one more AddTypeToMap line.
        /// </summary>
        protected override void AddTypesManually()
            {
            //Groups
            AddTypeToMap<StructureGroup, GroupBC>();
            // Delivery and production variants of structure groups share GroupBC with the base
            // structure group, so they run the same business logic.
            AddTypeToMap<StructureDeliveryGroup, GroupBC>();
            AddTypeToMap<StructureProductionGroup, GroupBC>();
            AddTypeToMap<BandingPack, GroupBC>();
            AddTypeToMap<ProjectGroup, GroupBC>();
            AddTypeToMap<ProjectDeliveryGroup, GroupBC>();
            AddTypeToMap<ProjectProductionGroup, GroupBC>();
            AddTypeToMap<InvoiceGroup, GroupBC>();
            AddTypeToMap<ProductionPack, GroupBC>();

            //Product Structures - Sets
            AddTypeToMap<AggregateSet, SetBC>();

            //Product Structures - Items
            AddTypeToMap<Component, ComponentItemBC>();

            //Product Structures - Pieces
            AddTypeToMap<ComponentMember, PieceBC>();

            //SealGroup
            AddTypeToMap<SealGroup, GroupBC>();
            // The seal group's items go to GroupItemBC while the seal group itself goes to
            // GroupBC; this is the only item-level group mapping in the method.
            AddTypeToMap<SealGroupItem, GroupItemBC>();

            //Sets
            AddTypeToMap<Package, SetBC>();

            //WorkStation
            AddTypeToMap<SupplierGroup, GroupBC>();

            //Items
            AddTypeToMap<ComponentFloor, ComponentItemBC>();
            // Floor, roof, wall and wall-component types all map to ComponentItemBC, the same BC
            // as Component above.
            AddTypeToMap<ComponentRoof, ComponentItemBC>();
            AddTypeToMap<ComponentWall, ComponentItemBC>();
            AddTypeToMap<ComponentWallComponent, ComponentItemBC>();

            //Trips
            AddTypeToMap<Truck, TripVehiclesBC>();
            // Truck and Trailer share TripVehiclesBC, whose CreateNewTripVehicle builds either one
            // from a TripVehicleType.
            AddTypeToMap<Trailer, TripVehiclesBC>();

            //Invoicing
            AddTypeToMap<TransactionInvoicing, InvoicingBC>();
            // Transaction and group invoicing share one BC.
            AddTypeToMap<GroupInvoicing, InvoicingBC>();
            //Shopping Cart
            AddTypeToMap<BOMShoppingCart, SetBC>();
            // Despite the Group in its name, BOMShoppingCartGroup is handled by SetBC rather than
            // GroupBC, like the cart and material group beside it.
            AddTypeToMap<BOMShoppingCartGroup, SetBC>();
            AddTypeToMap<BOMMaterialGroup, SetBC>();
            }
        }
    }
