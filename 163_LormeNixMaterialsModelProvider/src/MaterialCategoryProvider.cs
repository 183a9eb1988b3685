/*
 * Maps material category records to provider objects and runs the database operations for one
 * category. The static builders read active or obsolete categories through SqlMaterialCategory and
 * pass each to BuildMatCatProvider. That method picks a concrete subclass, first by the category's
 * fixed key Id and otherwise, for user-defined categories, by ShapeType; categories it skips are
 * dropped. An instance keeps its connection and category for its lifetime. Update and Delete need
 * a transaction that is a TransactionProvider, while design regions and application category ids
 * are read over the stored connection. Subclasses supply GetMaterials.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	/// <summary>
	/// MaterialCategory provider.
	/// </summary>
	internal abstract class MaterialCategoryProvider : IMaterialCategoryProvider
	{
		/// <summary>
		/// Connection used for reads made outside a transaction, such as design regions and
		/// application category ids; it is also passed to aggregate product queries alongside the
		/// transaction.
		/// </summary>
		private readonly Connection _connection;
		/// <summary>
		/// The category this provider was built for; it is readonly, so a change produces a new
		/// provider rather than altering this one.
		/// </summary>
		private readonly MaterialCategory _materialCategory;
		/// <summary>
		/// Cache behind ApplicationCategoryIds; it is null until the first read, then holds the
		/// materialized array.
		/// </summary>
		private IEnumerable<Guid> _idApplicationCategoryList;

		/// <summary>
		/// Each concrete category provider decides how its materials are loaded for the given
		/// transaction.
		/// </summary>
		public abstract IEnumerable<IMaterialProvider> GetMaterials(ITransactionProvider transaction);

		public Guid Id
		{
			get { return _materialCategory.Id; }
		}

		public Connection Connection
		{
			get { return _connection; }
		}

		public MaterialCategory MaterialCategory
		{
			get { return _materialCategory; }
		}

		/// <summary>
		/// Loaded on first access with one query by this category's Id and kept afterwards, so
		/// later database changes to these links are not seen through this instance.
		/// </summary>
		public IEnumerable<Guid> ApplicationCategoryIds
		{
			get
			{
				// ToArray runs the query once here, so enumerating the property again does not go
				// back to the database. An empty result is cached as an empty array and is not
				// queried again.
				if (_idApplicationCategoryList == null)
				    _idApplicationCategoryList = SqlApplicationCategory.SelectByMaterialCategory(_connection, Id).ToArray();
				return _idApplicationCategoryList;
			}
		}

		/// <summary>
		/// Creates a MaterialCategoryProvider.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="materialCategory">The MaterialCategory.</param>
		public MaterialCategoryProvider(Connection connection, MaterialCategory materialCategory)
		{
			_connection = connection;
			_materialCategory = materialCategory;
		}
		

		#region IMaterialCategoryProvider Members

		/// <summary>
		/// Returns this unchanged when Same reports no difference, so no database write happens.
		/// Otherwise it updates the row keyed by this provider's Id and builds a new provider from
		/// the new values.
		/// </summary>
		public IMaterialCategoryProvider Update( ITransactionProvider itransaction, MaterialCategory materialCategory )
		{
			if (_materialCategory.Same(materialCategory))
				return this;

			// Throws InvalidCastException if the caller passes an ITransactionProvider that is not
			// a TransactionProvider.
			var transaction = (TransactionProvider)itransaction;
			SqlMaterialCategory.Update(transaction, Id, materialCategory);
			// BuildMatCatProvider picks the new provider's subclass from the new category's Id and
			// ShapeType, using the transaction's connection. The same rules as the bulk builders
			// apply, including a null result for categories that method skips.
			return BuildMatCatProvider(transaction.Connection, materialCategory);
		}

		/// <summary>
		/// Calls SqlMaterialCategory.Obsolete with this Id instead of a delete, so the category row
		/// is marked rather than removed.
		/// </summary>
		public void Delete( ITransactionProvider itransaction, IMaterialCategoryProvider self)
		{
			var transaction = (TransactionProvider) itransaction;
			SqlMaterialCategory.Obsolete(transaction, Id);
		}

		/// <summary>
		/// Reads the design regions for this category over the stored connection, not within a
		/// transaction.
		/// </summary>
		public DesignRegionLookup GetDesignRegions()
		{
			return SqlMaterialCategory.GetDesignRegions(_connection, Id);
		}

		/// <summary>
		/// Needs a TransactionProvider as well as the stored connection; both are handed to
		/// SqlAggregateProduct.SelectAll together with this category's Id.
		/// </summary>
		public List<IAggregateProductProvider> GetAggregateProducts( ITransactionProvider transaction )
		{
			return SqlAggregateProduct.SelectAll((TransactionProvider)transaction, _connection, Id);
		}

		/// <summary>
		/// Inserts the product within the transaction and wraps the same item in a provider bound
		/// to the transaction's connection; the item is not read back from the database.
		/// </summary>
		public IAggregateProductProvider InsertAggregateProduct( ITransactionProvider itransaction, AggregateProduct item )
		{
			var transaction = (TransactionProvider)itransaction;
			SqlAggregateProduct.Insert(transaction, item);
			return new AggregateProductProvider(transaction.Connection, item);
		}

		#endregion

		#region Static

	    /// <summary>
	    /// Category Id that BuildMatCatProvider maps to null, so the builders leave it out of their
	    /// lists.
	    /// </summary>
	    private static readonly Guid _skipAggregateTypeId = new Guid("3EF7DA5E-625A-4D19-B67B-A12B3B905C7E");
        
        /// <summary>
        /// Builds providers for every category SelectActive returns, in that order. Categories that
        /// BuildMatCatProvider maps to null are left out, so the list can be shorter than the query
        /// result; it is empty when nothing is returned.
        /// </summary>
        internal static List<IMaterialCategoryProvider> BuildActiveMatCatProviders(TransactionProvider transaction,
            Connection connection)
        {
            var list = new List<IMaterialCategoryProvider>();
            foreach (MaterialCategory matCat in SqlMaterialCategory.SelectActive(transaction, connection))
            {
                IMaterialCategoryProvider provider = BuildMatCatProvider(connection, matCat);
                if (provider != null)
                    list.Add(provider);
            }
            return list;
        }

        /// <summary>
        /// Works like BuildActiveMatCatProviders but over SelectObsolete; nulls from
        /// BuildMatCatProvider are dropped the same way.
        /// </summary>
        internal static List<IMaterialCategoryProvider> BuildObsoleteMatCatProviders(TransactionProvider transaction,
            Connection connection)
        {
            var list = new List<IMaterialCategoryProvider>();
            foreach (MaterialCategory matCat in SqlMaterialCategory.SelectObsolete(transaction, connection))
            {
                IMaterialCategoryProvider provider = BuildMatCatProvider(connection, matCat);
                if (provider != null)
                    list.Add(provider);
            }
            return list;
        }

        /// <summary>
        /// Chooses the subclass in three stages: an exact match of matCat.Id against the
        /// MaterialCategoryKey ids, then the skip id, then either the predefined rule or, for
        /// user-defined categories, ShapeType. Id checks come first, so a known key Id gets its
        /// fixed provider whatever its ShapeType or IsPredefined flag. For example, a user-defined
        /// category matching no key with ShapeType Flat gets a UDMSheetCategoryProvider, and one
        /// with ShapeType NotDefined gets a GenericMaterialCategoryProvider. Any other ShapeType
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        internal static IMaterialCategoryProvider BuildMatCatProvider(Connection connection, MaterialCategory matCat)
        {
            IMaterialCategoryProvider provider;
            // Several key ids share one provider class. ConstructaBeam, FlitchBeam, Ganglam and
            // RectangularEWP map to RectangularEWPCategoryProvider. Profile, Timber, TimberOddSize
            // and TimberUDM map to TimberCategoryProvider. Speedbrace and WallBracing map to
            // WallBracingCategoryProvider, and WallTies and AngleAndStrap map to
            // AngleAndStrapCategoryProvider. The chain stops at the first equal id.
            if (matCat.Id == MaterialCategoryKey.AngleAndStrapTypeId)
                provider = new AngleAndStrapCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.BearingPlateWasherTypeId)
                provider = new BearingPlateWasherCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.BottomPlatePackerTypeId)
                provider = new BottomPlatePackerCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.CinchNutTypeId)
                provider = new CinchNutCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.ColumnCapAndBaseTypeId)
                provider = new ColumnCapAndBaseCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.ConcreteAndMasonryTypeId)
                provider = new ConcreteAndMasonryCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.CapAndPostTypeId)
                provider = new CapAndPostCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.ConstructaBeamTypeId)
                provider = new RectangularEWPCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.EliminatorTypeId)
                provider = new EliminatorCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.EndCapTypeId)
                provider = new EndCapCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.FastenerTypeId)
                provider = new FastenerCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.FlitchBeamTypeId)
                provider = new RectangularEWPCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.GanglamTypeId)
                provider = new RectangularEWPCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.GeneralHardwareTypeId)
                provider = new GeneralHardwareCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.HangerTypeId)
                provider = new HangerCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.HangerAssemblyTypeId)
                provider = new HangerAssemblyCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.HoldownTypeId)
                provider = new HoldownCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.InsulationTypeId)
                provider = new InsulationCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.IShapeEWPTypeId)
                provider = new IShapeEWPCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.JoistBoxTypeId)
                provider = new JoistBoxCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.MetalBridgingTypeId)
                provider = new MetalBridgingCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.MetalWebTypeId)
                provider = new MetalWebCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.MomentFrameTypeId)
                provider = new MomentFrameCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.NailPlateTypeId)
                provider = new NailPlateCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.PlateTypeId)
                provider = new PlateCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.ProfileTypeId)
                provider = new TimberCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.RectangularEWPTypeId)
                provider = new RectangularEWPCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.RodCouplerTypeId)
                provider = new RodCouplerCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.RolledStripBracingTypeId)
                provider = new RolledStripBracingCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.RollTypeId)
                provider = new RollCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.ShearPanelTypeId)
                provider = new ShearPanelCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.SheetTypeId)
                provider = new SheetCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.SpeedbraceTypeId)
                provider = new WallBracingCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.StabilizerTypeId)
                provider = new StabilizerCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.SteelBeamTypeId)
                provider = new SteelBeamCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.ThreadedRodTypeId)
                provider = new ThreadedRodCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.TimberTypeId)
                provider = new TimberCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.TimberOddSizeTypeId)
                provider = new TimberCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.TimberUDMTypeId)
                provider = new TimberCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.TrussAndRafterTiedownTypeId)
                provider = new TrussAndRafterTiedownCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.WallBracingTypeId)
                provider = new WallBracingCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.AssemblyWallStripBracingTypeId)
                provider = new AssemblyWallStripBracingCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.WallTiesTypeId)
                provider = new AngleAndStrapCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.HybridTypeId)
                provider = new HybridCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.OddSizeTypeId)
                provider = new OddSizeCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.UDMCShapeTypeId)
                provider = new UDMCShapeCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.UDMTShapeTypeId)
                provider = new UDMTShapeCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.UDMReceptacleTypeId)
                provider = new UDMReceptacleCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.UDMFastenerTypeId)
                provider = new UDMFastenerCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.UDMInsulationTypeId)
                provider = new UDMInsulationCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.UDMIShapeTypeId)
                provider = new UDMIShapeCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.UDMRectangularTypeId)
                provider = new UDMRectangularCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.UDMSheetTypeId)
                provider = new UDMSheetCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.UDMStripBracingTypeId)
                provider = new UDMStripBracingCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.SteelHeaderTypeId)
                provider = new SteelHeaderCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.ShearWallWoodTypeId)
                provider = new ShearWallWoodCategoryProvider(connection, matCat);
            else if (matCat.Id == MaterialCategoryKey.DiaphragmAssemblyTypeId)
                provider = new DiaphragmAssemblyCategoryProvider(connection, matCat);
            else if (matCat.Id == _skipAggregateTypeId)
                provider = null;
            else
                if (matCat.IsPredefined)
                {
                    // A predefined category whose Id is not among the keys above gets a
                    // UDMStripBracingCategoryProvider only for this one id. Every other such
                    // predefined category yields null and is dropped by the builders.
                    if (matCat.Id == new Guid("BE3839F9-24FA-4283-8832-37BB5D098FD8"))
                        provider = new UDMStripBracingCategoryProvider(connection, matCat);
                    else
                        provider = null;
                }
                else
                    if (matCat.ShapeType == ShapeType.Composite)
                        provider = new CompositeMaterialCategoryProvider(connection, matCat);
                    else if (matCat.ShapeType == ShapeType.CShape)
                        provider = new UDMCShapeCategoryProvider(connection, matCat);
                    else if (matCat.ShapeType == ShapeType.TShape)
                        provider = new UDMTShapeCategoryProvider(connection, matCat);
                    else if (matCat.ShapeType == ShapeType.Receptacle)
                        provider = new UDMReceptacleCategoryProvider(connection, matCat);
                    else if (matCat.ShapeType == ShapeType.Fastener)
                        provider = new UDMFastenerCategoryProvider(connection, matCat);
                    else if (matCat.ShapeType == ShapeType.Insulation)
                        provider = new UDMInsulationCategoryProvider(connection, matCat);
                    else if (matCat.ShapeType == ShapeType.IShape)
                        provider = new UDMIShapeCategoryProvider(connection, matCat);
                    else if (matCat.ShapeType == ShapeType.Rectangular)
                        provider = new UDMRectangularCategoryProvider(connection, matCat);
                    else if (matCat.ShapeType == ShapeType.Flat)
                        provider = new UDMSheetCategoryProvider(connection, matCat);
                    else if (matCat.ShapeType == ShapeType.Strip)
                        provider = new UDMStripBracingCategoryProvider(connection, matCat);
                    else if (matCat.ShapeType == ShapeType.NotDefined)
                        provider = new GenericMaterialCategoryProvider(connection, matCat);
                    else
                        throw new ArgumentOutOfRangeException(
                            string.Format("Expecting a user defined material category with an undefined shape but encountered {0}.", matCat.ShapeType));
            // A null here comes from the skip id or from an unlisted predefined category; every
            // other path has either assigned a provider or thrown.
            return provider;
        }

		#endregion
	}
}
