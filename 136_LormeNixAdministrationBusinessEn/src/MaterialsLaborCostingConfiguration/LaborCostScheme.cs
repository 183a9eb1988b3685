/*
 * Represents a labor cost scheme in a configuration block: a name, a description and a note, an
 * ordered list of LaborCostSchemeCategory links to labor cost categories, and the facilities the
 * scheme applies to. The four product getters share one helper, which filters the category links
 * by the product category of each linked LaborCostCategory. Outside code edits the categories
 * through CostSchemeCategoriesCollection. The facility list can be changed only inside this
 * assembly and is otherwise exposed read-only.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Extensions;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	[Serializable]
	[PersistentlySerializable]
	public class LaborCostScheme : CacheableEntity, IConfigurationBlockItem, IShallowLoadable
	{
		#region Fields
		private string _name;
		private string _description;
		private Guid _blockId;
		private string _note;
		[Associate("_blockId", true)]
		private IConfigurationBlock _block;
		private OrderedEntityCollection<LaborCostSchemeCategory> _costSchemeCategoriesCollection;
		private EntityCollection<LaborCostSchemeFacility> _costSchemeFacilities; // Facilities that this scheme applies to.
		private bool _shallowLoaded;
		#endregion

		#region Getters
		public ReadOnlyObservableCollection<LaborCostSchemeCategory> CostSchemeCategoriesForRoof
		{
			// Each of these four getters runs the filter again on every read and returns a new
			// collection.
			get { return GetCostSchemeCategoriesFor(CostProductCategoryEnum.RoofTrusses); }
		}
		public ReadOnlyObservableCollection<LaborCostSchemeCategory> CostSchemeCategoriesForFloor
		{
			get { return GetCostSchemeCategoriesFor(CostProductCategoryEnum.FloorTrusses); }
		}
		public ReadOnlyObservableCollection<LaborCostSchemeCategory> CostSchemeCategoriesForPanel
		{
			get { return GetCostSchemeCategoriesFor(CostProductCategoryEnum.WallPanels); }
		}
		public ReadOnlyObservableCollection<LaborCostSchemeCategory> CostSchemeCategoriesForManufactured
		{
			get { return GetCostSchemeCategoriesFor(CostProductCategoryEnum.ManufacturedItems); }
		}
		/// <summary>
		/// Callers get a read-only wrapper over the facility list, and adding or removing
		/// facilities goes through the internal LaborCostSchemeFacilitiesCollection.
		/// </summary>
		public IReadOnlyList<LaborCostSchemeFacility> LaborCostSchemeFacilities { get { return new ReadOnlyObservableCollection<LaborCostSchemeFacility>(_costSchemeFacilities); } }
		#endregion

		#region Accessors
		public String Name
		{
			get { return _name; }
			set { SetString(ref _name, value, true); }
		}
		public String Description
		{
			get { return _description; }
			set { Set(ref _description, value); }
		}
		public String Note
		{
			get { return _note; }
			set { Set(ref _note, value); }
		}
		public Guid ConfigurationBlockId
		{
			get { return _blockId; }
			set { Set(ref _blockId, value); }
		}
		[Parent]
		public IConfigurationBlock ConfigurationBlock
		{
			get { return _block; }
			// The setter is internal, so only code in this assembly can attach the scheme to a
			// block, and it does not change ConfigurationBlockId.
			internal set { Set(ref _block, value); }
		}

		public bool ShallowLoaded
		{
			get { return _shallowLoaded; }
			// Unlike the other accessors, this setter raises no change notification.
			set { _shallowLoaded = value; }
		}
		#endregion

		#region Constructors & Construction Helpers
		public LaborCostScheme()
		{
			_costSchemeCategoriesCollection = new OrderedEntityCollection<LaborCostSchemeCategory>();
			_costSchemeFacilities = new EntityCollection<LaborCostSchemeFacility>();
		}
		public LaborCostScheme(Guid id)
			:this()
		{
			// The constructors chain from the full one through this one to the parameterless one,
			// so both collections always exist.
			_id = id;
		}
		public LaborCostScheme(Guid id, String name, String description, String note, Guid blockId, SqlBinary timeStamp)
			:this(id)
		{
			_name = name;
			_description = description;
			_note = note;
			_blockId = blockId;
			TimeStamp = timeStamp;
		}
		#endregion

		#region Collection Property Accessors
		public OrderedEntityCollection<LaborCostSchemeCategory> CostSchemeCategoriesCollection
		{
			get { return _costSchemeCategoriesCollection; }
		}
		internal EntityCollection<LaborCostSchemeFacility> LaborCostSchemeFacilitiesCollection
		{
			get { return _costSchemeFacilities; }
		}
		#endregion

		#region Overrides
		public override string ToString()
		{
			// Returns the name unchanged, which is null when no name was given.
			return _name;
		}
		#endregion

		#region Private Helper Methods
		private ReadOnlyObservableCollection<LaborCostSchemeCategory> GetCostSchemeCategoriesFor(CostProductCategoryEnum category)
		{
			// Every link must have its LaborCostCategory loaded, because the filter reads its
			// ProductCategory and a null reference there throws NullReferenceException. Links
			// whose category matches are wrapped in a new EntityCollection and then in a read-only
			// view.
			return new ReadOnlyObservableCollection<LaborCostSchemeCategory>
			(
				new EntityCollection<LaborCostSchemeCategory>
				(
					_costSchemeCategoriesCollection.Where(c => c.LaborCostCategory.ProductCategory == category)
				)
			);
		}
		#endregion
	}
}
