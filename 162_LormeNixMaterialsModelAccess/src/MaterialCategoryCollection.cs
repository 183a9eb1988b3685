/*
 * Keeps a working list of active material category handles, built from the category providers that
 * a data provider returns, and offers typed lookups into that list by id. The constructor stores
 * both the handles and the providers they came from. Callers then edit the handle list with Add,
 * Insert, Remove and Sort, and track one selected category. Rollback discards those edits by
 * rebuilding the handles from the stored providers. Commit writes every handle through a
 * transaction, deletes the providers whose categories have left the list, and swaps in the new
 * providers once the transaction invokes its callback. Each typed property follows one pattern:
 * find the first handle whose Id equals a fixed key, cast it, and expose its materials or an empty
 * sequence.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// The active material categories, such as "Lumber" and "Metal Plates".
  /// </summary>
  public sealed class MaterialCategoryCollection : IEnumerable<MaterialCategoryHandle>
  {
    /// <summary>
    /// Holds the providers as they stood at construction or at the last completed commit. Rollback
    /// rebuilds handles from them, and Commit compares against them by category id to find removed
    /// categories. The array is replaced as a whole and never edited in place.
    /// </summary>
    private IMaterialCategoryProvider[] _originalProviders;
    /// <summary>
    /// The working copy that all lookups, edits and enumeration act on. It can differ from the
    /// stored providers until Commit or Rollback brings the two back in line.
    /// </summary>
    private readonly List<MaterialCategoryHandle> _active;
    /// <summary>
    /// This is null after construction. Remove clears it, and Rollback re-resolves it by id against
    /// freshly built handles.
    /// </summary>
    private MaterialCategoryHandle _selected;

    /// <summary>
    /// Number of categories in the collection.
    /// </summary>
    public int Count => _active.Count;

    /// <summary>
    /// The currently selected category.
    /// </summary>
    public MaterialCategoryHandle Selected
    {
      get => _selected;
      // The setter checks nothing, so any handle is stored as given, including null or one that is
      // not in the list.
      set => _selected = value;
    }
    
    /// <summary>
    /// The category with the AngleAndStrapTypeId, or null.
    /// </summary>
    public AngleAndStrapCategoryHandle AngleAndStrapCategory => (AngleAndStrapCategoryHandle)_active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.AngleAndStrapTypeId);
    /// <summary>
    /// A cast binds tighter than ??. When the category lookup above finds nothing, the
    /// null-conditional yields null, the cast keeps it null, and the empty sequence is returned, so
    /// this property never returns null. The lookup scans the list on every access, and an entry
    /// with the matching id but another handle type would make the category cast throw
    /// InvalidCastException.
    /// </summary>
    public IEnumerable<AngleAndStrapHandle> AngleAndStrapLicensedMaterials => (IEnumerable<AngleAndStrapHandle>)AngleAndStrapCategory?.LicensedMaterials ?? Enumerable.Empty<AngleAndStrapHandle>();

    /// <summary>
    /// The category with the BottomPlatePackerTypeId, or null.
    /// </summary>
    public BottomPlatePackerCategoryHandle BottomPlatePackerCategory => (BottomPlatePackerCategoryHandle)_active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.BottomPlatePackerTypeId);
    public IEnumerable<BottomPlatePackerHandle> BottomPlatePackerLicensedMaterials => (IEnumerable<BottomPlatePackerHandle>)BottomPlatePackerCategory?.LicensedMaterials ?? Enumerable.Empty<BottomPlatePackerHandle>();

    /// <summary>
    /// The category with the ColumnCapAndBaseTypeId, or null.
    /// </summary>
    public ColumnCapAndBaseCategoryHandle ColumnCapAndBaseCategory => (ColumnCapAndBaseCategoryHandle)_active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.ColumnCapAndBaseTypeId);
    public IEnumerable<ColumnCapAndBaseHandle> ColumnCapAndBaseLicensedMaterials => (IEnumerable<ColumnCapAndBaseHandle>)ColumnCapAndBaseCategory?.LicensedMaterials ?? Enumerable.Empty<ColumnCapAndBaseHandle>();
    
    /// <summary>
    /// The category with the ConcreteAndMasonryTypeId, or null.
    /// </summary>
    public ConcreteAndMasonryCategoryHandle ConcreteAndMasonryCategory => (ConcreteAndMasonryCategoryHandle)_active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.ConcreteAndMasonryTypeId);
    public IEnumerable<ConcreteAndMasonryHandle> ConcreteAndMasonryLicensedMaterials => (IEnumerable<ConcreteAndMasonryHandle>)ConcreteAndMasonryCategory?.LicensedMaterials ?? Enumerable.Empty<ConcreteAndMasonryHandle>();

    /// <summary>
    /// The category with the DiaphragmAssemblyTypeId, or null.
    /// </summary>
    public DiaphragmAssemblyCategoryHandle DiaphragmAssemblyCategory => (DiaphragmAssemblyCategoryHandle)_active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.DiaphragmAssemblyTypeId);
    /// <summary>
    /// This compiles without a cast, so LicensedMaterials is already usable as this element type. A
    /// missing category still falls back to an empty sequence.
    /// </summary>
    public IEnumerable<DiaphragmAssemblyHandle> DiaphragmAssemblyLicensedMaterials => DiaphragmAssemblyCategory?.LicensedMaterials ?? Enumerable.Empty<DiaphragmAssemblyHandle>();

    /// <summary>
    /// The category with the MomentFrameTypeId, or null.
    /// </summary>
    public MomentFrameCategoryHandle MomentFrameCategory => (MomentFrameCategoryHandle)_active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.MomentFrameTypeId);
    public IEnumerable<MomentFrameHandle> MomentFrameLicensedMaterials => MomentFrameCategory?.LicensedMaterials ?? Enumerable.Empty<MomentFrameHandle>();

    /// <summary>
    /// The category with the ShearWallWoodTypeId, or null.
    /// </summary>
    public ShearWallWoodCategoryHandle ShearWallWoodCategory  => (ShearWallWoodCategoryHandle)_active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.ShearWallWoodTypeId);
    public IEnumerable<ShearWallWoodHandle> ShearWallWoodLicensedMaterials => ShearWallWoodCategory?.LicensedMaterials ?? Enumerable.Empty<ShearWallWoodHandle>();
    
    /// <summary>
    /// The category with the FastenerTypeId, or null.
    /// </summary>
    public FastenerCategoryHandle FastenerCategory => (FastenerCategoryHandle)_active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.FastenerTypeId);
    public IEnumerable<FastenerHandle> FastenerLicensedMaterials => (IEnumerable<FastenerHandle>) FastenerCategory?.LicensedMaterials ?? Enumerable.Empty<FastenerHandle>();

    /// <summary>
    /// The category with the EliminatorTypeId, or null.
    /// </summary>
    public EliminatorCategoryHandle EliminatorCategory => (EliminatorCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.EliminatorTypeId);
    public IEnumerable<EliminatorHandle> EliminatorLicensedMaterials => (IEnumerable<EliminatorHandle>) EliminatorCategory?.LicensedMaterials ?? Enumerable.Empty<EliminatorHandle>();
    
    /// <summary>
    /// The category with the EndCapTypeId, or null.
    /// </summary>
    public EndCapCategoryHandle EndCapCategory => (EndCapCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.EndCapTypeId);
    public IEnumerable<EndCapHandle> EndCapLicensedMaterials => (IEnumerable<EndCapHandle>) EndCapCategory?.LicensedMaterials ?? Enumerable.Empty<EndCapHandle>();
    
    /// <summary>
    /// The category with the GeneralHardwareTypeId, or null.
    /// </summary>
    public GeneralHardwareCategoryHandle GeneralHardwareCategory => (GeneralHardwareCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.GeneralHardwareTypeId);
    public IEnumerable<GeneralHardwareHandle> GeneralHardwareLicensedMaterials => (IEnumerable<GeneralHardwareHandle>) GeneralHardwareCategory?.LicensedMaterials ?? Enumerable.Empty<GeneralHardwareHandle>();
    
    /// <summary>
    /// The category with the HangerTypeId, or null.
    /// </summary>
    public HangerCategoryHandle HangerCategory => (HangerCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.HangerTypeId);
    public IEnumerable<HangerHandle> HangerLicensedMaterials => (IEnumerable<HangerHandle>) HangerCategory?.LicensedMaterials ?? Enumerable.Empty<HangerHandle>();

    /// <summary>
    /// The category with the HangerAssemblyTypeId, or null.
    /// </summary>
    public HangerAssemblyCategoryHandle HangerAssemblyCategory => (HangerAssemblyCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.HangerAssemblyTypeId);
    public IEnumerable<HangerAssemblyHandle> HangerAssemblyLicensedMaterials => (IEnumerable<HangerAssemblyHandle>) HangerAssemblyCategory?.LicensedMaterials ?? Enumerable.Empty<HangerAssemblyHandle>();
    
    /// <summary>
    /// The category with the HoldownTypeId, or null.
    /// </summary>
    public HoldownCategoryHandle HoldownCategory => (HoldownCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.HoldownTypeId);
    public IEnumerable<HoldownHandle> HoldownLicensedMaterials => (IEnumerable<HoldownHandle>) HoldownCategory?.LicensedMaterials ?? Enumerable.Empty<HoldownHandle>();
    
    /// <summary>
    /// The category with the HybridTypeId, or null.
    /// </summary>
    public HybridCategoryHandle HybridCategory => (HybridCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.HybridTypeId);
    /// <summary>
    /// This reads Materials instead of LicensedMaterials, as the odd size and UDM properties below
    /// also do.
    /// </summary>
    public IEnumerable<HybridHandle> HybridMaterials => (IEnumerable<HybridHandle>) HybridCategory?.Materials ?? Enumerable.Empty<HybridHandle>();
    
    /// <summary>
    /// The category with the InsulationTypeId, or null.
    /// </summary>
    public InsulationCategoryHandle InsulationCategory => (InsulationCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.InsulationTypeId);
    public IEnumerable<InsulationHandle> InsulationLicensedMaterials => (IEnumerable<InsulationHandle>) InsulationCategory?.LicensedMaterials ?? Enumerable.Empty<InsulationHandle>();
    
    /// <summary>
    /// The category with the IShapeEWPTypeId, or null.
    /// </summary>
    public IShapeEWPCategoryHandle IShapeEWPCategory => (IShapeEWPCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.IShapeEWPTypeId);
    public IEnumerable<IShapeEWPHandle> IShapeEWPLicensedMaterials => (IEnumerable<IShapeEWPHandle>) IShapeEWPCategory?.LicensedMaterials ?? Enumerable.Empty<IShapeEWPHandle>();
    
    /// <summary>
    /// The category with the JoistBoxTypeId, or null.
    /// </summary>
    public JoistBoxCategoryHandle JoistBoxCategory => (JoistBoxCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.JoistBoxTypeId);
    public IEnumerable<JoistBoxHandle> JoistBoxLicensedMaterials => (IEnumerable<JoistBoxHandle>) JoistBoxCategory?.LicensedMaterials ?? Enumerable.Empty<JoistBoxHandle>();
    
    /// <summary>
    /// The category with the MetalBridgingTypeId, or null.
    /// </summary>
    public MetalBridgingCategoryHandle MetalBridgingCategory => (MetalBridgingCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.MetalBridgingTypeId);
    public IEnumerable<MetalBridgingHandle> MetalBridgingLicensedMaterials => (IEnumerable<MetalBridgingHandle>) MetalBridgingCategory?.LicensedMaterials ?? Enumerable.Empty<MetalBridgingHandle>();
    
    /// <summary>
    /// The category with the MetalWebTypeId, or null.
    /// </summary>
    public MetalWebCategoryHandle MetalWebCategory => (MetalWebCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.MetalWebTypeId);
    public IEnumerable<MetalWebHandle> MetalWebLicensedMaterials => (IEnumerable<MetalWebHandle>) MetalWebCategory?.LicensedMaterials ?? Enumerable.Empty<MetalWebHandle>();
    
    /// <summary>
    /// The category with the NailPlateTypeId, or null.
    /// </summary>
    public NailPlateCategoryHandle NailPlateCategory => (NailPlateCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.NailPlateTypeId);
    public IEnumerable<NailPlateHandle> NailPlateLicensedMaterials => (IEnumerable<NailPlateHandle>) NailPlateCategory?.LicensedMaterials ?? Enumerable.Empty<NailPlateHandle>();
    
    /// <summary>
    /// The category with the OddSizeTypeId, or null.
    /// </summary>
    public OddSizeCategoryHandle OddSizeCategory => (OddSizeCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.OddSizeTypeId);
    /// <summary>
    /// Like HybridMaterials, this reads Materials, and it gives an empty sequence when the category
    /// is absent. The odd size source categories below are matched by interface rather than by id,
    /// so any number of them can qualify, including none.
    /// </summary>
    public IEnumerable<OddSizeHandle> OddSizeMaterials => (IEnumerable<OddSizeHandle>) OddSizeCategory?.Materials ?? Enumerable.Empty<OddSizeHandle>();

    /// <summary>
    /// All active categories that can be used to source odd size material.
    /// </summary>
    public IEnumerable<MaterialCategoryHandle> OddSizeSourceMaterialCategories => _active.Where(mc => mc is IOddSizeSourceCategory);

    /// <summary>
    /// The category with the PlateTypeId, or null.
    /// </summary>
    public PlateCategoryHandle PlateCategory => (PlateCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.PlateTypeId);
    public IEnumerable<PlateHandle> PlateLicensedMaterials => (IEnumerable<PlateHandle>) PlateCategory?.LicensedMaterials ?? Enumerable.Empty<PlateHandle>();
    
    /// <summary>
    /// The category with the RectangularEWPTypeId, or null.
    /// </summary>
    public RectangularEWPCategoryHandle RectangularEWPCategory => (RectangularEWPCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.RectangularEWPTypeId);
    public IEnumerable<RectangularEWPHandle> RectangularEWPLicensedMaterials => (IEnumerable<RectangularEWPHandle>) RectangularEWPCategory?.LicensedMaterials ?? Enumerable.Empty<RectangularEWPHandle>();
    
    /// <summary>
    /// The category with the ShearPanelTypeId, or null.
    /// </summary>
    public ShearPanelCategoryHandle ShearPanelCategory => (ShearPanelCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.ShearPanelTypeId);
    public IEnumerable<ShearPanelHandle> ShearPanelLicensedMaterials => (IEnumerable<ShearPanelHandle>) ShearPanelCategory?.LicensedMaterials ?? Enumerable.Empty<ShearPanelHandle>();
    
    /// <summary>
    /// The category with the SheetTypeId, or null.
    /// </summary>
    public SheetCategoryHandle SheetCategory => (SheetCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.SheetTypeId);
    public IEnumerable<SheetHandle> SheetLicensedMaterials => (IEnumerable<SheetHandle>) SheetCategory?.LicensedMaterials ?? Enumerable.Empty<SheetHandle>();
    
    /// <summary>
    /// The category with the SpeedbraceTypeId, or null.
    /// </summary>
    public WallBracingCategoryHandle SpeedbraceCategory => (WallBracingCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.SpeedbraceTypeId);
    /// <summary>
    /// SpeedbraceCategory uses the same handle type as WallBracingCategory but a different key. The
    /// two are therefore separate entries in the list, and this sequence holds only the speedbrace
    /// category's materials.
    /// </summary>
    public IEnumerable<WallBracingHandle> SpeedbraceLicensedMaterials => (IEnumerable<WallBracingHandle>) SpeedbraceCategory?.LicensedMaterials ?? Enumerable.Empty<WallBracingHandle>();
    
    /// <summary>
    /// The category with the SteelBeamTypeId, or null.
    /// </summary>
    public SteelBeamCategoryHandle SteelBeamCategory => (SteelBeamCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.SteelBeamTypeId);
    public IEnumerable<SteelBeamHandle> SteelBeamLicensedMaterials => (IEnumerable<SteelBeamHandle>) SteelBeamCategory?.LicensedMaterials ?? Enumerable.Empty<SteelBeamHandle>();
    
    /// <summary>
    /// The category with the StabilizerTypeId, or null.
    /// </summary>
    public StabilizerCategoryHandle StabilizerCategory => (StabilizerCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.StabilizerTypeId);
    public IEnumerable<StabilizerHandle> StabilizerLicensedMaterials => (IEnumerable<StabilizerHandle>) StabilizerCategory?.LicensedMaterials ?? Enumerable.Empty<StabilizerHandle>();
    
    /// <summary>
    /// All active timber categories.
    /// </summary>
    public IEnumerable<TimberCategoryHandle> TimberMaterialCategories => _active.OfType<TimberCategoryHandle>();
    /// <summary>
    /// Unlike the single-category properties, every timber handle in the list contributes here,
    /// matched by type rather than by id. Materials come out category by category in list order,
    /// and with no timber categories the result is empty.
    /// </summary>
    public IEnumerable<TimberHandle> TimberLicensedMaterials => _active.OfType<TimberCategoryHandle>().SelectMany((TimberCategoryHandle cat) => cat.LicensedMaterials);
    
    /// <summary>
    /// The category with the TrussAndRafterTiedownTypeId, or null.
    /// </summary>
    public TrussAndRafterTiedownCategoryHandle TrussAndRafterTiedownCategory => (TrussAndRafterTiedownCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.TrussAndRafterTiedownTypeId);
    public IEnumerable<TrussAndRafterTiedownHandle> TrussAndRafterTiedownLicensedMaterials => (IEnumerable<TrussAndRafterTiedownHandle>) TrussAndRafterTiedownCategory?.LicensedMaterials ?? Enumerable.Empty<TrussAndRafterTiedownHandle>();
    
    /// <summary>
    /// The category with the AssemblyWallStripBracingTypeId, or null.
    /// </summary>
    public AssemblyWallStripBracingCategoryHandle AssemblyWallStripBracingCategory => (AssemblyWallStripBracingCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.AssemblyWallStripBracingTypeId);
    public IEnumerable<AssemblyWallStripBracingHandle> AssemblyWallStripBracingLicensedMaterials => (IEnumerable<AssemblyWallStripBracingHandle>) AssemblyWallStripBracingCategory?.LicensedMaterials ?? Enumerable.Empty<AssemblyWallStripBracingHandle>();
    
    /// <summary>
    /// The category with the UDMFastenerTypeId, or null.
    /// </summary>
    public UDMFastenerCategoryHandle UDMFastenerCategory => (UDMFastenerCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.UDMFastenerTypeId);
    public IEnumerable<UDMFastenerHandle> UDMFastenerMaterials => (IEnumerable<UDMFastenerHandle>) UDMFastenerCategory?.Materials ?? Enumerable.Empty<UDMFastenerHandle>();
    
    /// <summary>
    /// The category with the UDMIShapeTypeId, or null.
    /// </summary>
    public UDMIShapeCategoryHandle UDMIShapeCategory => (UDMIShapeCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.UDMIShapeTypeId);
    public IEnumerable<UDMIShapeHandle> UDMIShapeMaterials => (IEnumerable<UDMIShapeHandle>) UDMIShapeCategory?.Materials ?? Enumerable.Empty<UDMIShapeHandle>();
    /// <summary>
    /// This narrows the I-shape materials to one subtype and skips the others. A missing category
    /// gives an empty sequence because UDMIShapeMaterials already falls back.
    /// </summary>
    public IEnumerable<UDMIShapeEWPHandle> UDMIShapeEWPMaterials => UDMIShapeMaterials.OfType<UDMIShapeEWPHandle>();
    public IEnumerable<UDMIShapeNDHandle> UDMIShapeNDMaterials => UDMIShapeMaterials.OfType<UDMIShapeNDHandle>();

    /// <summary>
    /// The category with the UDMCShapeTypeId, or null.
    /// </summary>
    public UDMCShapeCategoryHandle UDMCShapeCategory => (UDMCShapeCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.UDMCShapeTypeId);
    public IEnumerable<UDMCShapeHandle> UDMCShapeMaterials => (IEnumerable<UDMCShapeHandle>) UDMCShapeCategory?.Materials ?? Enumerable.Empty<UDMCShapeHandle>();
    
    /// <summary>
    /// The category with the UDMTShapeTypeId, or null.
    /// </summary>
    public UDMTShapeCategoryHandle UDMTShapeCategory => (UDMTShapeCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.UDMTShapeTypeId);
    public IEnumerable<UDMTShapeHandle> UDMTShapeMaterials => (IEnumerable<UDMTShapeHandle>) UDMTShapeCategory?.Materials ?? Enumerable.Empty<UDMTShapeHandle>();
    
    /// <summary>
    /// The category with the UDMReceptacleTypeId, or null.
    /// </summary>
    public UDMReceptacleCategoryHandle UDMReceptacleCategory => (UDMReceptacleCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.UDMReceptacleTypeId);
    public IEnumerable<UDMReceptacleHandle> UDMReceptacleMaterials => (IEnumerable<UDMReceptacleHandle>) UDMReceptacleCategory?.Materials ?? Enumerable.Empty<UDMReceptacleHandle>();
    
    /// <summary>
    /// The category with the UDMInsulationTypeId, or null.
    /// </summary>
    public UDMInsulationCategoryHandle UDMInsulationCategory => (UDMInsulationCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.UDMInsulationTypeId);
    public IEnumerable<UDMInsulationHandle> UDMInsulationMaterials => (IEnumerable<UDMInsulationHandle>) UDMInsulationCategory?.Materials ?? Enumerable.Empty<UDMInsulationHandle>();
    
    /// <summary>
    /// The category with the UDMRectangularTypeId, or null.
    /// </summary>
    public UDMRectangularCategoryHandle UDMRectangularCategory => (UDMRectangularCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.UDMRectangularTypeId);
    public IEnumerable<UDMRectangularHandle> UDMRectangularMaterials => (IEnumerable<UDMRectangularHandle>) UDMRectangularCategory?.Materials ?? Enumerable.Empty<UDMRectangularHandle>();
    /// <summary>
    /// This applies the same subtype narrowing to the rectangular UDM materials, as do the two
    /// properties after it. Each of them is empty when the rectangular category is missing.
    /// </summary>
    public IEnumerable<UDMRectangularEWPHandle> UDMRectangularEWPMaterials => UDMRectangularMaterials.OfType<UDMRectangularEWPHandle>();
    public IEnumerable<UDMRectangularNDHandle> UDMRectangularNDMaterials => UDMRectangularMaterials.OfType<UDMRectangularNDHandle>();
    public IEnumerable<UDMRectangularTimberHandle> UDMRectangularTimberMaterials => UDMRectangularMaterials.OfType<UDMRectangularTimberHandle>();
    
    /// <summary>
    /// The category with the UDMSheetTypeId, or null.
    /// </summary>
    public UDMSheetCategoryHandle UDMSheetCategory => (UDMSheetCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.UDMSheetTypeId);
    public IEnumerable<UDMSheetHandle> UDMSheetMaterials => (IEnumerable<UDMSheetHandle>) UDMSheetCategory?.Materials ?? Enumerable.Empty<UDMSheetHandle>();
    
    /// <summary>
    /// The category with the UDMStripBracingTypeId, or null.
    /// </summary>
    public UDMStripBracingCategoryHandle UDMStripBracingCategory => (UDMStripBracingCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.UDMStripBracingTypeId);
    public IEnumerable<UDMStripBracingHandle> UDMStripBracingMaterials => (IEnumerable<UDMStripBracingHandle>) UDMStripBracingCategory?.Materials ?? Enumerable.Empty<UDMStripBracingHandle>();
    
    /// <summary>
    /// The category with the WallBracingTypeId, or null.
    /// </summary>
    public WallBracingCategoryHandle WallBracingCategory => (WallBracingCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.WallBracingTypeId);
    public IEnumerable<WallBracingHandle> WallBracingLicensedMaterials => (IEnumerable<WallBracingHandle>) WallBracingCategory?.LicensedMaterials ?? Enumerable.Empty<WallBracingHandle>();
    
    /// <summary>
    /// The category with the RolledStripBracingTypeId, or null.
    /// </summary>
    public RolledStripBracingCategoryHandle RolledStripBracingCategory => (RolledStripBracingCategoryHandle) _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.RolledStripBracingTypeId);
    public IEnumerable<RolledStripBracingHandle> RolledStripBracingLicensedMaterials => (IEnumerable<RolledStripBracingHandle>) RolledStripBracingCategory?.LicensedMaterials ?? Enumerable.Empty<RolledStripBracingHandle>();

    /// <summary>
    /// The category with the CapAndPostTypeId, or null.
    /// </summary>
    public CapAndPostCategoryHandle CapAndPostCategory => (CapAndPostCategoryHandle)_active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == MaterialCategoryKey.CapAndPostTypeId);
    public IEnumerable<CapAndPostHandle> CapAndPostLicensedMaterials => (IEnumerable<CapAndPostHandle>)CapAndPostCategory?.LicensedMaterials ?? Enumerable.Empty<CapAndPostHandle>();

    /// <summary>
    /// The lookup has two steps: first the category whose Id equals the key's MaterialCategoryKey,
    /// then the first entry in its MaterialCollection whose Id equals EntityID. The ?. after the
    /// category search turns a missing category into null instead of an exception, and a missing
    /// material also gives null.
    /// </summary>
    public MaterialHandle this[MaterialKey key] => _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == key.MaterialCategoryKey)?.MaterialCollection.FirstOrDefault((MaterialHandle m) => m.Id == key.EntityID);

    /// <summary>
    /// A null provider gives an empty collection with no stored providers. Rollback then leaves the
    /// collection empty, and Commit has no provider to delete.
    /// </summary>
    public MaterialCategoryCollection(IDataProvider parentProvider)
    {
      if (parentProvider is null)
      {
        // Using an empty array rather than null lets the foreach loops in Rollback and Commit run
        // over it without a null check.
        _originalProviders = new IMaterialCategoryProvider[0];
        _active = new List<MaterialCategoryHandle>();
        _selected = null;
        return;
      }

      List<IMaterialCategoryProvider> activeMaterialCategories = parentProvider.GetActiveMaterialCategories(null);
      // Handles and providers are built from the same list, so position i of the working list
      // starts out wrapping position i of the stored array.
      _active = activeMaterialCategories.Select((IMaterialCategoryProvider provider) => MaterialCategoryHandle.Create(provider)).ToList();
      _originalProviders = activeMaterialCategories.ToArray();
      _selected = null;
    }

    /// <summary>
    /// This discards every edit made since construction or the last completed commit by creating
    /// fresh handles from the stored providers. Handles that callers still hold are no longer in
    /// the list afterwards, and categories added since are dropped.
    /// </summary>
    internal void Rollback()
    {
      // The id is captured before the list is cleared because the old selected handle is not
      // reused; only its id carries over. For example, if category X is selected and is in the
      // stored providers, the new handle for X becomes selected. If X was added after the last
      // commit, it is not in the stored providers, so the selection ends as null.
      Guid id = _selected is null ? Guid.Empty : _selected.Id;
      _selected = null;
      _active.Clear();
      IMaterialCategoryProvider[] originalProviders = _originalProviders;
      foreach (IMaterialCategoryProvider original in originalProviders)
        _active.Add(MaterialCategoryHandle.Create(original));
      // Guid.Empty stands for no selection, so in that case no search runs and the selection stays
      // null.
      if (id != Guid.Empty)
        _selected = _active.FirstOrDefault((MaterialCategoryHandle i) => i.Id == id);
    }

    internal void Commit(Transaction transaction, IDataProvider parentProvider, DataSyncInfo syncInfo)
    {
      // This indexes the previous providers by category id. Dictionary.Add throws
      // ArgumentException if two stored providers share an id.
      Dictionary<Guid, IMaterialCategoryProvider> existingProviders = new Dictionary<Guid, IMaterialCategoryProvider>();
      foreach (IMaterialCategoryProvider originalProvider in _originalProviders)
        existingProviders.Add(originalProvider.MaterialCategory.Id, originalProvider);
      List<IMaterialCategoryProvider> committedCategories = new List<IMaterialCategoryProvider>();
      // Non-composite handles sort as 1 and composite handles as 2, so every plain category is
      // committed before any composite one. OrderBy is stable, so the order within each group
      // follows the working list.
      foreach (MaterialCategoryHandle item in _active.OrderBy((MaterialCategoryHandle h) => h is CompositeMaterialCategoryHandle ? 2 : 1))
      {
        // Each handle's own Commit returns the provider to keep. Removing its id from the map
        // leaves only the providers whose categories are gone from the list. A newly added
        // category has no entry, so Dictionary.Remove simply returns false for it.
        committedCategories.Add(item.Commit(transaction, parentProvider, syncInfo));
        existingProviders.Remove(item.Id);
      }
      foreach (IMaterialCategoryProvider remainingProvider in existingProviders.Values)
      {
        // For each removed category, this records its id under the material categories key in
        // syncInfo, then deletes its provider through the transaction's provider.
        syncInfo.AddValue(DataTransfer.MaterialCategoriesProviderId, remainingProvider.MaterialCategory.Id.ToString());
        remainingProvider.Delete(transaction.Provider, remainingProvider);
      }
      // The new providers go to the transaction as a callback argument instead of being stored
      // now. The stored providers, and therefore what Rollback restores, change only when the
      // transaction invokes OnCommitComplete.
      transaction.AddCallback(new Action<IMaterialCategoryProvider[]>(OnCommitComplete), committedCategories.ToArray());
    }

    /// <summary>
    /// This replaces the stored providers with those returned by the handles' Commit calls. They
    /// are in commit order, with non-composite categories first, not in list order, so a later
    /// Rollback rebuilds the list in that order.
    /// </summary>
    private void OnCommitComplete(IMaterialCategoryProvider[] arg) => _originalProviders = arg;

    /// <summary>
    /// Names are compared case-insensitively under the invariant culture, and obsolete categories
    /// are skipped. For example, with an active "Lumber" category, "LUMBER" is in use, but if that
    /// category is obsolete the name is free. string.Compare treats two nulls as equal, so a null
    /// name matches only a category whose Name is null.
    /// </summary>
    public bool IsNameInUse(string name) => _active.Where(mc => !mc.IsObsolete).Any(mc => string.Compare(mc.Name, name, true, CultureInfo.InvariantCulture) == 0);

    /// <summary>
    /// Duplicates are detected by Id rather than by reference. A second handle for an existing
    /// category is refused with ArgumentException, and the list is left unchanged.
    /// </summary>
    public void Add(MaterialCategoryHandle item)
    {
      if (_active.Any((MaterialCategoryHandle mc) => mc.Id == item.Id))
        throw new ArgumentException(string.Format("Item id {0} already exists.", (object) item.Id));
      _active.Add(item);
    }

    /// <summary>
    /// The id check runs before List.Insert, so a duplicate is refused even when the index is out
    /// of range. Otherwise, an index outside 0 to Count makes List.Insert throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void Insert(int index, MaterialCategoryHandle item)
    {
      if (_active.Any((MaterialCategoryHandle mc) => mc.Id == item.Id))
        throw new ArgumentException(string.Format("Item id {0} already exists.", (object) item.Id));
      _active.Insert(index, item);
    }

    /// <summary>
    /// Predefined categories are refused first, then unknown ids, both with ArgumentException. The
    /// selection is cleared when it has the same id, so Selected stops pointing at the removed
    /// category. The category's provider is deleted only later, when Commit finds its id missing
    /// from the list.
    /// </summary>
    public void Remove(MaterialCategoryHandle item)
    {
      if (item.IsPredefined)
        throw new ArgumentException(string.Format("Attempting to remove predefined material category {0}.", (object) item.Name));
      if (!_active.Any((MaterialCategoryHandle mc) => mc.Id == item.Id))
        throw new ArgumentException(string.Format("Item id {0} name {1} does not exists.", (object) item.Id, (object) item.Name));
      if (_selected != null && _selected.Id == item.Id)
        _selected = null;
      _active.Remove(item);
    }

    /// <summary>
    /// The empty Guid returns null without a search, so no handle is ever found by that id.
    /// </summary>
    public MaterialCategoryHandle Find(Guid id)
    {
      return id == Guid.Empty ? null : _active.FirstOrDefault((MaterialCategoryHandle mc) => mc.Id == id);
    }

    /// <summary>
    /// This goes through List.IndexOf, which uses the handle's equality rather than the Id match
    /// used elsewhere, and it returns -1 when the handle is absent.
    /// </summary>
    public int IndexOf(MaterialCategoryHandle item) => _active.IndexOf(item);

    /// <summary>
    /// This orders by Name using string.Compare with the current culture, case-aware, unlike the
    /// invariant, case-insensitive check in IsNameInUse. List.Sort is not stable, so categories
    /// with equal names may swap places. The new order also sets the order in which Commit walks
    /// each group.
    /// </summary>
    public void Sort() => _active.Sort((MaterialCategoryHandle a, MaterialCategoryHandle b) => string.Compare(a.Name, b.Name));

    /// <summary>
    /// This enumerates the live list, so calling Add, Insert, Remove, Sort or Rollback during the
    /// loop makes the List enumerator throw InvalidOperationException on its next step.
    /// </summary>
    public IEnumerator<MaterialCategoryHandle> GetEnumerator() => _active.GetEnumerator();

    /// <summary>
    /// The non-generic path returns the same live list enumerator, with the same rules as the
    /// generic one.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() => _active.GetEnumerator();
  }
}
