/*
 * Converts material handles from the materials model into business-entity materials. There is one
 * factory per handle kind, and CreateMaterial picks the factory from the handle's runtime type.
 * Most factories copy handle fields by position into an entity constructor, pass null for the two
 * relationship collections and stamp Timestamp.Empty. Some factories also look things up in the
 * shared DataModel.Instance caches and the formula manager: connectors and wall bracing assemblies
 * resolve member materials and fasteners and fold them into composite members, hybrids and odd
 * sizes resolve lumber, and user-defined materials are completed by RealizeMaterial. The
 * referenced materials, properties, configurations and formulas must already be cached when a
 * factory runs, because references that do not resolve to the expected type end up as null
 * members, dropped members or a null result.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessEntities.Formulas;
using LormeNix.MaterialManagement.BusinessEntities.MaterialProperties;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ConnectionFixingInfo = LormeNix.MaterialManagement.BusinessEntities.ConnectionFixingInfo;
using ConnectorPiece = LormeNix.MaterialManagement.BusinessEntities.ConnectorPiece;
using Fastener = LormeNix.MaterialManagement.BusinessEntities.Fastener;
using Hole = LormeNix.MaterialManagement.BusinessEntities.Hole;
using Hybrid = LormeNix.MaterialManagement.BusinessEntities.AlternateLumber;
using Lumber = LormeNix.MaterialManagement.BusinessEntities.Lumber;
using Nail = LormeNix.MaterialManagement.BusinessEntities.Nail;
using OddSizeLumber = LormeNix.MaterialManagement.BusinessEntities.OddSizeLumber;
using PlatePiece = LormeNix.MaterialManagement.BusinessEntities.PlatePiece;
using TPlate = LormeNix.MaterialManagement.BusinessEntities.TPlate;
using UserDefined = LormeNix.MaterialManagement.BusinessEntities.UserDefinedMaterial;
using UserDefinedFastener = LormeNix.MaterialManagement.BusinessEntities.UserDefinedFastener;
using UserDefinedLumber = LormeNix.MaterialManagement.BusinessEntities.UserDefinedLumber;
using UserDefinedSheet = LormeNix.MaterialManagement.BusinessEntities.UserDefinedSheet;
using UserDefinedStrip = LormeNix.MaterialManagement.BusinessEntities.UserDefinedStrip;
using WallBracing = LormeNix.MaterialManagement.BusinessEntities.WallBracing;
using LormeNixComposite = LormeNix.MaterialManagement.BusinessEntities.Materials.LormeNixComposite;
using LormeNix.Materials.Model;
using BearingPlateWasher = LormeNix.MaterialManagement.BusinessEntities.BearingPlateWasher;
using CinchNut = LormeNix.MaterialManagement.BusinessEntities.CinchNut;
using ConcreteAndMasonry = LormeNix.MaterialManagement.BusinessEntities.ConcreteAndMasonry;
using Eliminator = LormeNix.MaterialManagement.BusinessEntities.Eliminator;
using EndCap = LormeNix.MaterialManagement.BusinessEntities.EndCap;
using GeneralHardware = LormeNix.MaterialManagement.BusinessEntities.GeneralHardware;
using Hanger = LormeNix.MaterialManagement.BusinessEntities.Hanger;
using Holdown = LormeNix.MaterialManagement.BusinessEntities.Holdown;
using IShapeEWP = LormeNix.MaterialManagement.BusinessEntities.IShapeEWP;
using Insulation = LormeNix.MaterialManagement.BusinessEntities.Insulation;
using JoistBox = LormeNix.MaterialManagement.BusinessEntities.JoistBox;
using Material = LormeNix.MaterialManagement.BusinessEntities.Material;
using MetalBridging = LormeNix.MaterialManagement.BusinessEntities.MetalBridging;
using MetalWeb = LormeNix.MaterialManagement.BusinessEntities.MetalWeb;
using MomentFrame = LormeNix.MaterialManagement.BusinessEntities.MomentFrame;
using NailPlate = LormeNix.MaterialManagement.BusinessEntities.NailPlate;
using Plate = LormeNix.MaterialManagement.BusinessEntities.Plate;
using RectangularEWP = LormeNix.MaterialManagement.BusinessEntities.RectangularEWP;
using RodCoupler = LormeNix.MaterialManagement.BusinessEntities.RodCoupler;
using Roll = LormeNix.MaterialManagement.BusinessEntities.Roll;
using RolledStripBracing = LormeNix.MaterialManagement.BusinessEntities.RolledStripBracing;
using ShearPanel = LormeNix.MaterialManagement.BusinessEntities.ShearPanel;
using Sheet = LormeNix.MaterialManagement.BusinessEntities.Sheet;
using Stabilizer = LormeNix.MaterialManagement.BusinessEntities.Stabilizer;
using SteelHeader = LormeNix.MaterialManagement.BusinessEntities.SteelHeader;
using ThreadedRod = LormeNix.MaterialManagement.BusinessEntities.ThreadedRod;
using TrussAndRafterTiedown = LormeNix.MaterialManagement.BusinessEntities.TrussAndRafterTiedown;
using UserDefinedMaterial = LormeNix.MaterialManagement.BusinessEntities.UserDefinedMaterial;
using Bolt = LormeNix.MaterialManagement.BusinessEntities.Bolt;
using Nut = LormeNix.MaterialManagement.BusinessEntities.Nut;
using Screw = LormeNix.MaterialManagement.BusinessEntities.Screw;
using Washer = LormeNix.MaterialManagement.BusinessEntities.Washer;
using Tensioner = LormeNix.MaterialManagement.BusinessEntities.Tensioner;
using Epoxy = LormeNix.MaterialManagement.BusinessEntities.Epoxy;
using Misc = LormeNix.MaterialManagement.BusinessEntities.Misc;
using DoubleHingePlate = LormeNix.MaterialManagement.BusinessEntities.DoubleHingePlate;
using FieldHingePlate = LormeNix.MaterialManagement.BusinessEntities.FieldHingePlate;
using HingePlate = LormeNix.MaterialManagement.BusinessEntities.HingePlate;
using SideStepPlate = LormeNix.MaterialManagement.BusinessEntities.SideStepPlate;
using Manufacturer = LormeNix.MaterialManagement.BusinessEntities.Manufacturer;
using CompositeConfiguration = LormeNix.MaterialManagement.BusinessEntities.CompositeConfiguration;
using AngleAndStrap = LormeNix.MaterialManagement.BusinessEntities.Materials.AngleAndStrap;
using BottomPlatePacker = LormeNix.MaterialManagement.BusinessEntities.Materials.BottomPlatePacker;
using CapAndPost = LormeNix.MaterialManagement.BusinessEntities.Materials.CapAndPost;
using ColumnCapAndBase = LormeNix.MaterialManagement.BusinessEntities.Materials.ColumnCapAndBase;

namespace LormeNix.MaterialManagement.BusinessModel
{
    // Defines methods for transforming/marshalling material handles.
    public static class MaterialExchange
    {
        /// <summary>
        /// Dispatches on the handle's runtime type using type patterns. Cases are tried from top to
        /// bottom, so if one handle type derives from another, the earlier case wins, and
        /// reordering cases can change which factory runs. A null handle matches no type pattern
        /// and falls through to default, as does any handle type not listed. Both yield null, so
        /// callers must handle a null material.
        /// </summary>
        public static Material CreateMaterial(MaterialHandle materialHandle)
        {
            switch (materialHandle)
            {
                case AngleAndStrapHandle angleAndStrapHandle:
                    return CreateAngleAndStrap(angleAndStrapHandle);
                case BottomPlatePackerHandle bottomPlatePackerHandle:
                    return CreateBottomPlatePacker(bottomPlatePackerHandle);
                case ColumnCapAndBaseHandle columnCapAndBaseHandle:
                    return CreateColumnCapAndBase(columnCapAndBaseHandle);
                case CompositeMaterialHandle compositeMaterialHandle:
                    return CreateCompositeMaterial(compositeMaterialHandle);
                case ConcreteAndMasonryHandle concreteAndMasonryHandle:
                    return CreateConcreteAndMasonry(concreteAndMasonryHandle);
                case EliminatorHandle eliminatorHandle:
                    return CreateEliminator(eliminatorHandle);
                case EndCapHandle endCapHandle:
                    return CreateEndCap(endCapHandle);
                case FastenerHandle fastenerHandle:
                    return CreateFastener(fastenerHandle);
                case GeneralHardwareHandle generalHardwareHandle:
                    return CreateGeneralHardware(generalHardwareHandle);
                case GenericMaterialHandle genericMaterialHandle:
                    return CreateGenericMaterial(genericMaterialHandle);
                case HangerHandle hangerHandle:
                    return CreateHanger(hangerHandle);
                // A HangerAssemblyHandle becomes a Connector built from its pieces and linked
                // assemblies. Plain hangers come from the HangerHandle case above.
                case HangerAssemblyHandle connectorHandle:
                    return CreateConnector(connectorHandle);
                case HoldownHandle holdownHandle:
                    return CreateHoldown(holdownHandle);
                case HybridHandle hybridHandle:
                    return CreateHybrid(hybridHandle);
                case InsulationHandle insulationHandle:
                    return CreateInsulation(insulationHandle);
                case IShapeEWPHandle IShapeEWPHandle:
                    return CreateIShapeEWP(IShapeEWPHandle);
                case JoistBoxHandle joistBoxHandle:
                    return CreateJoistBox(joistBoxHandle);
                case MetalBridgingHandle metalBridgingHandle:
                    return CreateMetalBridging(metalBridgingHandle);
                case MetalWebHandle metalWebHandle:
                    return CreateMetalWeb(metalWebHandle);
                // CreateOddSize can itself return null when its parent lumber is not valid in the
                // cache. A null from this method therefore does not only mean an unrecognised
                // handle type.
                case OddSizeHandle oddSizeHandle:
                    return CreateOddSize(oddSizeHandle);
                case PlateHandle plateHandle:
                    return CreatePlate(plateHandle);
                case RectangularEWPHandle rectangularEwpHandle:
                    return CreateRectangularEWP(rectangularEwpHandle);
                case ShearPanelHandle shearPanelHandle:
                    return CreateShearPanel(shearPanelHandle);
                case SheetHandle sheetHandle:
                    return CreateSheet(sheetHandle);
                case StabilizerHandle stabilizerHandle:
                    return CreateStabilizer(stabilizerHandle);
                case SteelBeamHandle steelBeamHandle:
                    return CreateSteelBeam(steelBeamHandle);
                case TimberHandle timberHandle:
                    return CreateTimber(timberHandle);
                case TrussAndRafterTiedownHandle trussAndRafterTiedownHandle:
                    return CreateTrussAndRafterTiedown(trussAndRafterTiedownHandle);
                // The assembly handle has its own case, separate from WallBracingHandle further
                // down. The assembly factory resolves its member bracing and fasteners from the
                // material cache and turns them into composite members.
                case AssemblyWallStripBracingHandle assemblyWallStripBracingHandle:
                    return CreateWallBracingAssembly(assemblyWallStripBracingHandle);
                case UDMIShapeEWPHandle udmIShapeEWPHandle:
                    return CreateUDMIShapeEWP(udmIShapeEWPHandle);
                case UDMIShapeNDHandle udmIShapeNDHandle:
                    return CreateUDMIShapeND(udmIShapeNDHandle);
                case UDMCShapeHandle udmCShapeHandle:
                    return CreateUDMCShape(udmCShapeHandle);
                case UDMTShapeHandle udmTShapeHandle:
                    return CreateUDMTShape(udmTShapeHandle);
                case UDMReceptacleHandle udmReceptacleHandle:
                    return CreateUDMReceptacle(udmReceptacleHandle);
                case UDMRectangularEWPHandle udmRectangularEWPHandle:
                    return CreateUDMRectangularEWP(udmRectangularEWPHandle);
                case UDMRectangularNDHandle udmRectangularNDHandle:
                    return CreateUDMRectangularND(udmRectangularNDHandle);
                case UDMRectangularTimberHandle udmRectangularTimberHandle:
                    return CreateUDMRectangularTimber(udmRectangularTimberHandle);
                case UDMFastenerHandle udmFastenerHandle:
                    return CreateUDMFastenerHandle(udmFastenerHandle);
                case UDMInsulationHandle udmInsulationHandle:
                    return CreateUDMInsulationHandle(udmInsulationHandle);
                case UDMSheetHandle UDMSheetHandle:
                    return CreateUDMSheetHandle(UDMSheetHandle);
                case UDMStripBracingHandle UDMStripBracingHandle:
                    return CreateUDMStripBracingHandle(UDMStripBracingHandle);
                case WallBracingHandle wallBracingHandle:
                    return CreateWallBracing(wallBracingHandle);
                case RolledStripBracingHandle rolledStripBracingHandle:
                    return CreateRolledStripBracing(rolledStripBracingHandle);
                case CapAndPostHandle capAndPostHandle:
                    return CreateCapAndPost(capAndPostHandle);
                case RollHandle rollHandle:
                    return CreateRoll(rollHandle);
                case BearingPlateWasherHandle bearingPlateWasherHandle:
                    return CreateBearingPlateWasher(bearingPlateWasherHandle);
                case CinchNutHandle cinchNutHandle:
                    return CreateCinchNut(cinchNutHandle);
                case RodCouplerHandle rodCouplerHandle:
                    return CreateRodCoupler(rodCouplerHandle);
                case ThreadedRodHandle threadedRodHandle:
                    return CreateThreadedRod(threadedRodHandle);
                case MomentFrameHandle momentFrameHandle:
                    return CreateMomentFrame(momentFrameHandle);
                case SteelHeaderHandle steelHeaderHandle:
                    return CreateSteelHeader(steelHeaderHandle);
                case NailPlateHandle nailPlateHandle:
                    return CreateNailPlate(nailPlateHandle);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Copies the handle's dimensions and catalogue fields by position. Application and
        /// ConnectorGroup are converted by numeric enum cast, so the model enums and the business
        /// enums must keep matching underlying values. The two null arguments are the relationship
        /// collections, which the configuration that attaches this material fills later. Arguments
        /// are positional, so a parameter added to the constructor needs its value inserted at
        /// exactly the same position here.
        /// </summary>
        public static AngleAndStrap CreateAngleAndStrap(AngleAndStrapHandle value)
        {
            return new AngleAndStrap(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - wall bracing attach this material as needed
                (LormeNix.MaterialManagement.BusinessInterfaces.ApplicationEnum)value.Application,
                (LormeNix.MaterialManagement.BusinessInterfaces.AngleAndStrapGroupEnum)value.ConnectorGroup,
                value.Width,
                value.Width2,
                value.Height,
                value.Length,
                value.Length1,
                value.Length2,
                value.OverStrapLength,
                value.Depth,
                value.Depth2,
                value.Depth3,
                value.Depth4,
                value.Gauge,
                value.ManufacturerId,
                value.Weight,
                value.IsObsolete,
                value.Series,
                value.ContainerQuantity,
                Timestamp.Empty);
        }

        /// <summary>
        /// Unlike most factories here, Length is passed before the relationship slots, followed by
        /// an empty string for a text field the handle does not supply. The remaining fields follow
        /// the simple factory pattern.
        /// </summary>
        public static BottomPlatePacker CreateBottomPlatePacker(BottomPlatePackerHandle value)
        {
            return new BottomPlatePacker(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                value.Length,
                string.Empty,
                null,
                null,                       // many-to-many relationship - column cap & base configuration attach this material as needed
                value.Width,
                value.Thickness,
                value.ManufacturerId,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// Follows CreateAngleAndStrap but has no Application argument. ConnectorGroup is cast by
        /// number to ColumnCapAndBaseGroupEnum, and both Gauge and GaugeBase are carried across.
        /// </summary>
        public static ColumnCapAndBase CreateColumnCapAndBase(ColumnCapAndBaseHandle value)
        {
            return new ColumnCapAndBase(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - column cap & base configuration attach this material as needed
                (LormeNix.MaterialManagement.BusinessInterfaces.ColumnCapAndBaseGroupEnum)value.ConnectorGroup,
                value.Width,
                value.Width2,
                value.Height,
                value.Height2,
                value.Length,
                value.Length1,
                value.Gauge,
                value.GaugeBase,
                value.ManufacturerId,
                value.Weight,
                value.IsObsolete,
                value.Series,
                value.ContainerQuantity,
                Timestamp.Empty);
        }

        /// <summary>
        /// Builds a user-defined composite in three ordered steps: construct it with empty
        /// relationship slots, append one CompositeMemberItem per handle member, then call
        /// RealizeMaterial. Members must be added before RealizeMaterial. That call detects the
        /// composite type, runs RealizeUserDefinedComposite over the member list, and attaches
        /// configurations from CompositeConfigurationCache only if every member's formulas resolve.
        /// </summary>
        public static UserDefinedComposite CreateCompositeMaterial(CompositeMaterialHandle value)
        {
            var entity = new UserDefinedComposite(
                value.Id,
                value.OriginalName,
                value.Description,
                null,
                null,
                value.MaterialCategoryID,
                value.IsObsolete,
                value.IsConsumerModifiable,
                Timestamp.Empty);

            // Each member is tagged with this composite's Id as its parent id. An empty
            // CompositeMemberCollection leaves the composite with no members, and realization
            // still proceeds.
            entity.GetCompositeMembers()
                .AddRange(value.CompositeMemberCollection.Select(member => CreateCompositeMember(value.Id, member)));

            // Each member's formulas were already looked up once in CreateCompositeMember, and
            // RealizeMaterial looks them up again through Realize. The boolean result is
            // discarded, and the entity is returned either way.
            RealizeMaterial(entity);

            return entity;
        }

        /// <summary>
        /// Turns handle flags and sentinel values into nullable values. Quantity and length are
        /// null unless their IsQuantityValid or IsLengthValid flag is set, and a formula id equal
        /// to Guid.Empty becomes null. For example, a member with IsQuantityValid false and an
        /// empty QuantityFormulaId gets a null quantity and a null quantity formula id, so
        /// RealizeFormula skips that lookup entirely.
        /// </summary>
        public static CompositeMemberItem CreateCompositeMember(Guid compositeMaterialId, CompositeMemberHandle value)
        {
            var id = value.Id;
            var idComposite = compositeMaterialId;
            // Only the entity id inside MaterialKey is used to identify the member's material. The
            // category comes from the handle's separate CategoryId instead.
            var idMaterial = value.MaterialKey.EntityID;
            var idCategory = value.CategoryId;
            var quantity = value.IsQuantityValid ? (int?)value.QuantityValue : null;
            var quantityFormulaId = value.QuantityFormulaId != Guid.Empty ? (Guid?)value.QuantityFormulaId : null;
            var length = value.IsLengthValid ? (float?)value.LengthValue : null;
            var lengthFormulaId = value.LengthFormulaId != Guid.Empty ? (Guid?)value.LengthFormulaId : null;

            // The empty string fills a text parameter that the member handle does not provide.
            var entity = new CompositeMemberItem(id, idComposite, idMaterial, idCategory, quantity, quantityFormulaId, length, lengthFormulaId, string.Empty, Timestamp.Empty);
            // RealizeFormula's result is ignored here. If a formula id does not resolve, the
            // member is still returned with its id set, and that formula is not assigned.
            RealizeFormula(entity);
            return entity;
        }

        /// <summary>
        /// Looks up the quantity formula and then the length formula by id through the formula
        /// manager, and assigns each one as it is found. It returns false at the first id that does
        /// not resolve, so if the quantity formula is missing, the length formula is never looked
        /// up. A member with neither id returns true without any Get call. Null input returns
        /// false.
        /// </summary>
        public static bool RealizeFormula(CompositeMemberItem entity)
        {
            if (entity == null) return false;

            // The formula manager is fetched from the ManagerBCMapper singleton on every call.
            // This method therefore depends on that mapper being able to supply a FormulaManagerBC
            // for Formula.
            var formulaManager = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>();

            // quantity formula
            if (entity.QuantityFormulaId.HasValue)
            {
                var formula = formulaManager.Get(entity.QuantityFormulaId.Value);
                // The early return leaves any formula assigned before it in place, so a caller
                // that sees false may get a partly resolved member.
                if (formula == null) return false;
                entity.QuantityFormula = formula;
            }

            // length formula
            if (entity.LengthFormulaId.HasValue)
            {
                var formula = formulaManager.Get(entity.LengthFormulaId.Value);
                if (formula == null) return false;
                entity.LengthFormula = formula;
            }

            return true;
        }

        /// <summary>
        /// Copies the concrete and masonry connector dimensions, including embedment length, seat
        /// length and diameter. ConnectorGroup is cast by number to ConcreteAndMasonryGroupEnum.
        /// </summary>
        public static ConcreteAndMasonry CreateConcreteAndMasonry(ConcreteAndMasonryHandle value)
        {
            return new ConcreteAndMasonry(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - anchor configuration attach this material as needed
                (LormeNix.MaterialManagement.BusinessInterfaces.ConcreteAndMasonryGroupEnum)value.ConnectorGroup,
                value.Width,
                value.Height,
                value.Length,
                value.Depth,
                value.EmbedmentLength,
                value.Thickness,
                value.SeatLength,
                value.Diameter,
                value.Gauge,
                value.ManufacturerId,
                value.Weight,
                value.IsObsolete,
                value.Series,
                value.ContainerQuantity,
                Timestamp.Empty);
        }

        /// <summary>
        /// Uses the same argument layout as CreateBottomPlatePacker: Length and an empty string
        /// come before the relationship slots, and the width, depth, thickness, web and lip
        /// dimensions follow them.
        /// </summary>
        public static Eliminator CreateEliminator(EliminatorHandle value)
        {
            return new Eliminator(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                value.Length,
                string.Empty,
                null,
                null,                           // many-to-many relationship - eliminator configuration attach this material as needed
                value.Width,
                value.Depth,
                value.Thickness,
                value.WebLength,
                value.LipLength,
                value.ManufacturerId,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// A minimal mapping of three dimensions, manufacturer, obsolete flag and series. Note that
        /// the constructor takes Height, Length and Width in that order.
        /// </summary>
        public static EndCap CreateEndCap(EndCapHandle value)
        {
            return new EndCap(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - column cap & base configuration attach this material as needed
                value.Height,
                value.Length,
                value.Width,
                value.ManufacturerId,
                value.IsObsolete,
                value.Series,
                Timestamp.Empty);
        }

        /// <summary>
        /// Picks the entity class from the handle's FastenerType value, not from its runtime type.
        /// Bolt, Nail, Screw, Tensioner, Epoxy and Misc pass an empty string in the slot where Nut
        /// and Washer pass InsideDiameter. SDS, ScrewAnchor, PunchPoint and every type without its
        /// own case fall back to the base Fastener, which records the type through a numeric cast
        /// to FastenerTypesEnum.
        /// </summary>
        public static Fastener CreateFastener(FastenerHandle value)
        {
            switch (value.FastenerType)
            {
                case FastenerType.Bolt:
                    return new Bolt(
                        value.Id,
                        value.MaterialCategoryID,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,
                        null,                           // many-to-many relationship - anchor configuration attach this material as needed
                        value.Diameter,
                        value.Length,
                        string.Empty,
                        value.ManufacturerId,
                        value.Weight,
                        value.IsObsolete,
                        Timestamp.Empty);
                case FastenerType.Nail:
                    return new Nail(
                        value.Id,
                        value.MaterialCategoryID,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,
                        null,                           // many-to-many relationship - connector attach this material as needed
                        value.Diameter,
                        value.Length,
                        string.Empty,
                        value.ManufacturerId,
                        value.Weight,
                        value.IsObsolete,
                        Timestamp.Empty);
                case FastenerType.Nut:
                    // Building a Nut requires the handle to actually be a NutHandle. The direct
                    // cast throws InvalidCastException if a handle reports FastenerType.Nut but
                    // has another runtime type.
                    var nutHandle = (NutHandle)value;
                    return new Nut(
                        value.Id,
                        value.MaterialCategoryID,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,
                        null,                           // many-to-many relationship - eliminator configuration attach this material as needed
                        value.Diameter,
                        value.Length,
                        nutHandle.InsideDiameter,
                        value.ManufacturerId,
                        value.Weight,
                        value.IsObsolete,
                        Timestamp.Empty);
                case FastenerType.Screw:
                    return new Screw(
                        value.Id,
                        value.MaterialCategoryID,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,
                        null,                           // many-to-many relationship - connector attach this material as needed
                        value.Diameter,
                        value.Length,
                        string.Empty,
                        value.ManufacturerId,
                        value.Weight,
                        value.IsObsolete,
                        Timestamp.Empty);
                case FastenerType.Washer:
                    // The same precondition applies to WasherHandle. WasherShape is converted to
                    // the business WasherShape by numeric cast, so the two enums must share
                    // values.
                    var washerHandle = (WasherHandle)value;
                    return new Washer(
                        value.Id,
                        value.MaterialCategoryID,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,
                        null,                           // many-to-many relationship - anchor configuration attach this material as needed
                        value.Diameter,
                        value.Length,
                        washerHandle.InsideDiameter,
                        (LormeNix.MaterialManagement.BusinessEntities.WasherShape)washerHandle.WasherShape,
                        value.ManufacturerId,
                        value.Weight,
                        value.IsObsolete,
                        Timestamp.Empty);
                // These three types share the base Fastener class. They differ only in the
                // FastenerTypesEnum value stored on the entity.
                case FastenerType.SDS:
                case FastenerType.ScrewAnchor:
                case FastenerType.PunchPoint:
                    return new Fastener(
                        value.Id,
                        value.MaterialCategoryID,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,
                        null,                           // many-to-many relationship - anchor configuration attach this material as needed
                        (LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum)value.FastenerType,
                        value.Diameter,
                        value.Length,
                        string.Empty,
                        value.ManufacturerId,
                        value.Weight,
                        value.IsObsolete,
                        Timestamp.Empty);
                case FastenerType.Tensioner:
                    return new Tensioner(
                        value.Id,
                        value.MaterialCategoryID,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,
                        null,                           // many-to-many relationship - fastener configuration attach this material as needed
                        value.Diameter,
                        value.Length,
                        string.Empty,
                        value.ManufacturerId,
                        value.Weight,
                        value.IsObsolete,
                        Timestamp.Empty);
                case FastenerType.Epoxy:
                    return new Epoxy(
                        value.Id,
                        value.MaterialCategoryID,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,
                        null,                           // many-to-many relationship - connector attach this material as needed
                        value.Diameter,
                        value.Length,
                        string.Empty,
                        value.ManufacturerId,
                        value.Weight,
                        value.IsObsolete,
                        Timestamp.Empty);
                case FastenerType.Misc:
                    return new Misc(
                        value.Id,
                        value.MaterialCategoryID,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,
                        null,                           // many-to-many relationship - connector attach this material as needed
                        value.Diameter,
                        value.Length,
                        string.Empty,
                        value.ManufacturerId,
                        value.Weight,
                        value.IsObsolete,
                        Timestamp.Empty);
                // Any FastenerType value with no case above ends up here as a base Fastener
                // instead of failing. Its type is kept through the same numeric cast.
                default:
                    return new Fastener(
                        value.Id,
                        value.MaterialCategoryID,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,
                        null,                           // many-to-many relationship - eliminator configuration attach this material as needed
                        (LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum)value.FastenerType,
                        value.Diameter,
                        value.Length,
                        string.Empty,
                        value.ManufacturerId,
                        value.Weight,
                        value.IsObsolete,
                        Timestamp.Empty);
            }
        }

        #region plate

        /// <summary>
        /// Picks the plate class from Kind, and for kinds that carry extra geometry it casts the
        /// handle to the matching subtype. Two post-steps then apply to the entity that was built.
        /// Weight is recomputed as Area times WeightPerUnitArea, which replaces the handle's Weight
        /// passed to the constructor, and a blank Description is replaced with OriginalName.
        /// </summary>
        public static Plate CreatePlate(PlateHandle value)
        {
            Plate entity = null;
            switch (value.Kind)
            {
                // Regular and PerpdHinged share the plain Plate class. The difference survives
                // only in the Kind value, cast by number to PlateKindsEnum.
                case PlateKinds.Regular:
                case PlateKinds.PerpdHinged:
                    entity = new Plate(
                        value.Id,
                        value.MaterialCategoryID,
                        value.ManufacturerId,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,                           // many-to-many relationship - eliminator configuration attach this material as needed
                        null,                           // many-to-many relationship - connector attach this material as needed
                        value.Type,
                        value.Size,
                        value.Width,
                        value.Length,
                        value.Weight,
                        (LormeNix.MaterialManagement.BusinessInterfaces.PlateKindsEnum)value.Kind,
                        string.Empty,
                        value.Coating,
                        value.NameWithoutCoating,
                        value.IsObsolete,
                        Timestamp.Empty);
                    break;
                case PlateKinds.DoubleHingePlate:
                    // Each kind-specific cast requires the handle to be the matching subtype, so a
                    // Kind that disagrees with the runtime type throws InvalidCastException.
                    // Double hinge plates carry a list of pieces, each with its own polygon and
                    // holes, converted by ToPieces.
                    var dpleH = (DoubleHingePlateHandle)value;
                    entity = new DoubleHingePlate(
                        value.Id,
                        value.MaterialCategoryID,
                        value.ManufacturerId,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,                           // many-to-many relationship - eliminator configuration attach this material as needed
                        null,                           // many-to-many relationship - connector attach this material as needed
                        value.Type,
                        value.Size,
                        value.Width,
                        value.Length,
                        value.Weight,
                        value.Area,
                        dpleH.PerpOffset,
                        ToPieces(dpleH.Pieces),
                        value.Coating,
                        value.NameWithoutCoating,
                        value.IsObsolete,
                        Timestamp.Empty);
                    break;
                case PlateKinds.FieldHingePlate:
                    // Field hinge plates carry an outline polygon, inner and outer ring radii, a
                    // perpendicular offset and nail positions. Each model geometry type is
                    // converted by the helpers in this region.
                    var fieldHingeHandle = (FieldHingePlateHandle)value;
                    entity = new FieldHingePlate(
                        value.Id,
                        value.MaterialCategoryID,
                        value.ManufacturerId,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,                           // many-to-many relationship - eliminator configuration attach this material as needed
                        null,                           // many-to-many relationship - connector attach this material as needed
                        value.Type,
                        value.Size,
                        value.Width,
                        value.Length,
                        value.Weight,
                        ToPolygon(fieldHingeHandle.Shape),
                        value.Area,
                        fieldHingeHandle.InnerRingRadius,
                        fieldHingeHandle.OuterRingRadius,
                        fieldHingeHandle.PerpOffset,
                        ToNailPositions(fieldHingeHandle.NailPositions),
                        value.Coating,
                        value.NameWithoutCoating,
                        value.IsObsolete,
                        Timestamp.Empty);
                    break;
                case PlateKinds.HingePlate:
                    // Hinge plates have the same geometry as field hinge plates except the nail
                    // positions.
                    var hingeHandle = (HingePlateHandle)value;
                    entity = new HingePlate(
                        value.Id,
                        value.MaterialCategoryID,
                        value.ManufacturerId,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,                           // many-to-many relationship - eliminator configuration attach this material as needed
                        null,                           // many-to-many relationship - connector attach this material as needed
                        value.Type,
                        value.Size,
                        value.Width,
                        value.Length,
                        value.Weight,
                        ToPolygon(hingeHandle.Shape),
                        value.Area,
                        hingeHandle.InnerRingRadius,
                        hingeHandle.OuterRingRadius,
                        hingeHandle.PerpOffset,
                        value.Coating,
                        value.NameWithoutCoating,
                        value.IsObsolete,
                        Timestamp.Empty);
                    break;
                case PlateKinds.SideStepHingePlate:
                    // Side step plates carry only an outline polygon and nail positions, with no
                    // ring radii or offset.
                    var ssHandle = (SideStepPlateHandle)value;
                    entity = new SideStepPlate(
                        value.Id,
                        value.MaterialCategoryID,
                        value.ManufacturerId,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,                           // many-to-many relationship - eliminator configuration attach this material as needed
                        null,                           // many-to-many relationship - connector attach this material as needed
                        value.Type,
                        value.Size,
                        value.Width,
                        value.Length,
                        value.Weight,
                        ToPolygon(ssHandle.Shape),
                        value.Area,
                        ToNailPositions(ssHandle.NailPositions),
                        value.Coating,
                        value.NameWithoutCoating,
                        value.IsObsolete,
                        Timestamp.Empty);
                    break;
                case PlateKinds.TPlate:
                    // T plates carry no polygon. Instead they take two extra widths and a second
                    // length after Area.
                    var tPlateHandle = (TPlateHandle)value;
                    entity = new TPlate(
                        value.Id,
                        value.MaterialCategoryID,
                        value.ManufacturerId,
                        value.OriginalName,
                        value.Description,
                        value.Alias,
                        null,                           // many-to-many relationship - eliminator configuration attach this material as needed
                        null,                           // many-to-many relationship - connector attach this material as needed
                        value.Type,
                        value.Size,
                        value.Width,
                        value.Length,
                        value.Weight,
                        value.Area,
                        tPlateHandle.Width1,
                        tPlateHandle.Width2,
                        tPlateHandle.Length2,
                        value.Coating,
                        value.NameWithoutCoating,
                        value.IsObsolete,
                        Timestamp.Empty);
                    break;
                default:
                    break;
            }
            // For example, if the entity reports Area 0.5 and WeightPerUnitArea 2.0, it ends with
            // Weight 1.0, whatever Weight the handle held.
            entity.Weight = entity.Area * entity.WeightPerUnitArea;
            // Whitespace-only descriptions count as blank too, so a description of spaces is
            // replaced by the original name.
            if (string.IsNullOrWhiteSpace(entity.Description))
            {
                entity.Description = entity.OriginalName;
            }
            return entity;
        }

        /// <summary>
        /// Projects each model piece to a business PlatePiece. The outer sequence is lazy, but when
        /// a piece is produced, its polygon is copied into an array and its holes into a list, so
        /// each piece holds concrete collections, not queries over the model.
        /// </summary>
        private static IEnumerable<PlatePiece> ToPieces(IEnumerable<Materials.Model.PlatePiece> pieces)
        {
            return pieces.Select(
                 p => new PlatePiece(ToPolygon(p.Shape).ToArray(), ToHoles(p.Holes).ToList())
             );
        }

        /// <summary>
        /// Lazily maps each model hole to a business Hole. The constructor receives the radius
        /// first and then X and Y.
        /// </summary>
        private static IEnumerable<Hole> ToHoles(IEnumerable<Materials.Model.Hole> holes)
        {
            return holes.Select(
                h => new Hole(h.Radius, h.X, h.Y)
            );
        }

        /// <summary>
        /// Lazily maps each point of the model Shape to a System.Drawing PointF. The shape is read
        /// again each time the result is enumerated.
        /// </summary>
        private static IEnumerable<PointF> ToPolygon(Shape shape)
        {
            return shape.Select(p => new PointF(p.X, p.Y));
        }

        /// <summary>
        /// Lazily maps model nail positions to NailPos values that carry only X and Y.
        /// </summary>
        private static IEnumerable<NailPos> ToNailPositions(IEnumerable<Materials.Model.NailPosition> positions)
        {
            return positions.Select(p => new NailPos(p.X, p.Y));
        }

        #endregion

        /// <summary>
        /// Builds a hanger-assembly connector in a fixed order: construct it, add pieces (each
        /// resolving its member material and fixing fasteners from the cache), take the
        /// manufacturer from the first piece, add linked connectors, and finally derive composite
        /// members. Linked assembly ids that do not resolve to an IConnector are dropped.
        /// CreateCompositeMembers reads both ConnectorPieces and LinkedConnectors, so it must run
        /// after both lists are filled.
        /// </summary>
        public static Connector CreateConnector(HangerAssemblyHandle value)
        {
            var entity = new Connector(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                                   // many-to-many relationship - anchor configuration attach this material as needed
                0,
                value.IsObsolete,
                Timestamp.Empty);

            // Each piece is created with this connector's Id as its parent id, and each piece
            // passes its own id on to its fixings.
            entity.GetConnectorPieces()
                .AddRange(value.ConnectorPieces.Select(p => CreateConnectorPiece(value.Id, p)));

            // The manufacturer is taken from the first piece's member material. If there are no
            // pieces, or the material did not resolve from the cache, firstMaterial is null and
            // the manufacturer is left null.
            var firstMaterial = entity.GetConnectorPieces().Select(p => p.MemberMaterial).FirstOrDefault();
            entity.Manufacturer = firstMaterial?.Manufacturer as Manufacturer;

            // linked connectors
            entity.GetLinkedConnectors().AddRange(
                value.LinkedHangerAssemblies
                .Select(idHanger => DataModel.Instance.MaterialCache[idHanger].Entity as IConnector)
                .Where(h => h != null)
                .ToList());

            // Turns the pieces, fixings and linked connectors into quantity-weighted composite
            // members. Until this call, the connector has pieces but no composite members.
            CreateCompositeMembers(entity);

            return entity;
        }

        /// <summary>
        /// Creates the piece with its parent connector id and resolves MemberMaterial from the
        /// material cache by MemberMaterialId. If the cached entity is not an IConnectorMaterial,
        /// MemberMaterial is null and the piece adds no composite member for its material, though
        /// its fixings are still processed.
        /// </summary>
        private static ConnectorPiece CreateConnectorPiece(Guid idParent, Materials.Model.ConnectorPiece value)
        {
            var entity = new ConnectorPiece(value.Id, idParent, value.MemberMaterialId, value.Quantity)
            {
                MemberMaterial = DataModel.Instance.MaterialCache[value.MemberMaterialId].Entity as IConnectorMaterial
            };
            // Fixings are created in handle order, each with this piece's id as its parent.
            entity.GetFixings().AddRange(value.Fixings.Select(f => CreateConnectionFixingInfo(value.Id, f)));
            return entity;
        }

        /// <summary>
        /// Copies position, side and count, casting Side to SideEnum by number. Fastener is
        /// resolved from the cache with a key built from the fastener category and FastenerId. A
        /// fixing whose cached entity is not an IFastener keeps a null Fastener and is skipped when
        /// composite members are built.
        /// </summary>
        private static ConnectionFixingInfo CreateConnectionFixingInfo(Guid idParent, Materials.Model.ConnectionFixingInfo value)
        {
            var fastener = new ConnectionFixingInfo(value.Id, idParent, value.ConnectionPartsId, value.PositionOrder, value.FastenerId, (LormeNix.MaterialManagement.BusinessInterfaces.SideEnum)value.Side, value.PositionX, value.PositionY, value.IsRemovable, value.Count, Timestamp.Empty)
            {
                Fastener = DataModel.Instance.MaterialCache[new MaterialKey(MaterialCategoryKey.FastenerTypeId, value.FastenerId)].Entity as IFastener
            };
            return fastener;
        }

        /// <summary>
        /// Flattens the connector's pieces into composite members and merges repeats by material
        /// id. Each piece adds its member material with the piece's ConnectorQuantity, and each of
        /// its fixings adds the fastener multiplied by that quantity. For example, a piece with
        /// ConnectorQuantity 2 and a fixing with Count 6 adds 12 of that fastener. If another piece
        /// uses the same fastener, that count is added to the same member.
        /// </summary>
        private static void CreateCompositeMembers(Connector entity)
        {
            foreach (var cp in entity.ConnectorPieces)
            {
                // The cast assumes every piece is the concrete ConnectorPiece class. Any other
                // implementation would throw InvalidCastException.
                var piece = (ConnectorPiece)cp;
                AddCompositeMember(entity, piece.MemberMaterial as Material, true, piece.ConnectorQuantity);
                foreach (var cf in piece.Fixings)
                {
                    // The fastener quantity is per connector piece, which is why the fixing count
                    // is multiplied by ConnectorQuantity rather than added once.
                    AddCompositeMember(entity, cf.Fastener as Material, true, cf.Count * piece.ConnectorQuantity);
                }
            }

            // recursive additions of linked hanger components
            foreach (var h in entity.LinkedConnectors)
            {
                // The same cast assumption applies to linked connectors, which must be concrete
                // Connector instances.
                var linkedHanger = (Connector)h;
                // A linked connector is added as a single composite member, not expanded into its
                // own pieces. If the same linked connector appears again, its quantity goes up by
                // one.
                AddCompositeMember(entity, linkedHanger, true);
            }
        }

        /// <summary>
        /// Adds a material to a composite and returns true, or returns false without change for
        /// null arguments or when the material would make the composite contain itself. With
        /// attemptCombineBeforeAdd true, the first existing member with the same material id
        /// absorbs the quantity, and a null Quantity counts as 1 before the addition, so null plus
        /// 12 gives 13. Otherwise, or when nothing matches, a new member is appended with the
        /// composite id, material id, material category and quantity.
        /// </summary>
        private static bool AddCompositeMember(LormeNixComposite compositeMaterial, Material material, bool attemptCombineBeforeAdd, int quantity = 1)
        {
            if (compositeMaterial == null || material == null)
            {
                return false;
            }

            // composite sanity checks
            if (!IsMaterialCompositeMemberCapable(compositeMaterial, material)) return false;

            if (attemptCombineBeforeAdd)
            {
                // Only the first matching member is updated, because the loop returns at once.
                // Existing duplicates in the list are not merged with each other.
                foreach (var cm in compositeMaterial.CompositeMembers)
                {
                    var compositeMember = (CompositeMemberItem)cm;
                    if (compositeMember.MaterialId == material.Id)
                    {
                        compositeMember.Quantity = (compositeMember.Quantity ?? 1) + quantity;
                        return true;
                    }
                }
            }

            // connector material is unique - first instance always cannot be combined w/existing member
            compositeMaterial.GetCompositeMembers()
                .Add(new CompositeMemberItem(compositeMaterial.Id, material.Id, material.MaterialCategoriesId, quantity));
            return true;
        }

        // check for recursion
        private static bool IsMaterialCompositeMemberCapable(IComposite compositeMaterial, IMaterial material)
        {
            // Returns false for null inputs, and every non-composite material is capable. A
            // composite material is capable only if it is not the target composite itself and,
            // recursively, none of its members (read from the material cache by id) is or contains
            // the target.
            if (compositeMaterial == null || material == null)
            {
                return false;
            }

            // recursion
            if (material is IComposite eligibleComposite)
            {
                // Example: composite A holds B, and B holds A. Adding B to A checks B, whose Id
                // differs from A's, then B's member A, whose Id equals A's, so the check returns
                // false and A is left unchanged.
                if (eligibleComposite.Id == compositeMaterial.Id)
                {
                    return false;
                }
                foreach (var mi in eligibleComposite.CompositeMembers)
                {
                    var item = (CompositeMemberItem)mi;
                    // Nested members come from the material cache. A member whose cached Entity is
                    // null hits the null check at the top of the recursive call, which makes the
                    // whole check return false and keeps the outer material out of the composite.
                    var itemMaterial = DataModel.Instance.MaterialCache[item.MaterialId].Entity;
                    if (!IsMaterialCompositeMemberCapable(compositeMaterial, itemMaterial))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Maps gauge, width, length and NumberOfHoles. ManufacturerId follows the relationship
        /// slots directly.
        /// </summary>
        public static NailPlate CreateNailPlate(NailPlateHandle value)
        {
            return new NailPlate(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - eliminator configuration attach this material as needed
                value.ManufacturerId,
                value.Gauge,
                value.Width,
                value.Length,
                value.NumberOfHoles,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// Application and HangerGroup are cast by number to their business enums. Girder and truss
        /// gauges are carried separately, and InstallationGap comes after ContainerQuantity.
        /// </summary>
        public static Hanger CreateHanger(HangerHandle value)
        {
            return new Hanger(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - connector attach this material as needed
                (LormeNix.MaterialManagement.BusinessInterfaces.ApplicationEnum)value.Application,
                (LormeNix.MaterialManagement.BusinessInterfaces.HangerGroupEnum)value.HangerGroup,
                value.Width,
                value.Height,
                value.Depth,
                value.FlangeWidth,
                value.GaugeGirder,
                value.GaugeTruss,
                value.ManufacturerId,
                value.Weight,
                value.IsObsolete,
                value.Series,
                value.ContainerQuantity,
                value.InstallationGap,
                Timestamp.Empty);
        }

        /// <summary>
        /// This is the longest connector mapping here. The bolt height, bolt spacing, anchor bolt
        /// diameter and face-hole fields come after ContainerQuantity, and their order has to match
        /// the Holdown constructor exactly.
        /// </summary>
        public static Holdown CreateHoldown(HoldownHandle value)
        {
            return new Holdown(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - anchor configuration attach this material as needed
                (LormeNix.MaterialManagement.BusinessInterfaces.HoldownGroupEnum)value.ConnectorGroup,
                value.Width,
                value.Height,
                value.Height2,
                value.Length,
                value.Length1,
                value.Depth,
                value.EmbedmentLength,
                value.CenterLength,
                value.ConcreteSpace,
                value.Gauge,
                value.GaugeBase,
                value.ManufacturerId,
                value.Weight,
                value.IsObsolete,
                value.Series,
                value.ContainerQuantity,
                value.BoltHeight,
                value.BoltSpacing,
                value.AnchorBoltDiameter,
                value.FaceHoleDiameter,
                value.FaceHoleQuantity,
                Timestamp.Empty);
        }

        /// <summary>
        /// Builds an AlternateLumber whose HybridMembers are the lumber entities named by the
        /// handle's MaterialKeys, kept in key order. The constructor gets an empty string and two
        /// null relationship slots before the category id.
        /// </summary>
        public static AlternateLumber CreateHybrid(HybridHandle value)
        {
            var entity = new AlternateLumber(
                value.Id,
                value.OriginalName,
                value.Description,
                value.Alias,
                string.Empty,
                null,
                null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.MaterialCategoryID,
                value.IsObsolete,
                Timestamp.Empty
            );

            // Keys that do not resolve to valid timber become null in ToLumber and are filtered
            // out here. The hybrid can therefore end up with fewer members than keys, or none at
            // all.
            entity.HybridMembers.AddRange(
                value.MaterialKeys
                    .Select(mk => ToLumber(mk))
                    .Where(m => m != null)
                    .ToList<ILumber>());

            return entity;
        }

        /// <summary>
        /// Returns a cached entry only if the entry is valid and its handle is a TimberHandle. The
        /// cached entity is then cast directly to Lumber, which assumes timber handles are always
        /// cached with Lumber entities; the cast throws otherwise.
        /// </summary>
        private static Lumber ToLumber(MaterialKey materialKey)
        {
            var mm = DataModel.Instance.MaterialCache[materialKey];
            if (!mm.IsValid || !(mm.Handle is TimberHandle))
            {
                return null;
            }
            return (Lumber)mm.Entity;
        }

        /// <summary>
        /// Carries dimensions, weight and coverage. No manufacturer id is passed.
        /// </summary>
        public static Insulation CreateInsulation(InsulationHandle value)
        {
            return new Insulation(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - underlying attach this material as needed
                value.Thickness,
                value.Width,
                value.Length,
                value.Weight,
                value.Coverage,
                value.IsObsolete,
                Timestamp.Empty
            );
        }

        /// <summary>
        /// MaxLength is the last argument, after Timestamp.Empty, unlike most factories here, where
        /// the timestamp closes the list.
        /// </summary>
        public static IShapeEWP CreateIShapeEWP(IShapeEWPHandle value)
        {
            return new IShapeEWP(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - truss/base allocation attach this material as needed
                value.Grade,
                value.Size,
                value.Condition,
                value.Treatment,
                value.MassPerLength,
                value.ManufactureWidth,
                value.ManufactureDepth,
                value.FlangeDepth,
                value.WebThickness,
                value.ManufacturerId,
                value.IsObsolete,
                value.Series,
                Timestamp.Empty, value.MaxLength);
        }

        /// <summary>
        /// Uses the same shape as CreateEndCap, with Height, Length and Width in that order.
        /// </summary>
        public static JoistBox CreateJoistBox(JoistBoxHandle value)
        {
            return new JoistBox(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - joist box configuration attach this material as needed
                value.Height,
                value.Length,
                value.Width,
                value.ManufacturerId,
                value.IsObsolete,
                value.Series,
                Timestamp.Empty);
        }

        /// <summary>
        /// JoistType and JoistSpacing are passed through as they are. Series comes before Weight
        /// here, the reverse of most connector factories.
        /// </summary>
        public static MetalBridging CreateMetalBridging(MetalBridgingHandle value)
        {
            return new MetalBridging(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - floor truss configuration attach this material as needed
                value.JoistType,
                value.Width,
                value.Length,
                value.Gauge,
                value.JoistSpacing,
                value.ManufacturerId,
                value.Series,
                value.Weight,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// The web outline is stored as the string produced by Shape.GetPolygonString, not as a
        /// point list. No manufacturer id is passed.
        /// </summary>
        public static MetalWeb CreateMetalWeb(MetalWebHandle value)
        {
            return new MetalWeb(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - floor truss configuration attach this material as needed
                value.Depth,
                value.Length,
                value.StdChordDepth,
                value.TeethClusterLength,
                value.Shape.GetPolygonString(),
                value.Weight,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// Builds an odd-size lumber that refers to its parent lumber by entity id, plus the size
        /// and undersize, treatment and camber fields. After construction, it attaches the parent
        /// entity from the material cache.
        /// </summary>
        public static OddSizeLumber CreateOddSize(OddSizeHandle value)
        {
            var entity = new OddSizeLumber(
                value.Id,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - truss/base allocation attach this material as needed
                value.ParentLumberKey.EntityID,
                value.Size,
                value.DepthUndersize,
                value.WidthUndersize,
                value.NominalDepthUndersize,
                value.NominalWidthUndersize,
                value.MaterialCategoryID,
                value.IsObsolete,
                Timestamp.Empty,
                value.TreatmentType,
                value.TreatmentCode,
                value.IsCambered,
                value.CamberRadius);

            var mm = DataModel.Instance.MaterialCache[value.ParentLumberKey];
            // If the parent's cache entry is not valid, the constructed entity is discarded and
            // null is returned. CreateMaterial passes that null on unchanged.
            if (mm.IsValid)
            {
                // A valid parent that is not an IWoodMaterial leaves ParentLumber null, but the
                // odd size is still returned.
                entity.ParentLumber = mm.Entity as IWoodMaterial;
            }
            else
            {
                entity = null;
            }
            return entity;
        }

        /// <summary>
        /// DesignUsage is cast by number to the business DesignUsage. MaxLength and CanBeRotated
        /// follow the timestamp.
        /// </summary>
        public static RectangularEWP CreateRectangularEWP(RectangularEWPHandle value)
        {
            return new RectangularEWP(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - truss/base allocation attach this material as needed
                value.Grade,
                value.Size,
                value.Condition,
                value.Treatment,
                value.Density,
                value.Species,
                value.ManufactureWidth,
                value.ManufactureDepth,
                value.ManufacturerId,
                value.IsObsolete,
                value.Series,
                (LormeNix.MaterialManagement.BusinessInterfaces.DesignUsage)value.DesignUsage,
                Timestamp.Empty,
                value.MaxLength,
                value.CanBeRotated);
        }

        /// <summary>
        /// UseType is cast to UseTypeEnum. The screw quantities, the edge-hole flag and the holdown
        /// edge distance follow Weight and IncludeStrappingByDefault.
        /// </summary>
        public static ShearPanel CreateShearPanel(ShearPanelHandle value)
        {
            return new ShearPanel(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - beam schedule configuration attach this material as needed
                value.ActualWidth,
                value.NominalWallHeight,
                value.PanelHeight,
                value.PanelThickness,
                value.Series,
                (UseTypeEnum)value.UseType,
                value.ManufacturerId,
                value.Weight,
                value.IncludeStrappingByDefault,
                value.MinimumScrewQtyTop,
                value.MinimumScrewQtyBottom,
                value.ScrewHolesAvailableAtEdges,
                value.HoldownDistanceToEdge,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// ManufacturerId is the third argument here, before the names. ProductType is cast by
        /// number to SheetProductTypeEnum.
        /// </summary>
        public static Sheet CreateSheet(SheetHandle value)
        {
            return new Sheet(
                value.Id,
                value.MaterialCategoryID,
                value.ManufacturerId,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - base assignment attach this material as needed
                (LormeNix.MaterialManagement.BusinessInterfaces.SheetProductTypeEnum)value.ProductType,
                value.Thickness,
                value.Width,
                value.Length,
                value.Grade,
                value.MassPerArea,
                value.Series,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// No manufacturer id is passed. The dimensions go in the order Length, Depth, Width,
        /// Thickness.
        /// </summary>
        public static Stabilizer CreateStabilizer(StabilizerHandle value)
        {
            return new Stabilizer(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - truss/base assignment attach this material as needed
                value.Length,
                value.Depth,
                value.Width,
                value.Thickness,
                value.Weight,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// Produces a Steel entity with SteelShape cast to SteelShapeEnum. Both the section fields
        /// (flange depth, web thickness) and the tube fields (outside diameter, wall thickness,
        /// cross-section area) are always passed, whichever shape applies.
        /// </summary>
        public static Steel CreateSteelBeam(SteelBeamHandle value)
        {
            return new Steel(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - truss/base assignment attach this material as needed
                (LormeNix.MaterialManagement.BusinessInterfaces.SteelShapeEnum)value.SteelShape,
                value.MassPerLength,
                value.Grade,
                value.Width,
                value.Depth,
                value.FlangeDepth,
                value.WebThickness,
                value.Series,
                value.OutsideDiameter,
                value.SteelThickness,
                value.CrossSectionArea,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// Passes both the species name and its abbreviation, and the nominal, design and actual
        /// dimensions, each as width then depth. DesignUsage is cast by number. CanBeRotated comes
        /// before MaxLength here, the reverse of CreateRectangularEWP.
        /// </summary>
        public static Lumber CreateTimber(TimberHandle value)
        {
            return new Lumber(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.SpeciesName,
                value.SpeciesAbbr,
                value.Grade,
                value.Size,
                value.Condition,
                value.Treatment,
                value.NominalWidth,
                value.NominalDepth,
                value.DesignWidth,
                value.DesignDepth,
                value.ActualWidth,
                value.ActualDepth,
                value.Density,
                value.IsObsolete,
                (LormeNix.MaterialManagement.BusinessInterfaces.DesignUsage)value.DesignUsage,
                value.CanBeRotated,
                value.MaxLength,
                Timestamp.Empty);
        }

        /// <summary>
        /// ConnectorGroup is cast to TrussAndRafterTiedownGroupEnum. Two widths, two heights and
        /// both gauges are carried over.
        /// </summary>
        public static TrussAndRafterTiedown CreateTrussAndRafterTiedown(TrussAndRafterTiedownHandle value)
        {
            return new TrussAndRafterTiedown(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - truss anchor configuration attach this material as needed
                (LormeNix.MaterialManagement.BusinessInterfaces.TrussAndRafterTiedownGroupEnum)value.ConnectorGroup,
                value.Width,
                value.Width2,
                value.Height,
                value.Height2,
                value.Length,
                value.Depth,
                value.EmbedmentLength,
                value.Gauge,
                value.GaugeBase,
                value.ManufacturerId,
                value.Weight,
                value.IsObsolete,
                value.Series,
                value.ContainerQuantity,
                Timestamp.Empty);
        }

        /// <summary>
        /// Builds out a runtime based user-defined material
        /// </summary>
        public static UserDefined CreateGenericMaterial(GenericMaterialHandle value)
        {
            var entity = new UserDefined(
                value.Id,
                value.OriginalName,
                value.Description,
                null,
                null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.MaterialCategoryID,
                value.IsObsolete,
                Timestamp.Empty);

            // RealizeMaterial attaches the material's property values. The entity is a plain
            // user-defined material, not a UserDefinedComposite, so the composite step inside it
            // is skipped.
            RealizeMaterial(entity);

            return entity;
        }

        /// <summary>
        /// Passes Series before MaxLength, which the non-EWP I-shape factory does not. Like every
        /// user-defined factory here, it builds the entity first and then calls RealizeMaterial to
        /// attach property values.
        /// </summary>
        public static UserDefinedIShapeEWP CreateUDMIShapeEWP(UDMIShapeEWPHandle value)
        {
            var entity = new UserDefinedIShapeEWP(
                value.Id,
                value.OriginalName,
                value.Description,
                null,
                null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.MaterialCategoryID,
                value.IsObsolete,
                Timestamp.Empty,
                value.ManufactureWidth,
                value.ManufactureDepth,
                value.Grade,
                value.MassPerLength,
                value.Treatment,
                value.FlangeDepth,
                value.WebThickness,
                value.Series,
                value.MaxLength);

            RealizeMaterial(entity);

            return entity;
        }

        /// <summary>
        /// Takes the same argument list as CreateUDMIShapeEWP without Series. The C- and T-shape
        /// factories below use this same list.
        /// </summary>
        public static UserDefinedIShape CreateUDMIShapeND(UDMIShapeNDHandle value)
        {
            var entity = new UserDefinedIShape(
                value.Id,
                value.OriginalName,
                value.Description,
                null,
                null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.MaterialCategoryID,
                value.IsObsolete,
                Timestamp.Empty,
                value.ManufactureWidth,
                value.ManufactureDepth,
                value.Grade,
                value.MassPerLength,
                value.Treatment,
                value.FlangeDepth,
                value.WebThickness,
                value.MaxLength
                );

            RealizeMaterial(entity);

            return entity;
        }

        /// <summary>
        /// Same arguments as CreateUDMIShapeND. Only the resulting class differs.
        /// </summary>
        public static UserDefinedCShape CreateUDMCShape(UDMCShapeHandle value)
        {
            var entity = new UserDefinedCShape(
                value.Id,
                value.OriginalName,
                value.Description,
                null,
                null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.MaterialCategoryID,
                value.IsObsolete,
                Timestamp.Empty,
                value.ManufactureWidth,
                value.ManufactureDepth,
                value.Grade,
                value.MassPerLength,
                value.Treatment,
                value.FlangeDepth,
                value.WebThickness,
                value.MaxLength
                );

            RealizeMaterial(entity);

            return entity;
        }

        /// <summary>
        /// Same arguments as CreateUDMIShapeND. Only the resulting class differs.
        /// </summary>
        public static UserDefinedTShape CreateUDMTShape(UDMTShapeHandle value)
        {
            var entity = new UserDefinedTShape(
                value.Id,
                value.OriginalName,
                value.Description,
                null,
                null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.MaterialCategoryID,
                value.IsObsolete,
                Timestamp.Empty,
                value.ManufactureWidth,
                value.ManufactureDepth,
                value.Grade,
                value.MassPerLength,
                value.Treatment,
                value.FlangeDepth,
                value.WebThickness,
                value.MaxLength
            );

            RealizeMaterial(entity);

            return entity;
        }

        /// <summary>
        /// This factory is internal rather than public. It passes a shape value together with
        /// length, width, depth, diameter and weight.
        /// </summary>
        internal static UserDefinedReceptacle CreateUDMReceptacle(UDMReceptacleHandle value)
        {
            var entity = new UserDefinedReceptacle(
                value.Id,
                value.OriginalName,
                value.Description,
                null,
                null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.MaterialCategoryID,
                value.IsObsolete,
                Timestamp.Empty,
                value.Shape,
                value.Length,
                value.Width,
                value.Depth,
                value.Diameter,
                value.Weight
            );

            RealizeMaterial(entity);

            return entity;
        }

        public static UserDefinedRectangularEWP CreateUDMRectangularEWP(UDMRectangularEWPHandle value)
        {
            // Unlike most user-defined factories, this constructor takes MaterialCategoryID
            // second, and the obsolete flag, DesignUsage and timestamp come near the end.
            var entity = new UserDefinedRectangularEWP(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                null,
                null,
                string.Empty,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.Series,
                value.Grade,
                value.Size,
                value.Condition,
                value.Treatment,
                value.ActualWidth,
                value.ActualDepth,
                value.MassPerLength,
                value.IsObsolete,
                (LormeNix.MaterialManagement.BusinessInterfaces.DesignUsage)value.DesignUsage,
                Timestamp.Empty,
                value.MaxLength,
                value.CanBeRotated
            );
            RealizeMaterial(entity);
            return entity;
        }

        /// <summary>
        /// Passes nominal and actual widths and depths, then grade, treatment, condition and size,
        /// with MaxLength and CanBeRotated last.
        /// </summary>
        public static UserDefinedRectangular CreateUDMRectangularND(UDMRectangularNDHandle value)
        {
            var entity = new UserDefinedRectangular(
                value.Id,
                value.OriginalName,
                value.Description,
                null,
                null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.MaterialCategoryID,
                value.IsObsolete,
                Timestamp.Empty,
                value.NominalWidth,
                value.NominalDepth,
                value.ActualWidth,
                value.ActualDepth,
                value.MassPerLength,
                value.Grade,
                value.Treatment,
                value.Condition,
                value.Size,
                value.MaxLength,
                value.CanBeRotated
            );

            RealizeMaterial(entity);

            return entity;
        }

        public static UserDefinedLumber CreateUDMRectangularTimber(UDMRectangularTimberHandle value)
        {
            // Uses the same layout as CreateUDMRectangularEWP, with MaterialCategoryID second and
            // an empty string after the relationship slots. It also adds the species abbreviation
            // and the design dimensions.
            var entity = new UserDefinedLumber(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                null,
                null,
                string.Empty,
                value.SpeciesAbbr,
                value.Grade,
                value.Size,
                value.Condition,
                value.Treatment,
                value.NominalWidth,
                value.NominalDepth,
                value.ActualWidth,
                value.ActualDepth,
                value.DesignWidth,
                value.DesignDepth,
                value.MassPerLength,
                value.IsObsolete,
                (LormeNix.MaterialManagement.BusinessInterfaces.DesignUsage)value.DesignUsage,
                Timestamp.Empty,
                value.MaxLength,
                value.CanBeRotated
            );
            RealizeMaterial(entity);
            return entity;
        }

        /// <summary>
        /// Maps only diameter, length and weight for a user-defined fastener, then realizes its
        /// property values.
        /// </summary>
        public static UserDefinedFastener CreateUDMFastenerHandle(UDMFastenerHandle value)
        {
            var entity = new UserDefinedFastener(
                 value.Id,
                 value.OriginalName,
                 value.Description,
                 null,
                 null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                 value.MaterialCategoryID,
                 value.IsObsolete,
                 Timestamp.Empty,
                 value.Diameter,
                 value.Length,
                 value.Weight
                 );
            RealizeMaterial(entity);
            return entity;
        }

        /// <summary>
        /// Maps width, length, thickness, mass per area and coverage, then realizes property
        /// values.
        /// </summary>
        public static UserDefinedInsulation CreateUDMInsulationHandle(UDMInsulationHandle value)
        {
            var entity = new UserDefinedInsulation(
                value.Id,
                value.OriginalName,
                value.Description,
                null,
                null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.MaterialCategoryID,
                value.IsObsolete,
                Timestamp.Empty,
                value.Width,
                value.Length,
                value.Thickness,
                value.MassPerArea,
                value.Coverage
                );

            RealizeMaterial(entity);
            return entity;
        }

        /// <summary>
        /// ProductType is cast by number to SheetProductTypeEnum. Grade comes before it, the
        /// reverse of CreateSheet.
        /// </summary>
        public static UserDefinedSheet CreateUDMSheetHandle(UDMSheetHandle value)
        {
            var entity = new UserDefinedSheet(
                value.Id,
                value.OriginalName,
                value.Description,
                null,
                null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.MaterialCategoryID,
                value.IsObsolete,
                Timestamp.Empty,
                value.Width,
                value.Length,
                value.Thickness,
                value.MassPerArea,
                value.Grade,
                (LormeNix.MaterialManagement.BusinessInterfaces.SheetProductTypeEnum)value.ProductType
                );

            RealizeMaterial(entity);
            return entity;
        }

        /// <summary>
        /// Maps width, thickness, mass per length and grade for a user-defined strip, then realizes
        /// property values.
        /// </summary>
        public static UserDefinedStrip CreateUDMStripBracingHandle(UDMStripBracingHandle value)
        {
            var entity = new UserDefinedStrip(
                value.Id,
                value.OriginalName,
                value.Description,
                null,
                null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.MaterialCategoryID,
                value.IsObsolete,
                Timestamp.Empty,
                value.Width,
                value.Thickness,
                value.MassPerLength,
                value.Grade
                );

            RealizeMaterial(entity);
            return entity;
        }

        /// <summary>
        /// Completes a user-defined material from the shared caches in three steps. First, property
        /// values already on the material that lack a MaterialProperty get it from
        /// MaterialPropertyCache by PropertyId. Next, every value DataModel holds for this material
        /// id is added through AddPropertyValue. Last, composites get their members' formulas and
        /// their configurations. It returns false only for a null material, so a failure inside
        /// RealizeUserDefinedComposite still gives true.
        /// </summary>
        public static bool RealizeMaterial(UserDefinedMaterial material)
        {
            if (material == null) return false;

            // this is because the serializer cannot serialize 'read-only' types
            foreach (var mpv in material.MaterialPropertyValues.OfType<MaterialPropertyValue>().Where(mpv => mpv.MaterialProperty == null))
            {
                // Only property values whose MaterialProperty is null are filled. Values that
                // already have one are left as they are.
                mpv.MaterialProperty = DataModel.Instance.MaterialPropertyCache[mpv.PropertyId].Entity;
            }

            // Values are fetched by the material's own Id, so DataModel must hold them before the
            // factory runs.
            var mpvs = DataModel.Instance.GetMaterialPropertyValues(material.Id);
            foreach (var mpv in mpvs)
            {
                material.AddPropertyValue(mpv);
            }

            if (material is UserDefinedComposite userDefinedComposite)
                RealizeUserDefinedComposite(userDefinedComposite);

            return true;
        }

        /// <summary>
        /// Resolves every member's formulas through Realize and stops with false at the first
        /// failure, in which case no configurations are attached. Otherwise it appends every
        /// configuration that CompositeConfigurationCache lists under this composite's id.
        /// </summary>
        public static bool RealizeUserDefinedComposite(UserDefinedComposite userDefinedComposite)
        {
            if (userDefinedComposite == null) return false;

            foreach (var item in userDefinedComposite.GetCompositeMembers())
            {
                if (!Realize(item)) return false;
            }

            // The query is lazy, but AddRange on the next line enumerates it at once and takes
            // each cache entry's Entity.
            IEnumerable<CompositeConfiguration> configurations = DataModel.Instance.CompositeConfigurationCache
                .GetByParent(userDefinedComposite.Id)
                .Select(m => m.Entity);
            userDefinedComposite.GetCompositeConfigurations().AddRange(configurations);

            return true;
        }

        /// <summary>
        /// Performs the same lookup as RealizeFormula: the quantity formula first, then the length
        /// formula, returning false at the first id that does not resolve and true when all are
        /// found or none are set.
        /// </summary>
        private static bool Realize(CompositeMemberItem entity)
        {
            if (entity == null) return false;

            var formulaManager = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>();

            // quantity formula
            if (entity.QuantityFormulaId.HasValue)
            {
                var formula = formulaManager.Get(entity.QuantityFormulaId.Value);
                if (formula == null) return false;
                entity.QuantityFormula = formula;
            }

            // length formula
            if (entity.LengthFormulaId.HasValue)
            {
                var formula = formulaManager.Get(entity.LengthFormulaId.Value);
                if (formula == null) return false;
                entity.LengthFormula = formula;
            }

            return true;
        }

        /// <summary>
        /// StrapShape is cast by number to StrapShapes. Width, thickness, length and gauge come
        /// before the manufacturer and mass per length.
        /// </summary>
        public static WallBracing CreateWallBracing(WallBracingHandle value)
        {
            return new WallBracing(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                           // many-to-many relationship - truss/base assignment attach this material as needed
                value.Width,
                value.Thickness,
                value.Length,
                value.Gauge,
                (LormeNix.MaterialManagement.BusinessInterfaces.StrapShapes)value.StrapShape,
                value.ManufacturerId,
                value.MassPerLength,
                value.Series,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// Builds the fixing list first because the constructor takes it. It then constructs the
        /// assembly around the first composite member id, resolves that member's wall bracing from
        /// the cache, copies its manufacturer, and finally adds the bracing and each fixing's
        /// fastener as composite members, merging repeats.
        /// </summary>
        public static WallBracingAssembly CreateWallBracingAssembly(AssemblyWallStripBracingHandle value)
        {
            var fixings = new List<IFixingInfo>();
            foreach (var cfi in value.Fixings)
            {
                // Each fixing keeps the handle's ConnectorPiecesId as its parent id. Its timestamp
                // argument is null, not Timestamp.Empty.
                var fi = new ConnectionFixingInfo(cfi.Id, cfi.ConnectorPiecesId, cfi.ConnectionPartsId, cfi.PositionOrder, cfi.FastenerId, (LormeNix.MaterialManagement.BusinessInterfaces.SideEnum)cfi.Side, cfi.PositionX, cfi.PositionY, cfi.IsRemovable, cfi.Count, null);
                var fastenerModel = new MaterialKey(MaterialCategoryKey.FastenerTypeId, cfi.FastenerId);
                // If the cached fastener is not an IFastener, Fastener stays null. The fixing is
                // still kept but adds no composite member.
                fi.Fastener = DataModel.Instance.MaterialCache[fastenerModel].Entity as IFastener;
                fixings.Add(fi);
            }

            // Only the first of CompositeMemberIDs becomes MemberWallBracingsID, and further ids
            // are not used. An empty list gives the default id.
            var entity = new WallBracingAssembly(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                               // many-to-many relationship - wall bracing configuration attach this material as needed
                value.CompositeMemberIDs.FirstOrDefault(),
                fixings,
                0,
                value.IsObsolete,
                Timestamp.Empty);
            // The member bracing is looked up by the id stored on the entity. A cached entity that
            // is not an IWallBracing leaves MemberWallBracing null.
            entity.MemberWallBracing = DataModel.Instance.MaterialCache[entity.MemberWallBracingsID].Entity as IWallBracing;

            var wallBracing = entity.MemberWallBracing as WallBracing;          // due to IsDeleted flag removal, may be null
            if (wallBracing != null)
            {
                entity.Manufacturer = wallBracing.Manufacturer;
            }

            // Each add here uses the default quantity of 1, whereas connectors multiply fixings by
            // Count. Two fixings that use the same fastener produce one member, and the second add
            // raises its quantity rather than adding another member.
            AddCompositeMember(entity, entity.MemberWallBracing as Material, true);
            foreach (var fi in entity.Fixings)
            {
                AddCompositeMember(entity, fi.Fastener as Material, true);
            }
            return entity;
        }

        /// <summary>
        /// Unlike CreateWallBracing, ManufacturerId and MassPerLength come before Length and Gauge.
        /// StrapShape is cast by number to StrapShapes.
        /// </summary>
        public static RolledStripBracing CreateRolledStripBracing(RolledStripBracingHandle value)
        {
            return new RolledStripBracing(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - subfloor truss configuration attach this material as needed
                value.Width,
                value.Thickness,
                value.ManufacturerId,
                value.MassPerLength,
                value.Length,
                value.Gauge,
                (LormeNix.MaterialManagement.BusinessInterfaces.StrapShapes)value.StrapShape,
                value.Series,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// ManufacturerId is the third argument. IsObsolete and the timestamp come before Weight,
        /// Series and the GeneralHardwareType cast.
        /// </summary>
        public static GeneralHardware CreateGeneralHardware(GeneralHardwareHandle value)
        {
            return new GeneralHardware(
                value.Id,
                value.MaterialCategoryID,
                value.ManufacturerId,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - truss/base assignment attach this material as needed
                value.IsObsolete,
                Timestamp.Empty,
                value.Weight,
                value.Series,
                (LormeNix.MaterialManagement.BusinessInterfaces.GeneralHardwareTypeEnum)value.GeneralHardwareType);
        }

        /// <summary>
        /// Copies the column type, the factored resistance and the assembly height range, followed
        /// by the shape, height, colour and dimension fields of the tube, collar, shaft, base and
        /// top in that order. The order must match the CapAndPost constructor exactly.
        /// </summary>
        public static CapAndPost CreateCapAndPost(CapAndPostHandle value)
        {
            return new CapAndPost(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                       // many-to-many relationship - jobsite beam column configuration attach this material as needed
                value.ManufacturerId,
                value.IsObsolete,
                value.Weight,
                value.Series,
                value.ColumnType,
                value.LSDColumnFactoredResistance,
                value.AssemblyMinHeight,
                value.AssemblyMaxHeight,
                value.TubeShape,
                value.TubeHeight,
                value.TubeColor,
                value.TubeDim1,
                value.TubeDim2,
                value.TubeDim3,
                value.CollarShape,
                value.CollarHeight,
                value.CollarColor,
                value.CollarDim1,
                value.ShaftDim1,
                value.ShaftShape,
                value.ShaftColor,
                value.BaseShape,
                value.BaseHeight,
                value.BaseColor,
                value.BaseDim1,
                value.BaseDim2,
                value.TopShape,
                value.TopHeight,
                value.TopColor,
                value.TopDim1,
                value.TopDim2,
                value.TopDim3,
                Timestamp.Empty);
        }

        /// <summary>
        /// ManufacturerId is the third argument. ProductType is cast by number to
        /// RollProductTypeEnum.
        /// </summary>
        public static Roll CreateRoll(RollHandle value)
        {
            return new Roll(
                value.Id,
                value.MaterialCategoryID,
                value.ManufacturerId,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                           // many-to-many relationship - anchor configuration attach this material as needed
                (LormeNix.MaterialManagement.BusinessInterfaces.RollProductTypeEnum)value.ProductType,
                value.Length,
                value.Width,
                value.Thickness,
                value.Weight,
                value.IsObsolete,
                Timestamp.Empty);
        }

        public static ThreadedRod CreateThreadedRod(ThreadedRodHandle value)
        {
            // Id and category come from value.Key (EntityID and MaterialCategoryKey), not from Id
            // and MaterialCategoryID. The rod coupler, cinch nut, bearing plate washer and moment
            // frame factories below do the same.
            return new ThreadedRod(
                value.Key.EntityID,
                value.Key.MaterialCategoryKey,
                value.ManufacturerId,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                           // many-to-many relationship - anchor configuration attach this material as needed
                value.ThreadedRodType,
                value.Length,
                value.Diameter,
                value.Grade,
                value.UltimateStress,
                value.EffectiveArea,
                value.UnthreadedArea,
                value.Series,
                value.Weight,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// Carries the two diameters, grade, series and weight. Id and category come from the
        /// handle's Key.
        /// </summary>
        public static RodCoupler CreateRodCoupler(RodCouplerHandle value)
        {
            return new RodCoupler(
                value.Key.EntityID,
                value.Key.MaterialCategoryKey,
                value.ManufacturerId,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                           // many-to-many relationship - anchor configuration attach this material as needed
                value.Diameter1,
                value.Diameter2,
                value.Grade,
                value.Series,
                value.Weight,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// Carries the outside and inside diameters, capacity, deflection and travel distance. Id
        /// and category come from the handle's Key.
        /// </summary>
        public static CinchNut CreateCinchNut(CinchNutHandle value)
        {
            return new CinchNut(
                value.Key.EntityID,
                value.Key.MaterialCategoryKey,
                value.ManufacturerId,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                           // many-to-many relationship - anchor configuration attach this material as needed
                value.OutsideDiameter,
                value.InsideDiameter,
                value.Capacity,
                value.Deflection,
                value.TravelDistance,
                value.Series,
                value.Weight,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// Carries the hole diameter, plate dimensions, colour and capacity. Id and category come
        /// from the handle's Key.
        /// </summary>
        public static BearingPlateWasher CreateBearingPlateWasher(BearingPlateWasherHandle value)
        {
            return new BearingPlateWasher(
                value.Key.EntityID,
                value.Key.MaterialCategoryKey,
                value.ManufacturerId,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                           // many-to-many relationship - anchor configuration attach this material as needed
                value.HoleDiameter,
                value.Length,
                value.Width,
                value.Thickness,
                value.Color,
                value.Capacity,
                value.Series,
                value.Weight,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// Carries the nominal span and height, column width, beam depth, frame type and holdown
        /// distance. Id and category come from the handle's Key.
        /// </summary>
        public static MomentFrame CreateMomentFrame(MomentFrameHandle value)
        {
            return new MomentFrame(
                value.Key.EntityID,
                value.Key.MaterialCategoryKey,
                value.ManufacturerId,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                           // many-to-many relationship - jobsite beam column configuration attach this material as needed
                value.NominalFrameSpan,
                value.NominalFrameHeight,
                value.ColumnWidth,
                value.BeamDepth,
                value.MomentFrameType,
                value.Series,
                value.HoldownDistance,
                value.Weight,
                value.IsObsolete,
                Timestamp.Empty);
        }

        /// <summary>
        /// Goes back to value.Id and MaterialCategoryID. ManufacturerId and IsObsolete come before
        /// grade, size, series and the dimensions.
        /// </summary>
        public static SteelHeader CreateSteelHeader(SteelHeaderHandle value)
        {
            return new SteelHeader(
                value.Id,
                value.MaterialCategoryID,
                value.OriginalName,
                value.Description,
                value.Alias,
                null,
                null,                           // many-to-many relationship - jobsite beam column configuration attach this material as needed
                value.ManufacturerId,
                value.IsObsolete,
                value.Grade,
                value.Size,
                value.Series,
                value.Width,
                value.Depth,
                value.Length,
                value.Weight,
                Timestamp.Empty);
        }
    }
}
