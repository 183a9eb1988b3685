/*
 * Keeps one process-wide cache of material category objects keyed by Guid, filled from the
 * category records and handles of the materials library. The Find overloads that take a record or
 * a handle look up the cache by its Id and, on a miss, call Add, which wraps the record in a
 * MaterialCategoryClass and stores it, so each Id yields one shared object. Find by Guid and Find
 * by MaterialType only read the cache and never add. The MaterialType path first maps the type to
 * a fixed category key, but only when the configuration says to read from the database; otherwise
 * it gets Guid.Empty and returns null.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common;

namespace Daldaren.Materials
{
    internal sealed class MaterialCategories
    {
        /// <summary>
        /// Maps a category Id to the single wrapper object made for it; only Add puts entries in,
        /// and nothing here removes them.
        /// </summary>
        private Dictionary<Guid, IMaterialCategory> _materialCategories;

        private static MaterialCategories _instance;

        #region Constructors

        private MaterialCategories()
        {
            _materialCategories = new Dictionary<Guid, IMaterialCategory>();
        }

        #endregion //Constructors

        #region Properties

        /// <summary>
        /// Creates the cache on first access and returns that same object on every later access.
        /// </summary>
        internal static MaterialCategories Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MaterialCategories();
                }

                return _instance;
            }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Pure cache lookup that returns null for an Id not yet added; it loads nothing.
        /// </summary>
        internal IMaterialCategory Find(Guid id)
        {
            return Get(id);
        }

        /// <summary>
        /// A null record throws ArgumentException whose message is the parameter name; on a cache
        /// miss the record is added, so the result is non-null.
        /// </summary>
        internal IMaterialCategory Find(LormeNix.Materials.Model.MaterialCategory suiteMatCat)
        {
            if (suiteMatCat == null)
            {
                throw new ArgumentException("suiteMatCat");
            }

            IMaterialCategory material = Get(suiteMatCat.Id);

            if (material == null)
            {
                material = Add(suiteMatCat);
            }

            return material;
        }

        /// <summary>
        /// Same flow as the record overload, for a handle.
        /// </summary>
        internal IMaterialCategory Find(MaterialCategoryHandle suiteMatCat)
        {
            if (suiteMatCat == null)
            {
                throw new ArgumentException("suiteMatCat");
            }

            IMaterialCategory material = Get(suiteMatCat.Id);

            if (material == null)
            {
                material = Add(suiteMatCat);
            }

            return material;
        }

        /// <summary>
        /// Find a material category
        /// </summary>
        /// <param name="matType"></param>
        /// <returns></returns>
        internal IMaterialCategory Find(MaterialType matType)
        {
            // Guid.Empty means no category, either because the type has no mapping or because
            // database reading is off.
            Guid id = GetMaterialCategoryId(matType);
            if (id != Guid.Empty)
            {
                // Even with a valid key this returns null unless a category with that Id was added
                // earlier from a library record or handle.
                return Get(id);
            }
            return null;
        }

        internal IEnumerable<IMaterialCategory> GetAll()
        {
            // Returns the dictionary's live value collection, so later additions appear in it, and
            // calling Add while a caller enumerates it makes the enumeration throw.
            return _materialCategories.Values;
        }

        public IMaterialCategory Add(LormeNix.Materials.Model.MaterialCategory suiteMatCat)
        {
            IMaterialCategory cat;
            // An Id that is already cached returns the existing object, and this record's name and
            // flags are ignored.
            if (_materialCategories.TryGetValue(suiteMatCat.Id, out cat) == false)
            {
                // The third argument is the negation of IsPredefined, so a predefined record
                // passes false and any other passes true.
                cat = new MaterialCategoryClass(suiteMatCat.Id, suiteMatCat.Name, suiteMatCat.IsPredefined == false, suiteMatCat.IsStockLength);

                _materialCategories.Add(cat.Id, cat);
            }

            return cat;
        }

        public IMaterialCategory Add(MaterialCategoryHandle suiteMatCat)
        {
            IMaterialCategory cat;
            if (_materialCategories.TryGetValue(suiteMatCat.Id, out cat) == false)
            {
                // Same rule as the record overload: the first object stored for an Id wins.
                cat = new MaterialCategoryClass(suiteMatCat.Id, suiteMatCat.Name, suiteMatCat.IsPredefined == false, suiteMatCat.IsStockLength);

                _materialCategories.Add(cat.Id, cat);
            }

            return cat;
        }

        internal static Guid GetMaterialCategoryId(MaterialType matType)
        {
            // When this flag is false, every MaterialType maps to Guid.Empty, so
            // Find(MaterialType) always returns null.
            if (Daldaren.Configuration.ConfigurationRouter.ReadFromDB)
            {
                return GetMaterialClassId(matType);
            }
            else
            {
                return Guid.Empty;
            }
        }

        static Guid GetMaterialClassId(MaterialType matType)
        {
            // Keys are not unique per type: for example, SheetMaterial and GypsumSheetMaterial
            // both map to SheetTypeId. Any type not listed falls to Guid.Empty.
            switch (matType)
            {
                case MaterialType.DimensionLumber:
                    return MaterialCategoryKey.TimberTypeId;
                case MaterialType.RectangularEWP:
                    return MaterialCategoryKey.RectangularEWPTypeId;
                case MaterialType.JoistEWP:
                    return MaterialCategoryKey.IShapeEWPTypeId;
                case MaterialType.Hanger:
                    return MaterialCategoryKey.HangerTypeId;
                case MaterialType.HybridLumber:
                    return MaterialCategoryKey.HybridTypeId;
                case MaterialType.MetalPlate:
                    return MaterialCategoryKey.PlateTypeId;
                case MaterialType.MetalWeb:
                    return MaterialCategoryKey.MetalWebTypeId;
                case MaterialType.OddSizeMaterial:
                    return MaterialCategoryKey.OddSizeTypeId;
                case MaterialType.ShearPanel:
                    return MaterialCategoryKey.ShearPanelTypeId;
                case MaterialType.SheetMaterial:
                    return MaterialCategoryKey.SheetTypeId;
                case MaterialType.GypsumSheetMaterial:
                    return MaterialCategoryKey.SheetTypeId;
                case MaterialType.SteelBracing:
                    return MaterialCategoryKey.WallBracingTypeId;
                case MaterialType.IShapeUDM:
                    return MaterialCategoryKey.UDMIShapeTypeId;
                case MaterialType.CShapeUDM:
                    return MaterialCategoryKey.UDMCShapeTypeId;
                case MaterialType.FlatUDM:
                    return MaterialCategoryKey.UDMSheetTypeId;
                case MaterialType.FastenerUDM:
                    return MaterialCategoryKey.UDMFastenerTypeId;
                case MaterialType.RectangleUDM:
                    return MaterialCategoryKey.UDMRectangularTypeId;
                case MaterialType.Fastener:
                    return MaterialCategoryKey.FastenerTypeId;
                case MaterialType.AngleAndStrap:
                    return MaterialCategoryKey.AngleAndStrapTypeId;
                case MaterialType.ColumnCapAndBase:
                    return MaterialCategoryKey.ColumnCapAndBaseTypeId;
                case MaterialType.ConcreteAndMasonry:
                    return MaterialCategoryKey.ConcreteAndMasonryTypeId;
                case MaterialType.Holdown:
                    return MaterialCategoryKey.HoldownTypeId;
                case MaterialType.Tiedown:
                    return MaterialCategoryKey.TrussAndRafterTiedownTypeId;
                case MaterialType.JoistBox:
                    return MaterialCategoryKey.JoistBoxTypeId;
                case MaterialType.EndCap:
                    return MaterialCategoryKey.EndCapTypeId;
                case MaterialType.Eliminator:
                    return MaterialCategoryKey.EliminatorTypeId;
                case MaterialType.GeneralHardware:
                    return MaterialCategoryKey.GeneralHardwareTypeId;
                case MaterialType.CapAndPost:
                    return MaterialCategoryKey.CapAndPostTypeId;
                case MaterialType.UserDefinedMaterial:
                    return MaterialCategoryKey.UserDefinedMaterialTypeId;                
                default:
                    return Guid.Empty;
            }
        }

        private IMaterialCategory Get(Guid id)
        {
            IMaterialCategory category;
            // On a miss TryGetValue leaves category null, so the method returns null instead of
            // throwing as the indexer would.
            _materialCategories.TryGetValue(id, out category);
            return category;
        }

        #endregion //Methods
    }
}
