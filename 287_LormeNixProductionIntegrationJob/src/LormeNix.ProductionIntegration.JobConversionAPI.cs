/*
 * Converts one roof truss item of a production job into a RoofTrussDTO.
 * RoofTrussTransformer.Transform looks for a model truss whose name matches the item. If that
 * entry has no loaded truss, or there is no match, it reads one from a .tre file through the
 * lazily created reader held by the TrussTransformer base class. It then fills the DTO from the
 * truss, the item data and a truss helper. Members and plates are added through the shared
 * component populator. Wood members still showing a zero stock length are then patched from the
 * .tre file.
 */
using LormeNix.Bearings;
using LormeNix.Bearings.Interfaces;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Entity;
using LormeNix.Integration.FramingModel;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Persistence.Utilities;
using LormeNix.ProductionShared.DataTransferObjects;
using LormeNix.TrussBase;
using LormeNix.TrussHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BearingSymbol = LormeNix.ProductionShared.DataTransferObjects.BearingSymbol;

namespace LormeNix.ProductionIntegration.JobConversionAPI
{
	public class RoofTrussTransformer : TrussTransformer, IRoofTrussTransformer
	{
		public RoofTrussTransformer()
		{
		}

		public RoofTrussTransformer(Func<IReader<ITrussList>> trussReaderCreator, IComponentPopulator componentPopulator) : base(trussReaderCreator, componentPopulator)
		{
		}

		/// <summary>
		/// Returns null when no truss can be found or read. If there is no model match and
		/// itemData.FilePath is blank, the ArgumentException from ReadTruss is not caught here.
		/// </summary>
		public RoofTrussDTO Transform(ItemData itemData, IEnumerable<IModelEntityItem> allItems, string treDirectoryPath, SenderApplication senderApplication)
		{
			// Matches on Name only, so if names repeat, the first model truss wins.
			IModelTruss modelTruss = allItems.OfType<IModelTruss>().FirstOrDefault<IModelTruss>((IModelTruss item) => ((IEntityItem)item).Name == itemData.Name);
			// Example: a model truss named "T1" gives treDirectoryPath/T1.tre. With no match, the
			// path stored on the item data is used instead.
			string trussFilePath = (modelTruss == null) ? itemData.FilePath : Path.Combine(treDirectoryPath, ((IEntityItem)modelTruss).Name + ".tre");
			// A truss already loaded on the model item is preferred, and the file is read only
			// when it is absent. ReadTruss returns null on a read failure, which makes Transform
			// return null.
			ITruss truss = (modelTruss != null) ? modelTruss.Truss : null;
			if (truss == null)
			{
				truss = this.ReadTruss(trussFilePath);
			}
			ITruss truss2 = truss;
			// The helper is created before the null check. CreateTrussHelper handles a null truss
			// by asking the factory for a general helper.
			ITrussHelper trussHelper = this.CreateTrussHelper(truss2);
			if (truss2 != null)
			{
				IMaterial material = null;
				IMaterial material2 = null;
				IMaterial material3 = null;
				IMaterial material4 = null;
				// Only the first two out materials are used, for SizeTC and SizeBC below. A
				// material that is not ILumber gives an empty size string.
				trussHelper.GetCommonMaterials(truss2, out material, out material2, out material3, out material4);
				Helper.DebugLog("==================\nRoofTruss:\t" + itemData.Name);
				// ModelItemId is Guid.Empty rather than null when no model truss matched. Ply is
				// clamped so that 0 plies becomes 1. IsSheathed is true if either call of
				// GetSheathingPlies reports any plies. BaseSpan and Span both come from truss
				// Span.
				RoofTrussDTO roofTrussDTO = new RoofTrussDTO
				{
					AtticRoomHeight = (double)Helper.ConvertLength((float)truss2.CuttingInformation.AtticRoomHeight),
					AtticRoomWidth = (double)Helper.ConvertLength((float)truss2.CuttingInformation.AtticRoomWidth),
					BaseSpan = Helper.ConvertLength(truss2.Span),
					Bearings = this.GetBearings(truss2).ToList<BearingDTO>(),
					Camber = Helper.ConvertLength(this.GetTrussCamber(trussHelper, truss2)),
					EntityTypeId = ((IEntityItem)truss2).EntityTypeId,
					EntityTypeName = this.GetEntityTypeName(((IEntityItem)truss2).EntityTypeId),
					HeelHeight = Helper.ConvertLength((float)itemData.LeftHeelHeight),
					Height = Helper.ConvertLength(trussHelper.GetTrussHeight(truss2)),
					IsSheathed = (trussHelper.GetSheathingPlies(truss2, true) + trussHelper.GetSheathingPlies(truss2, false) > 0),
					Label = itemData.Name,
					LateralBraces = this.GetLateralBracings(trussHelper, truss2),
					LeftBottomPitch = (float)itemData.LeftBottomPitch,
					LeftCantilever = Helper.ConvertLength((float)truss2.LeftEnd.Cantilever),
					LeftCutOff = Helper.ConvertLength(truss2.CuttingInformation.StubData.StubLeft),
					LeftOverhang = Helper.ConvertLength(truss2.LeftEnd.Overhang.OverhangLength),
					LeftOverhangHeight = Helper.ConvertLength(truss2.LeftEnd.Overhang.OverhangHeight),
					LeftSeatCut = Helper.ConvertLength(truss2.LeftEnd.SeatCut),
					LeftTopChordOverhang = truss2.LeftEnd.Overhang.TopChordOverhang,
					LeftTopPitch = (float)itemData.LeftTopPitch,
					ManagementItemId = itemData.Id,
					ModelItemId = new Guid?((modelTruss != null) ? ((IEntityItem)modelTruss).ID : Guid.Empty),
					NominalVolume = Helper.ConvertVolume((float)itemData.NominalVolume),
					NumberOfSplices = truss2.NumberOfSplices,
					OverallLength = Helper.ConvertLength((float)itemData.ShippingLength),
					PitchBreaksBottom = trussHelper.GetPitchBreaks(truss2, false),
					PitchBreaksTop = trussHelper.GetPitchBreaks(truss2, true),
					Ply = Math.Max(1, truss2.Defaults.Basics.Plies),
					Quantity = itemData.Quantity,
					RightCantilever = Helper.ConvertLength((float)truss2.RightEnd.Cantilever),
					RightCutOff = Helper.ConvertLength(truss2.CuttingInformation.StubData.StubRight),
					RightOverhang = Helper.ConvertLength(truss2.RightEnd.Overhang.OverhangLength),
					RightOverhangHeight = Helper.ConvertLength(truss2.RightEnd.Overhang.OverhangHeight),
					RightSeatCut = Helper.ConvertLength(truss2.RightEnd.SeatCut),
					RightTopChordOverhang = truss2.RightEnd.Overhang.TopChordOverhang,
					ShippingHeight = Helper.ConvertLength((float)itemData.ShippingHeight),
					SizeBC = (((material2 as ILumber) != null) ? ((material2 as ILumber).Size) : string.Empty),
					SizeTC = (((material as ILumber) != null) ? ((material as ILumber).Size) : string.Empty),
					Span = Helper.ConvertLength(truss2.Span),
					StudSpacing = (double)Helper.ConvertLength((float)truss2.CuttingInformation.StudSpacing),
					ItemAnnotations = Helper.ReadNotesFromTrussModel(truss2),
					WorkUnits = Helper.CreateItemWorkUnits(itemData.DetailedWorkUnits)
				};
				// Both populators write into roofTrussDTO.Members, members first and then plates.
				// The stock-length check below only sees what they added.
				this._componentPopulator.PopulateTrussMembers(trussHelper, truss2, roofTrussDTO.Members, itemData.Pieces, senderApplication);
				this._componentPopulator.PopulateTrussPlates(trussHelper, truss2, roofTrussDTO.Members, itemData.Pieces, senderApplication);
				// The query is deferred, so Any and the loop below each re-scan Members. Because
				// Members does not change in between, both see the same set.
				IEnumerable<MemberDTO> enumerable = from e in roofTrussDTO.Members
				where e is WoodMemberDTO && ((WoodMemberDTO)e).StockLength == 0f
				select e;
				// The backfill needs a named model truss, because the file path is built from that
				// name. Without one, the zero stock lengths stay.
				if (enumerable.Any<MemberDTO>() && modelTruss != null && ((IEntityItem)modelTruss).Name != null)
				{
					string path = Path.Combine(treDirectoryPath, ((IEntityItem)modelTruss).Name + ".tre");
					try
					{
						if (new FileInfo(path).Exists)
						{
							// The .tre file is read again here even if the truss came from that
							// same file. The read skips only the Component section.
							IEnumerable<ITrussMember> trussMembers = this.ReadTruss(path).Pieces.Members.AllPieces();
							using (IEnumerator<MemberDTO> enumerator = enumerable.GetEnumerator())
							{
								while (enumerator.MoveNext())
								{
									MemberDTO memberDto = enumerator.Current;
									// Matches on the piece Label first and falls back to the
									// member InternalLabel.
									ITrussMember trussMember = trussMembers.FirstOrDefault((ITrussMember e) => ((IPiece)e).Label == memberDto.Label) ?? trussMembers.FirstOrDefault((ITrussMember e) => ((IMember)e).InternalLabel == memberDto.Label);
									object obj;
									// The value is read by property name. The cast unboxes it, so
									// a value that is not a float throws and lands in the catch
									// below.
									if (trussMember != null && Helper.TryGetPropValue(trussMember, "StockLength", out obj))
									{
										((WoodMemberDTO)memberDto).StockLength = (float)obj;
									}
								}
							}
						}
					}
					catch (Exception)
					{
						// Any failure leaves the remaining stock lengths at 0 and logs a warning.
						// The DTO is still returned.
						LormeNix.Foundation.Core.Logging.SuiteLogger.Instance.WriteWarning("MMDL with TREs: Unable to read TRE File to get StockLength. StockLength will be 0: " + path, null);
					}
				}
				return roofTrussDTO;
			}
			return null;
		}
	}

	/// <summary>
	/// Shared plumbing for truss transformers: a lazily resolved truss file reader, a component
	/// populator, and conversions for bearings, camber, bracing and entity type names.
	/// </summary>
	public abstract class TrussTransformer
	{
		/// <summary>
		/// Populates members, plates and lateral braces. The parameterless constructor creates it;
		/// the other constructor takes it from the caller.
		/// </summary>
		protected readonly IComponentPopulator _componentPopulator;

		/// <summary>
		/// Created on first use in a thread-safe way, so at most one reader instance is built.
		/// </summary>
		private readonly Lazy<IReader<ITrussList>> _lazyTrussReader;

		protected TrussTransformer()
		{
			// The default reader is the first matching plugin from the named assembly. If none is
			// found, First throws on first use, inside ReadTruss, where the exception is caught
			// and printed.
			this._lazyTrussReader = new Lazy<IReader<ITrussList>>(() => PluginsManager.GetPluginsFromAssembly<IReader<ITrussList>>("LormeNix.ReaderWriters.Utilities.dll", PluginsManager.SearchFolder.Programs, new object[0]).First<IReader<ITrussList>>(), true);
			this._componentPopulator = new ComponentPopulator();
		}

		protected TrussTransformer(Func<IReader<ITrussList>> trussReaderCreator, IComponentPopulator componentPopulator)
		{
			this._lazyTrussReader = new Lazy<IReader<ITrussList>>(trussReaderCreator, true);
			this._componentPopulator = componentPopulator;
		}

		/// <summary>
		/// Prefers the camber entry on the bottom chord and otherwise takes the first entry. It
		/// returns 0 when the helper gives null or no entries.
		/// </summary>
		protected virtual float GetTrussCamber(ITrussHelper trussHelper, ITruss truss)
		{
			float result = 0f;
			IEnumerable<ICamberInfo> camberInfo = trussHelper.GetCamberInfo(truss);
			if (camberInfo != null && camberInfo.Any<ICamberInfo>())
			{
				ICamberInfo camberInfo2 = (from c in camberInfo
				where c.IsAtBottomChord
				select c).FirstOrDefault<ICamberInfo>() ?? camberInfo.First<ICamberInfo>();
				if (camberInfo2 != null)
				{
					result = camberInfo2.Camber;
				}
			}
			return result;
		}

		protected virtual ITrussHelper CreateTrussHelper(ITruss truss = null)
		{
			if (truss == null)
			{
				return TrussHelperFactory.CreateTrussHelper(false);
			}
			return TrussHelperFactory.CreateTrussHelper(truss);
		}

		/// <summary>
		/// A blank path throws ArgumentException before any read. Errors from the reader itself are
		/// written to the console and give null, as does a file containing no truss.
		/// </summary>
		protected ITruss ReadTruss(string filepath)
		{
			if (string.IsNullOrWhiteSpace(filepath))
			{
				throw new ArgumentException();
			}
			ITruss result = null;
			try
			{
				result = this._lazyTrussReader.Value.Read(filepath, TreSectionsToSkip.Component).FirstOrDefault<ITruss>();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
			return result;
		}

		/// <summary>
		/// Web braces are added first, then chord braces, all into one new list.
		/// </summary>
		protected List<LateralBraceDTO> GetLateralBracings(ITrussHelper trussHelper, ITruss truss)
		{
			List<LateralBraceDTO> list = new List<LateralBraceDTO>();
			this._componentPopulator.PopulateLateralBracings(list, trussHelper, truss, TrussBracedMemberType.Web);
			this._componentPopulator.PopulateLateralBracings(list, trussHelper, truss, TrussBracedMemberType.ChordBrace);
			return list;
		}

		/// <summary>
		/// Looks the name up through the entity type manager for the default data context.
		/// </summary>
		protected virtual string GetEntityTypeName(Guid entityTypeId)
		{
			return EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityTypeName(entityTypeId);
		}

		/// <summary>
		/// This is a lazy iterator: bearings are converted only as the caller enumerates. A null
		/// Bearings collection gives an empty sequence.
		/// </summary>
		protected IEnumerable<BearingDTO> GetBearings(ITruss truss)
		{
			if (truss.Bearings == null)
			{
				yield break;
			}
			foreach (IBearing bearing in truss.Bearings)
			{
				yield return new BearingDTO
				{
					Location = TrussTransformer.ConvertBearingLocation(bearing.Location),
					Symbol = TrussTransformer.ConvertBearingSymbol(bearing.BearingSymbolType),
					SizeX = bearing.Size,
					SizeY = bearing.SizeY,
					IsTopChordBearing = bearing.IsTopChordBearing,
					Point = Helper.Point2DToPointF(bearing.Point)
				};
			}
			yield break;
		}

		/// <summary>
		/// Center, TopChordOnly and BottomChordOnly map to their production counterparts. Every
		/// other location becomes Undefined.
		/// </summary>
		private static LormeNix.ProductionShared.DataTransferObjects.BearingLocation ConvertBearingLocation(LormeNix.Bearings.BearingLocation location)
		{
			switch (location)
			{
			case LormeNix.Bearings.BearingLocation.Center:
				return LormeNix.ProductionShared.DataTransferObjects.BearingLocation.Center;
			case LormeNix.Bearings.BearingLocation.TopChordOnly:
				return LormeNix.ProductionShared.DataTransferObjects.BearingLocation.TopChord;
			case LormeNix.Bearings.BearingLocation.BottomChordOnly:
				return LormeNix.ProductionShared.DataTransferObjects.BearingLocation.BottomChord;
			default:
				return LormeNix.ProductionShared.DataTransferObjects.BearingLocation.Undefined;
			}
		}

		/// <summary>
		/// Symbols A through T map one to one. Any other value becomes BearingSymbol.None.
		/// </summary>
		private static BearingSymbol ConvertBearingSymbol(BearingSymbolTypeEnum symbol)
		{
			switch (symbol)
			{
			case BearingSymbolTypeEnum.SymbolA:
				return BearingSymbol.A;
			case BearingSymbolTypeEnum.SymbolB:
				return BearingSymbol.B;
			case BearingSymbolTypeEnum.SymbolC:
				return BearingSymbol.C;
			case BearingSymbolTypeEnum.SymbolD:
				return BearingSymbol.D;
			case BearingSymbolTypeEnum.SymbolE:
				return BearingSymbol.E;
			case BearingSymbolTypeEnum.SymbolF:
				return BearingSymbol.F;
			case BearingSymbolTypeEnum.SymbolG:
				return BearingSymbol.G;
			case BearingSymbolTypeEnum.SymbolH:
				return BearingSymbol.H;
			case BearingSymbolTypeEnum.SymbolI:
				return BearingSymbol.I;
			case BearingSymbolTypeEnum.SymbolJ:
				return BearingSymbol.J;
			case BearingSymbolTypeEnum.SymbolK:
				return BearingSymbol.K;
			case BearingSymbolTypeEnum.SymbolL:
				return BearingSymbol.L;
			case BearingSymbolTypeEnum.SymbolM:
				return BearingSymbol.M;
			case BearingSymbolTypeEnum.SymbolN:
				return BearingSymbol.N;
			case BearingSymbolTypeEnum.SymbolO:
				return BearingSymbol.O;
			case BearingSymbolTypeEnum.SymbolP:
				return BearingSymbol.P;
			case BearingSymbolTypeEnum.SymbolQ:
				return BearingSymbol.Q;
			case BearingSymbolTypeEnum.SymbolR:
				return BearingSymbol.R;
			case BearingSymbolTypeEnum.SymbolS:
				return BearingSymbol.S;
			case BearingSymbolTypeEnum.SymbolT:
				return BearingSymbol.T;
			default:
				return BearingSymbol.None;
			}
		}
	}
}
