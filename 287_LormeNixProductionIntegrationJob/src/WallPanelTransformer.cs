/*
 * Converts one management item into a WallPanelDTO by finding the matching wood wall in the model
 * and copying its properties, with lengths, volumes and weights converted through Helper. One
 * component DTO is built per wall part and one per distinct attached-object name. Members and
 * rough openings are filled through IComponentPopulator. Components left without members are
 * dropped, and each kept component's wood-member volume is added to the panel volume. Sheathing
 * fasteners are grouped by material ID, each group gathering nailing lines from four categories.
 * Connecting trusses become connection details, and bundle info is set only for walls in a
 * stacking bundle.
 */
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.FabricatedItems;
using LormeNix.Geometry.Objects;
using LormeNix.Integration.FramingModel;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ProductionShared.DataTransferObjects;
using LormeNix.TrussBase;
using LormeNix.TrussHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using NailingLine = LormeNix.ProductionShared.DataTransferObjects.NailingLine;

namespace LormeNix.ProductionIntegration.JobConversionAPI
{
    public class WallPanelTransformer : IWallPanelTransformer
    {
        /// <summary>
        /// Does the rough-opening and member population for every component; it is set once in a
        /// constructor and reused by every Transform call.
        /// </summary>
        private readonly IComponentPopulator _componentPopulator;
        /// <summary>
        /// Uses a ComponentPopulator built here; the other constructor accepts any
        /// IComponentPopulator instead.
        /// </summary>
        public WallPanelTransformer()
        {
            _componentPopulator = new ComponentPopulator();
        }

        public WallPanelTransformer(IComponentPopulator componentPopulator)
        {
            _componentPopulator = componentPopulator;
        }

        /// <summary>
        /// Returns null when no wall matches. A match needs both the name and the level to be equal
        /// ignoring case, and the first match wins. For example, an item named "w1" on "level 1"
        /// matches a wall "W1" on "Level 1".
        /// </summary>
        public WallPanelDTO Transform(ItemData itemData, IEnumerable<IModelEntityItem> allItems, SenderApplication senderApplication)
        {
            IWoodWall baseModelWall = allItems.OfType<IWoodWall>().FirstOrDefault(item => 
                item.Name.Equals(itemData.Name, StringComparison.InvariantCultureIgnoreCase) &&
                item.LevelName.Equals(itemData.FloorLevel, StringComparison.InvariantCultureIgnoreCase));
            if (baseModelWall is null)
            {
                return null;
            }

            Helper.DebugLog("==================\nWall:\t" + itemData.Name);

            // ProductionHeight uses the shipping height only when it exceeds the model height:
            // shipping 100 against height 96 gives the converted 100, otherwise the wall height is
            // used. HasOpenings is true if any part is an opening assembly. Volume starts at 0 and
            // is accumulated below and in PopulateWallPanelAttachables.
            var wallPanel = new WallPanelDTO
            {
                BundleInfo = GetBundleInfo(baseModelWall),
                ConnectionDetails = new List<ConnectionDetailsDTO>(),
                ContainsStaggeredStuds = baseModelWall.ContainsStaggeredStuds,
                EntityTypeId = baseModelWall.EntityTypeId,
                EntityTypeName = baseModelWall.WallTypeName,
                Fasteners = GetFasteners(baseModelWall.SheathingFasteners),
                FloorLevel = baseModelWall.LevelName,
                HasOpenings = baseModelWall.Parts.OfType<IWoodWallComponent>().Any(c => c.ComponentType == WoodWallComponentType.OpeningAssembly),
                Height = Helper.ConvertLength(baseModelWall.Height),
                IsInterior = baseModelWall.IsInterior,
                IsRaked = baseModelWall.IsRaked,
                IsSheathed = baseModelWall.IsSheathed,
                Label = itemData.Name,
                LeftJunctionLabel = baseModelWall.LeftJunctionLabel,
                Length = Helper.ConvertLength(baseModelWall.Length),
                ManagementItemId = itemData.Id,
                ModelItemId = baseModelWall.ID,
                NominalVolume = Helper.ConvertVolume((float)itemData.NominalVolume),
                ProductionHeight = itemData.ShippingHeight > baseModelWall.Height ? Helper.ConvertLength((float)itemData.ShippingHeight) : Helper.ConvertLength(baseModelWall.Height),
                RightJunctionLabel = baseModelWall.RightJunctionLabel,
                StudSpacing = Helper.ConvertLength(baseModelWall.DefaultStudSpacing),
                Thickness = Helper.ConvertLength(baseModelWall.Thickness),
                Volume = 0,
                FirstStudLocation  = Helper.ConvertLength(baseModelWall.FirstStudLocation),
                Weight = Helper.ConvertWeight(baseModelWall.Weight),
                ItemAnnotations = Helper.ConvertWallNotes(baseModelWall.ProductionNotes),
                WorkUnits = Helper.CreateItemWorkUnits(itemData.DetailedWorkUnits)
            };

            // Rough openings are filled before the member check, so a part that has openings but
            // no members is still left out of the panel.
            foreach (var component in baseModelWall.Parts.OfType<IWoodWallComponent>())
            {
                var subComponentDTO = GetWallComponent(component);
                
                _componentPopulator.PopulateRoughOpenings(component, subComponentDTO);

                var pieces = component.GetAllPieces();
                _componentPopulator.PopulateWallMembers(pieces, subComponentDTO.Members, itemData.Pieces, senderApplication);

                // Parts that produced no members are skipped entirely, so they add neither a
                // component nor volume.
                if(subComponentDTO.Members.Count <= 0) { continue; }
                wallPanel.WallComponents.Add(subComponentDTO);
                // Only WoodMemberDTO members count toward volume. Two wood members of 0.5 and 0.3
                // give 0.8, which is also added to the panel total. Setting the volume after Add
                // still reaches the stored component, because the list holds the same object.
                subComponentDTO.Volume = subComponentDTO.Members.Where(mbr => mbr is WoodMemberDTO).Sum(mbr => (mbr as WoodMemberDTO).Volume);
                wallPanel.Volume += subComponentDTO.Volume;
            }

            // Produces one detail per connecting truss, converting each end point's X and Y
            // separately into PointF values.
            wallPanel.ConnectionDetails.AddRange(baseModelWall.ConnectingTrusses.Select(detail => new ConnectionDetailsDTO
            {
                BeingSupported = detail.BeingSupported,
                ConnectedEntityName = detail.ConnectedEntityName,
                ConnectedToTopPlate = detail.ConnectedToTopPlate,
                ConnectedToWailingPlate = detail.ConnectedToWailingPlate,
                ConnectionEndPoint = new PointF(Helper.ConvertLength(detail.ConnectionEndPoint.X),
                    Helper.ConvertLength(detail.ConnectionEndPoint.Y)),
                ConnectionStartPoint = new PointF(Helper.ConvertLength(detail.ConnectionStartPoint.X),
                    Helper.ConvertLength(detail.ConnectionStartPoint.Y)),
                TrussMemberType = detail.TrussMemberType
            }).ToList());

            // Attachables are handled after the wall parts, so their components follow the parts
            // in WallComponents.
            PopulateWallPanelAttachables(wallPanel, baseModelWall, itemData, senderApplication);

            return wallPanel;
        }

        /// <summary>
        /// Sheathing becomes a WallSheetZoneDTO whose four edge hold-backs are converted and then
        /// passed to Helper.FormatNumber with 4. Every other type gets a plain WallComponentDTO.
        /// Both kinds start with an empty RoughOpeningHoles list, which is handed to
        /// PopulateRoughOpenings.
        /// </summary>
        private WallComponentDTO GetWallComponent(IWoodWallComponent wallComponent)
        {
            //Sheathing
            if (wallComponent.ComponentType == WoodWallComponentType.Sheathing)
            {
                return new WallSheetZoneDTO
                {
                    BotEdgeHoldBack = Helper.FormatNumber(Helper.ConvertLength(wallComponent.BottomEdgeHoldBack), 4),
                    ComponentType = wallComponent.ComponentType.ToString(),
                    Label = wallComponent.Name,
                    LeftEdgeHoldBack = Helper.FormatNumber(Helper.ConvertLength(wallComponent.LeftEdgeHoldBack), 4),
                    ModelItemId = wallComponent.ID,
                    RightEdgeHoldBack = Helper.FormatNumber(Helper.ConvertLength(wallComponent.RightEdgeHoldBack), 4),
                    RoughOpeningHoles = new List<RoughOpeningHoleDTO>(),
                    TopEdgeHoldBack = Helper.FormatNumber(Helper.ConvertLength(wallComponent.TopEdgeHoldBack), 4)
                };
            }
            //Other Wall Component
            return new WallComponentDTO
            {
                ComponentType = wallComponent.ComponentType.ToString(),
                Label = wallComponent.Name,
                ModelItemId = wallComponent.ID,
                RoughOpeningHoles = new List<RoughOpeningHoleDTO>()
            };
        }

        /// <summary>
        /// Builds one DTO per material ID. Only sets whose Detail is a FastenerSetDetail are used,
        /// and the others are skipped. For example, two sets with material A and one with material
        /// B give two DTOs, and A's DTO holds the nailing lines of both A sets.
        /// </summary>
        private List<FastenerSetDTO> GetFasteners(IEnumerable<IFastenerSet> sheathingFasteners)
        {
            var fastenerSetDTOs = new List<FastenerSetDTO>();

            foreach (var fasten in sheathingFasteners)
            {
                var fastenerset = (FastenerSet)fasten;

                switch (fastenerset.Detail)
                {
                    case FastenerSetDetail setDetail:
                    {
                        // The first set seen for a material creates the DTO, and later sets with
                        // the same ID only add nailing lines to it.
                        if(fastenerSetDTOs.All(fs => fs.MaterialId != setDetail.MaterialID))
                        {
                            fastenerSetDTOs.Add(CreateFastenerSetDTO(fastenerset, setDetail.MaterialID)); 
                        }
                        AddNailingDetailsToFastenerSet(fastenerSetDTOs, fastenerset, setDetail.MaterialID);
                        break;
                    }
                }
            }
            return fastenerSetDTOs;
        }

        /// <summary>
        /// Appends the lines of all four categories in a fixed order: primary internal, primary
        /// perimeter, secondary internal, secondary perimeter. Quantity is reset to the total line
        /// count after each set, so it covers every set merged so far. For example, 3 lines and
        /// then 2 lines give a Quantity of 5.
        /// </summary>
        private void AddNailingDetailsToFastenerSet(List<FastenerSetDTO> fastenerSets, FastenerSet fastenerset, Guid materialId)
        {
            var fastener = fastenerSets.FirstOrDefault(fs => fs.MaterialId == materialId);
            // If no DTO carries this material ID, the set's nailing lines are dropped.
            if (fastener is null) return;

            fastener.NailingLines.AddRange(ConvertNailingLines(fastenerset.PrimaryInternalNailingLines, fastenerset.Detail.PrimaryInteriorSpacing, NailingLineCategory.PrimaryInternal, fastenerset.Detail.PrimarySideFastenerEndGap));
            fastener.NailingLines.AddRange(ConvertNailingLines(fastenerset.PrimaryPerimeterNailingLines, fastenerset.Detail.PrimaryPerimeterSpacing, NailingLineCategory.PrimaryPerimeter, fastenerset.Detail.PrimarySideFastenerEndGap));
            fastener.NailingLines.AddRange(ConvertNailingLines(fastenerset.SecondaryInternalNailingLines, fastenerset.Detail.SecondaryInteriorSpacing, NailingLineCategory.SecondaryInternal, fastenerset.Detail.PrimarySideFastenerEndGap));
            fastener.NailingLines.AddRange(ConvertNailingLines(fastenerset.SecondaryPerimeterNailingLines, fastenerset.Detail.SecondaryPerimeterSpacing, NailingLineCategory.SecondaryPerimeter, fastenerset.Detail.PrimarySideFastenerEndGap));

            fastener.Quantity = fastener.NailingLines.Count;
        }

        /// <summary>
        /// Each line keeps its category, the spacing passed in and the end gap, and all of its
        /// lengths and points are converted with Helper.ConvertLength.
        /// </summary>
        private IEnumerable<NailingLine> ConvertNailingLines(ICollection<INailingLine> itemNailingLines, float maxNailingSpacing, NailingLineCategory nailingLineCategory, float fastenerEndGap)
        {
            var nailingLineDTOs = new List<NailingLine>();
            foreach (var nailingLine in itemNailingLines)
            {
                // The type is mapped by its name, so a nailing type whose name has no FastenerType
                // member is dropped from the result.
                if (Enum.TryParse(nailingLine.NailingType.ToString(), out FastenerType fastenerType))
                {
                    nailingLineDTOs.Add( new NailingLine
                    {
                        Category = nailingLineCategory,
                        EndPoint = new PointF(Helper.ConvertLength(nailingLine.EndPoint.X), Helper.ConvertLength(nailingLine.EndPoint.Y)),
                        FastenerEndGap = Helper.ConvertLength(fastenerEndGap),
                        LabelOfMemberAtNailHead = nailingLine.LabelOfMemberAtNailHead,
                        LabelOfMemberAtNailTail = nailingLine.LabelOfMemberAtNailTail,
                        LooseFasteners = nailingLine.LooseFasteners,
                        MaximumNailSpacing = Helper.ConvertLength(maxNailingSpacing),
                        NailingDiameter = Helper.ConvertLength(nailingLine.NailingDiameter),
                        NailingLength = Helper.ConvertLength(nailingLine.NailingLength),
                        NailingSpacing = Helper.ConvertLength(nailingLine.MaximumNailSpacing),
                        NailingType = fastenerType,
                        StartPoint = new PointF(Helper.ConvertLength(nailingLine.StartPoint.X), Helper.ConvertLength(nailingLine.StartPoint.Y)),
                        ZCoordinate = Helper.ConvertLength(nailingLine.ZCoordinate)
                    });
                }
            }
            return nailingLineDTOs;
        }

        /// <summary>
        /// Without a Material, the ID's string form stands in as the name and the class type is
        /// "FASTENER". Quantity starts at 0 and is set in AddNailingDetailsToFastenerSet.
        /// </summary>
        private FastenerSetDTO CreateFastenerSetDTO(FastenerSet fastenerset, Guid materialId)
        {
            if (fastenerset.Material is null)
            {
                return new FastenerSetDTO
                {
                    MaterialId = materialId,
                    MaterialName = $"{materialId}",
                    MaterialClassType = "FASTENER",
                    Quantity = 0,
                    NailingLines = new List<NailingLine>()
                };
            }

            return new FastenerSetDTO
            {
                MaterialId = fastenerset.Material.Id,
                MaterialName = fastenerset.Material.Name,
                MaterialClassType = fastenerset.Material.MaterialClassType.ToString(),
                Quantity = 0,
                NailingLines = new List<NailingLine>()
            };
        }

        /// <summary>
        /// Returns null when the wall is not in a stacking bundle. Offsets are length-converted,
        /// while the rotation angle, row and positions are copied unchanged.
        /// </summary>
        private BundleInfoDTO GetBundleInfo(IWoodWall modelWall)
        {
            var stackedPanel = modelWall.PanelInStackingBundle;
            if (stackedPanel is not null)
            {
                return new BundleInfoDTO
                {
                    IsRotated = stackedPanel.IsRotatedInBundle,
                    Name = stackedPanel.BundleName,
                    Number = stackedPanel.BundleNo,
                    OffsetX = Helper.ConvertLength(stackedPanel.OffsetXInBundle),
                    OffsetY = Helper.ConvertLength(stackedPanel.OffsetYInBundle),
                    PositionInRow = stackedPanel.PositionInBundleRow,
                    RotatedAngle = stackedPanel.RotatedAngleInBundle,
                    Row = stackedPanel.BundleRow
                };
            }
            return null;
        }

        /// <summary>
        /// Groups attached objects by name, ignoring case, so several attachables with the same
        /// name feed one component. Names listed in wallAttachableNames get type "WallAttachable"
        /// and label "ATT", and any other name is used as both type and label. For example,
        /// "TiePlates", "tieplates" and "Blocking" give one "ATT" component holding both tie plate
        /// sets plus one "Blocking" component.
        /// </summary>
        private void PopulateWallPanelAttachables(WallPanelDTO wallDTO, IWoodWall modelWall, ItemData itemData, SenderApplication senderApplication)
        {
            // A wall with no attached objects adds nothing here.
            if (modelWall.AttachedObjects.Any())
            {
                var wallAttachableNames = new List<string>() { "TiePlates" };
                var tempWallComponentDict = new Dictionary<string, WallComponentDTO>(StringComparer.InvariantCultureIgnoreCase);
                foreach (var attachable in modelWall.AttachedObjects)
                {
                    // The dictionary ignores case, and the existence check uses case-insensitive
                    // Contains, so a later lookup by a name that differs only in case finds the
                    // same entry.
                    if (!tempWallComponentDict.Keys.Contains(attachable.Name, StringComparer.InvariantCultureIgnoreCase))
                    {
                        //Wall Attachables
                        if (wallAttachableNames.Contains(attachable.Name, StringComparer.InvariantCultureIgnoreCase))
                        {
                            tempWallComponentDict.Add(attachable.Name, new WallComponentDTO
                            {
                                ComponentType = "WallAttachable",
                                Label = "ATT",
                                RoughOpeningHoles = new List<RoughOpeningHoleDTO>()
                            });
                        }
                        //Other Wall Component
                        else
                        {
                            tempWallComponentDict.Add(attachable.Name, new WallComponentDTO
                            {
                                ComponentType = attachable.Name,
                                Label = attachable.Name,
                                RoughOpeningHoles = new List<RoughOpeningHoleDTO>()
                            });
                        }
                    }

                    var pieces = attachable.MemberPieces;
                    // Runs for every attachable, including repeats of a name, so each one's pieces
                    // are appended to the shared component's member list.
                    _componentPopulator.PopulateWallMembers(pieces, tempWallComponentDict[attachable.Name].Members, itemData.Pieces, senderApplication);
                }

                // Applies the same rule as the main loop: components without members are dropped,
                // and wood-member volume is added to both the component and the panel.
                foreach (var subComponentDTO in tempWallComponentDict.Values)
                {
                    if (subComponentDTO.Members.Count <= 0) { continue; }
                    wallDTO.WallComponents.Add(subComponentDTO);
                    subComponentDTO.Volume = subComponentDTO.Members.Where(mbr => mbr is WoodMemberDTO).Sum(mbr => (mbr as WoodMemberDTO).Volume);
                    wallDTO.Volume += subComponentDTO.Volume;
                }
            }
        }
    }
}
