/*
 * Represents one group in the variables tree, either an order transaction or a structure under
 * one, together with its variable values. The constructor keeps the passed values as the baseline
 * and exposes clones as the editable collection. Formula values on the clones are computed with
 * calculators obtained for the parent. CreateVariableValues adds values for new constants to that
 * collection, and GetVariableValueChanges diffs it against the baseline for saving.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Dialogs.ManageVariables
{
	public class VariableValueNode : ObservableObject
	{
        private readonly LormeNix.Common.SyncService.IAdminSyncManager _syncManager;

        private BaseEntity _parent;
        private string _reference;
        private IEnumerable<IDynamicPropertyCalculator> _dynamicPropertyCalculators;
        private ObservableCollection<VariableValue> _variableValues;
        private readonly IEnumerable<VariableValue> _originalVariableValues;
        
		/// <summary>
		/// Throws when orderTransaction is null. A structure makes the node structure-level, named
		/// with the transaction reference, a colon and space, then the structure's
		/// ReferenceAndName. Without a structure, the transaction itself is the parent.
		/// </summary>
		public VariableValueNode (OrderTransaction orderTransaction, Structure structure, IEnumerable<VariableValue> variables , LormeNix.Common.SyncService.IAdminSyncManager syncManager)
		{
			if (orderTransaction == null)
				throw new ArgumentException ("orderTransaction");

			if (structure != null)
			{
				_parent = structure;
				_reference = orderTransaction.Reference + ": " + structure.ReferenceAndName;
                _dynamicPropertyCalculators = new DynamicPropertyCalculatorProvider().GetCalculators(structure);
            }
			else
			{
				_parent = orderTransaction;
	            _reference = orderTransaction.Reference;
                _dynamicPropertyCalculators = new DynamicPropertyCalculatorProvider().GetCalculators(orderTransaction);
            }

            _syncManager = syncManager;

            // The calculators are already set at this point, which CreateClonedCollection needs
            // for formula values. The passed enumerable stays as the diff baseline while edits go
            // to the clones.
            _originalVariableValues = variables;
            _variableValues = CreateClonedCollection(variables);
		}
        
        #region Properties

        public BaseEntity Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public string Name
        {
            get { return _reference; }
            set { _reference = value; }
        }

        public ObservableCollection<VariableValue> VariableValues
        {
            get { return _variableValues; }
            set { _variableValues = value; }
        }

		/// <summary>
		/// Any parent that is not an OrderTransaction is reported as a structure.
		/// </summary>
		public string Level
		{
			get { return _parent is OrderTransaction ? Resource.OrderTransaction_TypeName : Resource.Structure_TypeName; }
		}

        #endregion

        /// <summary>
        /// For each constant not yet in the collection by ConstantId, adds a new value owned by
        /// this node's parent at its level, reading only the entry's Constant. Formula values are
        /// computed at once from the constant's SystemDefaultId, which must have a value.
        /// </summary>
        public void CreateVariableValues(IEnumerable<VariableValue> values)
        {
            foreach (VariableValue value in values)
            {
                if (!_variableValues.Any(v => v.ConstantId == value.ConstantId))
                {
                    VariableValue vv = VariableValueManagerBC.CreateVariableValue(_parent.Id, _parent.DatabaseId.Value, _parent is OrderTransaction ? ApplyToLevel.OrderTransaction : ApplyToLevel.Structure, value.Constant);

                    if (vv.Constant.DataType == DataType.Formula)
                        DataTypeEntityUtilities.CalculateFormulaValue(vv, vv.Constant.SystemDefaultId.Value, _dynamicPropertyCalculators);

                    _variableValues.Add(vv);
                }
            }
        }

        public ChangedEntity[] GetVariableValueChanges()
        {
            // Compares the baseline with the current collection through the VariableValue entity
            // cache, giving the ChangedEntity array that DoSave passes to UpdateChanges.
            return ManagerBCHelper.GetChanges(new EntityCollection<VariableValue>(_originalVariableValues), new EntityCollection<VariableValue>(_variableValues), EntityCacheFactory.Instance.GetCache<VariableValue>());
        }

        /// <summary>
        /// Returns an empty collection for null input. The formula check reads the original's
        /// constant, while the calculation runs on the clone.
        /// </summary>
        private ObservableCollection<VariableValue> CreateClonedCollection(IEnumerable<VariableValue> original)
        {
            ObservableCollection<VariableValue> clonedCollection = new ObservableCollection<VariableValue>();

            if (original != null)
            {
                foreach (VariableValue vv in original)
                {
                    VariableValue clonedVariableValue = (VariableValue)vv.Clone();
                    if (vv.Constant.DataType == DataType.Formula)
                        DataTypeEntityUtilities.CalculateFormulaValue(clonedVariableValue, clonedVariableValue.Constant.SystemDefaultId.Value, _dynamicPropertyCalculators);

                    clonedCollection.Add(clonedVariableValue);
                }
            }

            return clonedCollection;
        }
	}
}
