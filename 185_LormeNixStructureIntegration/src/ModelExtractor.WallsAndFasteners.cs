/*
 * Converts wall entities into framing-model wall objects. Solid walls get common properties, a
 * height, an elevation polygon, a sill plate flag and user dimensions. Wood walls also get stud,
 * sheathing, weight, obstruction, connection, fastener, annotation, tie plate and quantity data.
 * Fasteners are grouped into sets keyed by material and spacing detail, nailing lines are attached
 * to the matching set, and each set is then added either as a loose attachable or as a sub-item
 * recorded in exportedEntities. Any exception during a wall conversion becomes a broken rule on
 * the creation info, and the method returns null instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Engineering.Common;
using LormeNix.Geometry;
using LormeNix.Integration.FramingModel;
using LormeNix.Settings;
using LormeNix.Structure.Integration.MemberPieces;
using LormeNix.Structure.Integration.TrussBaseExtensions;
using LormeNix.TrussBase;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Entity.MemberProblemResolve;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.Stacking;
using Daldaren.Geometry;
using Daldaren.HelpersAndExtensions;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.PropertiesCommonWall;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.ContentManagement.ProjectDefaults;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.Units;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;
using MaterialApplicationCategory = Daldaren.Materials.MaterialApplicationCategory;
using Point3D = LormeNix.Geometry.Point3D;
using NailingLine = LormeNix.Integration.FramingModel.NailingLine;
using IObstruction = LormeNix.Integration.FramingModel.IObstruction;

namespace LormeNix.Structure.Integration
{
    // Inside the namespace, so that it comes before the namespace LormeNix.Configuration (part 303).
    using Configuration = LormeNix.Settings.Configuration;
    public partial class ModelExtractor : IModelManager
    {
        #region Conversion Methods

        /// <summary>
        /// Common properties are populated first and the solid-wall fields after them. Any failure
        /// in these steps, including the common-property step, is caught, so callers receive null
        /// and must skip the wall.
        /// </summary>
        private LormeNix.Integration.FramingModel.IWall CreateSolidWall(Daldaren.Entity.IWall baseWall, FramingModelCreationInfo createInfo)
        {
            try
            {
                LormeNix.Integration.FramingModel.SolidWall data = new LormeNix.Integration.FramingModel.SolidWall();
                PopulateCommonWallProperties(data, baseWall, createInfo);

                // Height is the span between top and bottom, so a wall with top 10 and bottom 2
                // gets 8 internal units, converted to suite units.
                data.Height = UnitsFactory.DefaultInstance.DistanceToSuite(baseWall.TopHeight - baseWall.BottomHeight);

                PolygonN elevation = baseWall.GetWallElevPolygon();
                // The polygon is sized to the source point count, so each index in the loop below
                // maps one-to-one onto a source point.
                data.WallElevationPolygon = new Polygon2D(elevation.NumPoints);

                for (int i = 0; i < elevation.NumPoints; i++)
                {
                    data.WallElevationPolygon[i] = UnitConverter.ConvertPoint(elevation[i]);
                }

                data.HasSillPlate = baseWall.HasSillPlate;

                AddUserDimensions(data, baseWall);

                return data;
            }
            catch (Exception er)
            {
                // Only the exception message is kept as the rule detail, and the wall's EntityName
                // identifies which wall failed.
                createInfo.BrokenRules.Add(new Foundation.Validation.BrokenRule("Failed to create Solid Wall: " + baseWall.EntityName, new[] { er.Message }));
            }


            return null;
        }

        private LormeNix.Integration.FramingModel.IWall CreateWoodWall(Daldaren.Entity.IWoodWall woodWall, FramingModelCreationInfo createInfo)
        {
            try
            {
                LormeNix.Integration.FramingModel.WoodWall data = new LormeNix.Integration.FramingModel.WoodWall();

                // Elevation view identifiers are regenerated only for the Territories
                // configuration or a production run. This happens before the common properties and
                // everything else are copied from the wall.
                if (ApplicationConfiguration.IsCurrentConfiguration(Configuration.TerritoriesConfiguration)
                    || createInfo.IsProduction)
                {
                    woodWall.GenerateElevationViewIdentifiers(false);
                }

                PopulateCommonWallProperties(data, woodWall, createInfo);

                // Unlike solid walls, height comes from the input wall height rather than from top
                // minus bottom.
                data.Height = UnitsFactory.DefaultInstance.DistanceToSuite(woodWall.Properties.InputWallHeight);
                // The cast throws if the wall does not expose a member problem, and the catch
                // below turns that into a broken rule.
                data.Plies = ((IExposesMemberProblem)woodWall).Ply;
                data.WallTypeName = woodWall.Properties.Name;

                data.IsPanelized = FabricationType.Panelized == woodWall.WallFabricationType;
                data.ProductionNotes = woodWall.Properties.ProductionNotes;

                // Shipping weight is first expressed as a mass in pounds, and that number is then
                // read as pound-force for the internal force value. A 120 lb mass becomes 120 lbf
                // before ConvertWeight.
                var mass = UnitsFactory.DefaultInstance.InternalToMass(woodWall.TotalShippingWeight(),MassUnits.lb);
                data.Weight = (UnitConverter.ConvertWeight(UnitsFactory.DefaultInstance.ForceToInternal(mass, ForceUnits.lb)));

                data.ContainsStaggeredStuds = woodWall.Properties.CommonStudProps.IsStaggered;

                data.DefaultStudSpacing = UnitsFactory.DefaultInstance.DistanceToSuite(woodWall.Properties.CommonStudProps.StudSpacing);
                data.DefaultStudMaterial = Daldaren.SuiteHelpers.Materials.GetMaterial(woodWall.Properties.MaterialProperties.StudMaterialPicker.SelectedInventoryMaterial);

                // The true argument is passed both to this Contains check and to the Filter used
                // for obstructions below.
                data.IsSheathed = woodWall.Entities.Contains(typeof(ISheetMember), true);
                data.FirstStudLocation = UnitsFactory.DefaultInstance.DistanceToSuite(woodWall.CommonStudsComponent.FirstStudLocation);

                data.Obstructions = CreateObstructionDetails(woodWall.Entities.Filter(true, typeof(IPanelObstruction)).OfType<IPanelObstruction>(), woodWall);

                data.PanelInStackingBundle = woodWall.GetStackedPanelData();

                // This flag selects the coordinate convention used when support endpoints are
                // converted to elevation-view local coordinates.
                bool isTerritories = ApplicationConfiguration.IsCurrentConfiguration(Configuration.TerritoriesConfiguration);

                List<ConnectionDetails> conDetails = new List<ConnectionDetails>();

                // Only supports that connect to a truss, a wood wall or a room polygon are
                // exported, and any other connecting type is skipped.
                foreach (IMemberConnectionBase connection in woodWall.MemberProblem.GetSupports())
                {
                    if (connection.ConnectingEntityType == MemberProblemType.TRUSS || connection.ConnectingEntityType == MemberProblemType.WoodWall ||
                        connection.ConnectingEntityType == MemberProblemType.RoomPolygon)
                    {
                        FPoint begPoint = connection.GetBegPoint();
                        FPoint endPoint = connection.GetEndPoint();                        

                        begPoint = woodWall.ConvertPointToElevationViewLocalCoordinates(begPoint, isTerritories);
                        endPoint = woodWall.ConvertPointToElevationViewLocalCoordinates(endPoint, isTerritories);

                        conDetails.Add(CreateConnectionDetails(connection, begPoint, endPoint));
                    }
                }

                // ConnectingTrusses receives connections of all three accepted types, not only
                // trusses.
                data.ConnectingTrusses = conDetails;

                // Each set goes into FastenerList and is also attached to the wall data as either
                // an attachable or a sub-item. An exception from IsLooseSet fails the whole wall
                // through the catch below.
                foreach (FastenerSet fasteners in CreateFastenerSets(woodWall))
                {
                    data.FastenerList.Add(fasteners);
                    AddFastenerSetsToWoodWallData(woodWall, data, fasteners, createInfo);
                }

                AddAnnotations(data, woodWall);

                AddUserDimensions(data, woodWall);

                AddJunctionLabels(data, woodWall, createInfo);

                AddAttachableAssociatedTiePlates(data, woodWall, createInfo);

                // Quantities are calculated last, after all sub-items, attachables and annotations
                // have been added.
                CalculateWoodWallMemberTypeQuantities(data, woodWall);

                return data;
            }
            catch (Exception er)
            {
                createInfo.BrokenRules.Add(new Foundation.Validation.BrokenRule("Failed to create Wood Wall: " + woodWall.EntityName, new[] { er.Message }));
            }

            return null;
        }

        /// <summary>
        /// Runs only for production. Each associated tie plate whose material data is single-member
        /// becomes an attachable holding one member piece labelled "Ti". Plates with no material
        /// data or other kinds of material data are skipped.
        /// </summary>
        private void AddAttachableAssociatedTiePlates(LormeNix.Integration.FramingModel.WoodWall woodWallData, Daldaren.Entity.IWoodWall woodWall, FramingModelCreationInfo createInfo)
        {
            if (!createInfo.IsProduction)
                return;

            var tiePlates = woodWall.AssociatedTiePlates(true);

            foreach (Daldaren.Entity.TiePlates tp in tiePlates)
            {
                var memberMaterialData = ((IMaterialEntity)tp).GetMaterialData(woodWall.ContainingJob);
                if (memberMaterialData != null)
                {
                    // The piece is created with the Undefined category, while the attachable's
                    // category is mapped from the material data below.
                    var appCat = MaterialApplicationCategory.Undefined;
                    if (memberMaterialData is SingleMemberMaterialData singleData)
                    {
                        var pieceData = CreateSingleMaterialItemPiece(singleData.materialSelection, tp.ID, "Ti", singleData.length, EntityTypes.EntityTypeMember.TiePlates, appCat);

                        // The larger cross-section dimension is used as the thickness, so depth
                        // 1.5 with width 3.5 gives 3.5.
                        var thickness = Math.Max(singleData.actualDepth,singleData.actualWidth);

                        AddTiePlatePieceInformation(woodWall, tp, pieceData, thickness);

                        var piece = (pieceData as LormeNix.Integration.FramingModel.MemberPiece);
                        var attachObj = new LormeNix.Integration.FramingModel.Implementation.Attachable();
                        attachObj.Name = "TiePlates";
                        attachObj.ApplicationCategoryId = MatCatMapper.MapApplicationCategory(memberMaterialData.ApplicationCategory, memberMaterialData.memberType);

                        // Panelized and member-of-panels prefabricated materials map to Component,
                        // and every other fabrication type maps to Stick.
                        attachObj.FabricatedType = MapFabricatedType(memberMaterialData.fabricationType == FabricationType.MemberOfPanelsPrefabricated || memberMaterialData.fabricationType == FabricationType.Panelized ? FabricatedType.Component : FabricatedType.Stick);
                        attachObj.ID = tp.ID;
                        attachObj.AttachedParentId = woodWallData.ID;
                        attachObj.IsFactoryFitted = true;
                        // This later assignment, from the wall entity ID, is the value the
                        // attachable keeps.
                        attachObj.AttachedParentId = woodWall.ID;
                        attachObj.IsNailed = false;
                        attachObj.MemberPieceList.Add(piece);
                        
                        woodWallData.AttachedObjects.Add(attachObj);
                    }
                }
            }
        }
        #region Fastener Sets

        /// <summary>
        /// A loose set becomes an attachable with a fresh ID and one nail piece per unit of
        /// quantity, so Quanitity 3 makes three AddMemberPieces calls. Otherwise, if the material
        /// is set, a model entity item is built with that quantity of nail pieces.
        /// </summary>
        private void AddFastenerSetsToWoodWallData(Daldaren.Entity.IWoodWall woodWall, LormeNix.Integration.FramingModel.WoodWall woodWallData, FastenerSet fasteners, FramingModelCreationInfo createInfo)
        {
            if(IsLooseSet(fasteners))
            {
                LormeNix.Integration.FramingModel.Implementation.Attachable attachable = new LormeNix.Integration.FramingModel.Implementation.Attachable();
                attachable.ApplicationCategoryId = MatCatMapper.MapApplicationCategory(MaterialApplicationCategory.Fasteners);
                attachable.ID = Guid.NewGuid();
                attachable.Name = fasteners.Material.Name;
                attachable.AttachedParentId = woodWallData.ID;

                for (int i = 0; i < fasteners.Quanitity; i++)
                {
                    AddMemberPieces(attachable, fasteners.Material, EntityTypes.EntityTypeMember.NAIL, fasteners.Material.Name);
                }

                woodWallData.AttachedObjects.Add(attachable);
            }
            else
            {
                if (fasteners.Material != null)
                {
                    var self = CreateModelEntityItem(fasteners.Material, MaterialApplicationCategory.Fasteners, fasteners.Quanitity);
                    woodWallData.SubitemList.Add(self as ModelEntityItem);

                    // The item is also registered in exportedEntities under its newly generated
                    // ID, so it never replaces an existing entry.
                    exportedEntities[self.ID] = self as ModelEntityItem;
                }
            }
        }

        /// <summary>
        /// Builds an item with a fresh ID and mapped category. For the Fasteners category it adds
        /// fastenerQty separate nail pieces, each with its own ID, so a quantity of 2 gives two
        /// pieces and 0 gives none. Every other category gets exactly one piece with no member type
        /// set.
        /// </summary>
        private IModelEntityItem CreateModelEntityItem(LormeNix.MaterialManagement.BusinessInterfaces.IMaterial material, MaterialApplicationCategory appCat, int fastenerQty = 1)
        {
            ModelEntityItem item = new ModelEntityItem();
            item.ApplicationCategoryId = MatCatMapper.MapApplicationCategory(appCat);
            item.ID = Guid.NewGuid();
            item.Name = material.Name;

            LormeNix.Integration.FramingModel.MemberPiece piece = new LormeNix.Integration.FramingModel.MemberPiece();
            piece.ID = Guid.NewGuid();
            piece.Label = material.Name;
            piece.Material = material;
            // Categories are compared by their mapped IDs, not by the enum value passed in.
            if (item.ApplicationCategoryId == MatCatMapper.MapApplicationCategory(MaterialApplicationCategory.Fasteners))
            {
                for (int i = 0; i < fastenerQty; i++)
                {         
                    piece.EntityMemberType = EntityTypes.EntityTypeMember.NAIL;
                    item.MemberPieceList.Add(piece);
                    // A new piece is created after each add, so no piece object is shared between
                    // two list entries.
                    piece = new LormeNix.Integration.FramingModel.MemberPiece();
                    piece.ID = Guid.NewGuid();
                    piece.Label = material.Name;
                    piece.Material = material;
                }
            }
            else
            {
                item.MemberPieceList.Add(piece);
            }
            
            return item;
        }

        /// <summary>
        /// Collects the primary and secondary, internal and perimeter nailing lines, and treats the
        /// first line's LooseFasteners value as the answer for the whole set. A set with no lines
        /// counts as not loose.
        /// </summary>
        private bool IsLooseSet(FastenerSet fastenerSet)
        {
            bool isLooseSet = false;
            List<INailingLine> lines = new List<INailingLine>();

            lines.AddRange(fastenerSet.PrimaryInternalNailingLines);
            lines.AddRange(fastenerSet.PrimaryPerimeterNailingLines);
            lines.AddRange(fastenerSet.SecondaryInternalNailingLines);
            lines.AddRange(fastenerSet.SecondaryPerimeterNailingLines);

            INailingLine firstLine = lines.FirstOrDefault();

            if (firstLine != null)
            {
                if(firstLine.LooseFasteners == false)
                {
                    // A mixed set throws. For example, if the first line is attached and any later
                    // line is loose, the set is rejected instead of being split.
                    if (lines.Any(x=> x.LooseFasteners))
                    {
                        throw new Exception("Not all nailing lines in Fastener Set were Attached");
                    }
                }
                else if(lines.First().LooseFasteners)
                {
                    isLooseSet = true;

                    // This is the mirror check: when the first line is loose, any attached line
                    // throws.
                    if (lines.Any(x => x.LooseFasteners == false))
                    {
                        throw new Exception("Not all nailing lines in Fastener Set were Loose");
                    }
                }          
            }

            return isLooseSet;
        }

        #endregion

        /// <summary>
        /// Polygon cross-sections keep both width and depth. Circles and any unlisted shape are
        /// built from depth alone.
        /// </summary>
        private List<IObstruction> CreateObstructionDetails(IEnumerable<IPanelObstruction> entities, Daldaren.Entity.IWall wall)
        {
            List<IObstruction> details = new List<IObstruction>();

            foreach (IPanelObstruction entity in entities)
            {
                Obstruction obstruction;
                ExtractObstructionPoints(entity, wall, out var startPoint, out var endPoint);

                switch (entity.PanelObstructionShape)
                {
                    case PanelObstructionCrossSection.Polygon:
                        {
                            obstruction = new Obstruction(startPoint, endPoint, entity.Width, entity.Depth);
                            break;
                        }
                    case PanelObstructionCrossSection.Circle:
                    default:
                        {
                            obstruction = new Obstruction(startPoint, endPoint, entity.Depth);
                            break;
                        }
                }

                details.Add(obstruction);
            }

            return details;
        }

        /// <summary>
        /// Moves the obstruction's centerline segment off the wall face by the profile center. The
        /// center's Y shifts the segment in plan, and the center's X shifts it across the wall
        /// thickness measured from mid-thickness. Both endpoints receive the same offsets.
        /// </summary>
        private void ExtractObstructionPoints(IPanelObstruction obstEntity, Daldaren.Entity.IWall wall, out Point3D startPoint, out Point3D endPoint)
        {
            var center = obstEntity.ProfileCenter;

            var seg = obstEntity.ObstructionCenterSeg;

            var angle = seg.FindAngleToHorizontal();

            const float halfPi = (float)(Math.PI / 2);

            // The sign flips for segments pointing leftward, outside -π/2 to π/2 inclusive. With
            // center Y = 2, a segment at angle 0 gives sgn 1, offsetY 0 and offsetX 2, so both
            // points move 2 down in Y. At angle π, sgn is -1 and cos is -1, so offsetX is still 2
            // and the shift keeps the same side.
            int sgn = angle.IsBetweenOrEqual(-halfPi, halfPi) ? 1 : -1;

            var offsetY = sgn * (float)Math.Sin(angle) * center.Y;
            var offsetX = sgn * (float)Math.Cos(angle) * center.Y;

            // With thickness t and center X = 0.5, Z is t/2 - 0.5 for a rightward segment and t/2
            // + 0.5 for a leftward one.
            var offsetZ = (wall.Thickness / 2) + (-sgn * center.X);
            startPoint = new Point3D(UnitsFactory.DefaultInstance.DistanceToSuite(seg[0].X + offsetY), UnitsFactory.DefaultInstance.DistanceToSuite(seg[0].Y - offsetX), UnitsFactory.DefaultInstance.DistanceToSuite(offsetZ));
            endPoint = new Point3D(UnitsFactory.DefaultInstance.DistanceToSuite(seg[1].X + offsetY), UnitsFactory.DefaultInstance.DistanceToSuite(seg[1].Y - offsetX), UnitsFactory.DefaultInstance.DistanceToSuite(offsetZ));

            return;
        }

        /// <summary>
        /// Sums primary fastener counts from sheathing zones into sets keyed by detail. It then
        /// attaches the wall's nailing lines to the set with the same material. If no zone has a
        /// positive primary quantity, the result is empty and nailing lines are not read.
        /// </summary>
        private IEnumerable<FastenerSet> CreateFastenerSets(Daldaren.Entity.IWoodWall woodWall)
        {
            PolygonN polygon = woodWall.GetWallElevPolygon();
            // Min and Max throw on a polygon with no points, which fails the wall in the caller's
            // catch.
            var minX = polygon.Points.Min(p => p.X);
            var maxX = polygon.Points.Max(p => p.X);

            Dictionary<FastenerSetDetail, FastenerSet> fasteners = new Dictionary<FastenerSetDetail, FastenerSet>();

            SheetZoneProperties props = null;

            List<SheathingFastenerInfo> sheathFastInfo = woodWall.GetSheathingFastenerInfo().Where(i => i.QuantityOfPrimaryFasteners > 0).ToList();

            if (sheathFastInfo.Any())
            {
                foreach (SheathingFastenerInfo fastInfo in sheathFastInfo)
                {
                    // props is overwritten on each pass, so materials found only on nailing lines
                    // get the spacings of the last zone listed.
                    props = fastInfo.Zone.Properties;
                    FastenerSetDetail detail = GetFastenerSetDetail(props.FastenerPrimary.SelectedInventoryMaterial.ID, props);
                    // Zones that share a detail add into the same set, so two zones with 40 and 25
                    // fasteners of the same detail give one set of 65.
                    GetFastenerSet(detail, fasteners).Quanitity += fastInfo.QuantityOfPrimaryFasteners;
                }

                if (woodWall is IProvideNailingRegionComponents provider)
                {
                    if (NailingLineDataExportUtility.TryGetWallNailingLineExportData(provider, out IEnumerable<NailingLineExportData> exportData))
                    {
                        foreach (NailingLineExportData nailData in exportData)
                        {
                            var start = nailData.LineStart;
                            var end = nailData.LineEnd;

                            // For walls whose left end is on the right, X is mirrored across the
                            // elevation extents: with minX 0 and maxX 10, an X of 3 becomes 7.
                            if (woodWall.LeftEnd == WallInputEnd.Right)
                            {
                                start = new FPoint(maxX - (start.X - minX), start.Y);
                                end = new FPoint(maxX - (end.X - minX), end.Y);
                            }

                            var startPX = UnitsFactory.DefaultInstance.DistanceToSuite(start.X);
                            var endPX = UnitsFactory.DefaultInstance.DistanceToSuite(end.X);
                            var startPY = UnitsFactory.DefaultInstance.DistanceToSuite(start.Y);
                            var endPY = UnitsFactory.DefaultInstance.DistanceToSuite(end.Y);
                            var thickness = UnitsFactory.DefaultInstance.DistanceToSuite(nailData.TotalPanelThickness);
                            var spacing = UnitsFactory.DefaultInstance.DistanceToSuite(nailData.Spacing);
                            Point2D startPoint = new Point2D(startPX, startPY);
                            Point2D endPoint = new Point2D(endPX, endPY);
                            var fastenerType = FastenerType.Unknown;
                            var fastenerLength = 0f;
                            var fastenerWidth = 0f;
                            var fastenerYield = string.Empty;
                            var fastenerUltimate = string.Empty;
                            Guid materialId = Guid.Empty;

                            var fastenerMaterial = nailData.FastenerType.SelectedInstanceMaterial;
                            if (fastenerMaterial != null)
                            {
                                materialId = fastenerMaterial.ID;
                            }

                            if (fastenerMaterial is IFastener optiFastener)
                            {
                                fastenerType = optiFastener.TypeFastener;
                                fastenerLength = UnitsFactory.DefaultInstance.DistanceToSuite(optiFastener.Length);
                                fastenerWidth = UnitsFactory.DefaultInstance.DistanceToSuite(optiFastener.ActualWidth);
                            }

                            // A material seen only on nailing lines gets a new set with zero
                            // quantity, built from the last zone's properties.
                            if (!fasteners.Any(e => e.Key.MaterialID == materialId) && materialId != Guid.Empty && props != null)
                            {
                                FastenerSetDetail detail = GetFastenerSetDetail(materialId, props);
                                GetFastenerSet(detail, fasteners);
                            }

                            // When the fastener material is null, materialId stays empty, no set
                            // is created for it, and First throws. That exception fails the wall
                            // in the caller.
                            FastenerSet fastener = fasteners.First(e => e.Key.MaterialID == materialId).Value;

                            // Yield and ultimate strings are left empty, and an unknown fastener
                            // type maps to Undefined.
                            NailingLine nail = new NailingLine(EnumNameMapper.Map(fastenerType, LormeNix.Materials.Common.FastenerType.Undefined), fastenerLength, fastenerWidth, startPoint, endPoint, spacing, thickness, fastenerYield, fastenerUltimate);

                            // Lines on a seam go into the perimeter list and all others into the
                            // internal list. Secondary lists are not filled here.
                            if (nailData.IsLineOnSeam)
                            {
                                fastener.PrimaryPerimeterNailingLines.Add(nail);
                            }
                            else
                            {
                                fastener.PrimaryInternalNailingLines.Add(nail);
                            }
                        }
                    }
                }
            }

            return fasteners.Values;
        }

        /// <summary>
        /// Get-or-create: a missing detail gets a new set stored under that detail and returned, so
        /// later lookups with an equal detail reuse it.
        /// </summary>
        private FastenerSet GetFastenerSet(FastenerSetDetail detail, Dictionary<FastenerSetDetail, FastenerSet> fastenerMap)
        {
            if (!fastenerMap.TryGetValue(detail, out var set))
            {
                set = new FastenerSet();
                set.Detail = detail;

                fastenerMap.Add(detail, set);
            }

            return set;
        }

        /// <summary>
        /// Both branches use the same primary interior spacing, perimeter spacing and end gap
        /// converted to suite units. They differ only in whether the looked-up material or just its
        /// ID is passed, which happens when the lookup returns null.
        /// </summary>
        private FastenerSetDetail GetFastenerSetDetail(Guid materialID, Daldaren.Shared.DisplayProperties.SheetZoneProperties props)
        {
            var material = Daldaren.SuiteHelpers.Materials.GetMaterialByID(materialID);

            if (material == null)
            {
                return new FastenerSetDetail(materialID, UnitsFactory.DefaultInstance.DistanceToSuite(props.InteriorSpacingPrimary), UnitsFactory.DefaultInstance.DistanceToSuite(props.PerimeterSpacingPrimary), 0, 0, UnitsFactory.DefaultInstance.DistanceToSuite(props.FastenerEndGapPrimary));
            }

            return new FastenerSetDetail(material, UnitsFactory.DefaultInstance.DistanceToSuite(props.InteriorSpacingPrimary), UnitsFactory.DefaultInstance.DistanceToSuite(props.PerimeterSpacingPrimary), 0, 0, UnitsFactory.DefaultInstance.DistanceToSuite(props.FastenerEndGapPrimary));
        }

        #endregion
    }
}
