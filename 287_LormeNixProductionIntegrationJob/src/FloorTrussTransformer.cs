/*
 * Converts one production floor-truss item into a FloorTrussDTO. It looks for a model truss whose
 * name matches the item and uses its in-memory truss; if none is found, it reads the truss from a
 * file. The DTO is filled from the truss geometry, the cutting information and the item's shipping
 * data, and the component populator then adds the members and plates. Wood members still left with
 * a zero stock length are filled in from the matching .tre file in the given directory. The method
 * returns null when no truss is obtained.
 */
using CommonData.Enums.FabricatedItems;
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;
using LormeNix.Persistence.Utilities;
using LormeNix.ProductionShared.DataTransferObjects;
using LormeNix.ProductionShared.DataTransferObjects.Details;
using LormeNix.TrussAPI;
using LormeNix.TrussBase;
using LormeNix.TrussBase.Interfaces;
using LormeNix.TrussHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ProductionItemData = LormeNix.ManagementApp.Interfaces.Production.ItemData;
using ProductionItemType = LormeNix.ManagementApp.Interfaces.Production.ItemType;

namespace LormeNix.ProductionIntegration.JobConversionAPI
{
    public class FloorTrussTransformer : TrussTransformer, IFloorTrussTransformer
    {
        public FloorTrussTransformer():base()
        {
        }

        public FloorTrussTransformer(Func<IReader<ITrussList>> trussReaderCreator, IComponentPopulator componentPopulator) : base(trussReaderCreator, componentPopulator)
        {
        }

        public FloorTrussDTO Transform(ProductionItemData itemData, IEnumerable<IModelEntityItem> allItems, string treDirectoryPath, SenderApplication senderApplication)
        {
            // Match is by exact name; if several model trusses share the name, the first one wins.
            IModelTruss modelTruss = allItems.OfType<IModelTruss>().FirstOrDefault(item => item.Name == itemData.Name);
            // With no model match the item's own FilePath is used; with a match the path is
            // <treDirectoryPath>/<Name>.tre (for example "T1" gives ".../T1.tre"), read only when
            // the model truss carries no in-memory Truss.
            string path = (modelTruss == null) ? itemData.FilePath : Path.Combine(treDirectoryPath, $"{modelTruss.Name}.tre");

            //Get Truss
            ITruss truss = modelTruss?.Truss ?? ReadTruss(path);

            //Create a TrussHelper for this Truss.
            var trussHelper = CreateTrussHelper(truss);

            // A null truss yields a null result, which JobConversionAPI filters out before adding
            // items to a group.
            if (truss is not null)
            {
                Helper.DebugLog($"==================\nFloorTruss:\t{itemData.Name}");

                //Fill out FloorTruss DTO.
                var floorTrussDto = new FloorTrussDTO
                {
                    AtticRoomHeight = Helper.ConvertLength(truss.CuttingInformation.AtticRoomHeight),
                    AtticRoomWidth = Helper.ConvertLength(truss.CuttingInformation.AtticRoomWidth),
                    BaseSpan = Helper.ConvertLength(truss.Span),
                    Bearings = GetBearings(truss).ToList(),
                    Camber = Helper.ConvertLength(GetTrussCamber(trussHelper, truss)),
                    Depth = Helper.ConvertLength(trussHelper.GetTrussHeight(truss)),
                    Details = GetFloorTrussEndDetails(truss, trussHelper),
                    EntityTypeId = truss.EntityTypeId,
                    EntityTypeName = GetEntityTypeName(truss.EntityTypeId),
                    Height = Helper.ConvertLength(trussHelper.GetTrussHeight(truss)),
                    IsSheathed = (trussHelper.GetSheathingPlies(truss, true) + trussHelper.GetSheathingPlies(truss, false)) > 0,
                    Label = itemData.Name,
                    LateralBraces = GetLateralBracings(trussHelper, truss),
                    LeftCantilever = Helper.ConvertLength(truss.LeftEnd.Cantilever),
                    LeftCutOff = Helper.ConvertLength(truss.CuttingInformation.StubData.StubLeft),
                    LeftOverhang = Helper.ConvertLength(truss.LeftEnd.Overhang.OverhangLength),
                    LeftOverhangHeight = Helper.ConvertLength(truss.LeftEnd.Overhang.OverhangHeight),
                    LeftSeatCut = Helper.ConvertLength(truss.LeftEnd.SeatCut),
                    LeftTopChordOverhang = truss.LeftEnd.Overhang.TopChordOverhang,
                    ManagementItemId = itemData.Id,
                    ModelItemId = (modelTruss != null) ? modelTruss.ID : Guid.Empty,
                    NominalVolume = Helper.ConvertVolume((float)itemData.NominalVolume),
                    NumberOfSplices = truss.NumberOfSplices,
                    OverallLength = Helper.ConvertLength(itemData.ShippingLength),
                    Ply = Math.Max(1, truss.Defaults.Basics.Plies),
                    Quantity = itemData.Quantity,
                    RightCantilever = Helper.ConvertLength(truss.RightEnd.Cantilever),
                    RightCutOff = Helper.ConvertLength(truss.CuttingInformation.StubData.StubRight),
                    RightOverhang = Helper.ConvertLength(truss.RightEnd.Overhang.OverhangLength),
                    RightOverhangHeight = Helper.ConvertLength(truss.RightEnd.Overhang.OverhangHeight),
                    RightSeatCut = Helper.ConvertLength(truss.RightEnd.SeatCut),
                    RightTopChordOverhang = truss.RightEnd.Overhang.TopChordOverhang,
                    ShippingHeight = Helper.ConvertLength(itemData.ShippingHeight),
                    Span = Helper.ConvertLength(truss.Span),
                    StudSpacing = Helper.ConvertLength(truss.CuttingInformation.StudSpacing),
                    ItemAnnotations = Helper.ReadNotesFromTrussModel(truss),
                    WorkUnits = Helper.CreateItemWorkUnits(itemData.DetailedWorkUnits)
                };

                // Members and then plates are written into the same floorTrussDto.Members
                // collection, each using the item's Pieces and the sender application.
                _componentPopulator.PopulateTrussMembers(trussHelper, truss, floorTrussDto.Members, itemData.Pieces, senderApplication);
                _componentPopulator.PopulateTrussPlates(trussHelper, truss, floorTrussDto.Members, itemData.Pieces, senderApplication);

                // For a non-wood member the `as` cast gives null, and null == 0 is false, so only
                // WoodMemberDTOs whose StockLength is exactly 0 are selected.
                var membersWithoutStockLength = floorTrussDto.Members.Where(e => (e as WoodMemberDTO)?.StockLength == 0).ToList();

                // Backfill runs only when a model truss matched, because the pattern binds only a
                // non-null model name; trusses read from itemData.FilePath keep their zeros.
                if (membersWithoutStockLength.Any() && modelTruss?.Name is string modelTrussName)
                {
                     string trePath = Path.Combine(treDirectoryPath, $"{modelTrussName}.tre");
                    try {
                        FileInfo fileInfo = new FileInfo(trePath);
                        if (fileInfo.Exists)
                        {
                            // The truss is re-read from disk here even when the model supplied it
                            // in memory, and every member piece is collected for lookup.
                            IEnumerable<ITrussMember> allMembers = ReadTruss(trePath).Pieces.Members.AllPieces();
                            foreach (MemberDTO memberDto in membersWithoutStockLength)
                            {
                                // A member is matched by Label first and falls back to
                                // InternalLabel, taking the first hit in each case.
                                ITrussMember treMember = allMembers.FirstOrDefault(e => e.Label == memberDto.Label) ??
                                                         allMembers.FirstOrDefault(e => e.InternalLabel == memberDto.Label);
                                // The property is looked up by the name "StockLength"; unboxing to
                                // float throws if the value is boxed as another type, and the
                                // catch below turns that into the warning.
                                if (treMember != null && Helper.TryGetPropValue(treMember, "StockLength", out object stockLength))
                                {
                                    ((WoodMemberDTO)memberDto).StockLength = (float)stockLength;
                                }
                            }
                        }
                    } catch (Exception) {
                        // Any failure keeps the lengths already copied, leaves the rest at 0, and
                        // still returns the DTO.
                        LormeNix.Foundation.Core.Logging.SuiteLogger.Instance.WriteWarning($"MMDL with TREs: Unable to read TRE File to get StockLength. StockLength will be 0: {trePath}", null);
                    }
                }

                return floorTrussDto;
            }

            return null;
        }

        /// <summary>
        /// Joins the lookup values of the regional end details with commas, for example A and B
        /// give "A,B"; a null or empty list gives an empty string.
        /// </summary>
        private string GetFloorTrussEndDetails(ITruss truss, ITrussHelper trussHelper)
        {
            var returnValue = string.Empty;
            var endDetailAttributes = trussHelper.GetRegionalTrussEndDetails(truss);
            if (endDetailAttributes != null && endDetailAttributes.Any())
            {
                var endDetails = endDetailAttributes.Select(d => d.LookupValue.ToString());
                foreach (var endDetail in endDetails)
                {
                    returnValue += endDetail + ",";
                }
                // Drops the trailing comma; the Any() check guarantees the loop ran, so the string
                // is never empty here.
                returnValue = returnValue.Remove(returnValue.Length - 1);
            }

            return returnValue;
        }
    }
}
