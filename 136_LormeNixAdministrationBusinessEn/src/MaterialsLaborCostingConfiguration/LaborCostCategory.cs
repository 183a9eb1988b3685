/*
 * Represents a labor cost category in a configuration block: a name, a description, a product
 * category and an override flag, plus ordered lists of labor cost calculations and conditions. The
 * scalar setters raise a change notification only when the value differs. GetCopy makes a deep
 * copy. It first copies every calculation and condition, then points any references among them, or
 * to the category itself, at the new objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	[Serializable]
	[PersistentlySerializable]
	public class LaborCostCategory : CacheableEntity, IConfigurationBlockItem
	{
		private string _name;
		private string _description;
		private Guid _configurationBlockId;

		[Associate("_configurationBlockId", true)]
		private IConfigurationBlock _configurationBlock;

		private CostProductCategoryEnum _productCategory;
		private bool _isOverridePreviousCalculations;

		private OrderedEntityCollection<LaborCostCalculation> _laborCostCalculations;
		private OrderedEntityCollection<ConditionBuilder> _conditions;

		public LaborCostCategory()
		{
			// Both collections are created here, and the full constructor chains to this one, so
			// neither is ever null after construction.
			_laborCostCalculations = new OrderedEntityCollection<LaborCostCalculation>();
			_conditions = new OrderedEntityCollection<ConditionBuilder>();
		}

		public LaborCostCategory(Guid id, String name, String description, Guid blockId, CostProductCategoryEnum productCategory, bool isOverWritePreviousCalculations, SqlBinary timeStamp)
			:this()
		{
			_id = id;
			_name = name;
			_description = description;
			_configurationBlockId = blockId;
			_productCategory = productCategory;
			_isOverridePreviousCalculations = isOverWritePreviousCalculations;
			TimeStamp = timeStamp;
		}

		public string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		public string Description
		{
			get { return _description; }
			set
			{
				if (_description != value)
				{
					_description = value;
					OnPropertyChanged("Description");
				}
			}
		}

		public Guid ConfigurationBlockId
		{
			get { return _configurationBlockId; }
			set
			{
				if (_configurationBlockId != value)
				{
					_configurationBlockId = value;
					OnPropertyChanged("ConfigurationBlockId");
				}
			}
		}

		[Parent]
		public IConfigurationBlock ConfigurationBlock
		{
			get { return _configurationBlock; }
			// Assigning the block does not update ConfigurationBlockId, so the reference and the
			// id are set independently.
			set
			{
				if (_configurationBlock != value)
				{
					_configurationBlock = value;
					OnPropertyChangedWithNoChangeType("ConfigurationBlock");
				}
			}
		}

		public CostProductCategoryEnum ProductCategory
		{
			get { return _productCategory; }
			set {
				if (_productCategory != value) {
					_productCategory = value;
					OnPropertyChanged("ProductCategory");
                }
			}
		}

		public bool IsOverWritePreviousCalculations
		{
			get { return _isOverridePreviousCalculations; }
			set {
				if (_isOverridePreviousCalculations != value)
				{
					_isOverridePreviousCalculations = value;
					OnPropertyChanged("IsOverWritePreviousCalculations");
				}
			}
		}

		public ReadOnlyObservableCollection<LaborCostCalculation> LaborCostCalculations
		{
			// Each read returns a new read-only wrapper over the live collection. Changes made
			// through LaborCostCalculationsCollection show through, but callers cannot add or
			// remove items here.
			get { return new ReadOnlyObservableCollection<LaborCostCalculation>(_laborCostCalculations); }
		}

		public OrderedEntityCollection<LaborCostCalculation> LaborCostCalculationsCollection
		{
			get { return _laborCostCalculations; }
		}

		public ReadOnlyObservableCollection<ConditionBuilder> Conditions
		{
			get { return new ReadOnlyObservableCollection<ConditionBuilder>(_conditions); }
		}

		public OrderedEntityCollection<ConditionBuilder> ConditionsCollection
		{
			get { return _conditions; }
		}

		public override object GetCopy(IDictionary<Guid, Guid> idDictionary)
		{
			// The base copy supplies the new object, and its two collections are replaced below
			// with collections of per-item copies.
			LaborCostCategory category = (LaborCostCategory) base.GetCopy(idDictionary);
			var newDict = idDictionary;
			category._laborCostCalculations =
				new OrderedEntityCollection<LaborCostCalculation>(
					_laborCostCalculations.Select(lcc => (LaborCostCalculation)lcc.GetCopy(newDict)).ToArray()
				);
			category._conditions = new OrderedEntityCollection<ConditionBuilder>(_conditions.Select(cb =>  (ConditionBuilder)cb.GetCopy(idDictionary)).ToArray());

			// Relinking runs only after every calculation has been copied, because idDictionary
			// maps an original Id to the Id of its copy, and First then finds that copy in the new
			// list. For example, if calculation A refers to calculation B, idDictionary[B.Id]
			// gives the Id of B's copy, and that copy becomes the ComponentData of A's copy. A
			// missing key throws KeyNotFoundException, and a missing match throws
			// InvalidOperationException.
			foreach (LaborCostCalculation lcc in category._laborCostCalculations) {
				if (lcc.ComponentDataType == ComponentDataType.LaborCostCalculation && lcc.ComponentDataId != null) {
					Guid laborCostCalculationId = idDictionary[(Guid)lcc.ComponentDataId];
					lcc.ComponentData = category._laborCostCalculations.First(l => l.Id == laborCostCalculationId);
				}
				// A calculation that points at the source category, found by comparing with this
				// object's Id, is redirected to the new category.
				if (lcc.ComponentDataType == ComponentDataType.LaborCostCategory && lcc.ComponentDataId == base.Id) {
					lcc.ComponentData = category;
				}

				// Conditions nested inside each calculation are relinked the same way, using their
				// left-hand variable.
				foreach (ConditionBuilder cb in lcc.Conditions) {
					if (cb.VariableLeftType == ComponentDataType.LaborCostCalculation) {
						Guid calculationId = idDictionary[cb.VariableLeftID];
						cb.VariableLeft = category._laborCostCalculations.First(l => l.Id == calculationId);
					}
					if (cb.VariableLeftType == ComponentDataType.LaborCostCategory && cb.VariableLeftID == base.Id) {
						cb.VariableLeft = category;
					}
				}
			}
			// The category's own conditions are relinked the same way, so a condition that tests a
			// calculation or the category itself refers to the copy rather than the source.
			foreach (ConditionBuilder cb in category._conditions) {
				if (cb.VariableLeftType == ComponentDataType.LaborCostCalculation) {
					Guid calculationId = idDictionary[cb.VariableLeftID];
					cb.VariableLeft = category._laborCostCalculations.First(l => l.Id == calculationId);
				}
				if (cb.VariableLeftType == ComponentDataType.LaborCostCategory && cb.VariableLeftID == base.Id) {
					cb.VariableLeft = category;
				}
			}
			return category;
		}
	}
}
