/*
 * Holds one condition row for a labor cost setup. The row has a left-hand entity reference, a
 * right-hand value string, opening and closing parenthesis strings, a criteria code, an operand
 * code and a position in an ordered list. It can be tied to a labor cost category and a labor cost
 * calculation by nullable ids. Most setters raise a change notification only when the value
 * actually changes. The left-hand object and its id are kept in step, and changing the left-hand
 * type drops the current object. ResolveDependencies remaps the nullable links when an entity is
 * copied.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
    [Serializable]
    [PersistentlySerializable]
    public class ConditionBuilder : BaseEntity, IOrderable
    {
        #region Private fields

        /// <summary>
        /// Public so listeners can compare against this name instead of repeating the literal that
        /// the VariableLeft setter raises.
        /// </summary>
        public const string VariableLeftPropertyName = "VariableLeft";

        /// <summary>
        /// Keeps its last value when VariableLeft is set to null, so the id can outlive the loaded
        /// object.
        /// </summary>
        private Guid _variableLeftID;
        /// <summary>
        /// The Associate attribute names _variableLeftID as the id field paired with this
        /// reference.
        /// </summary>
        [Associate("_variableLeftID")]
        private BaseEntity _variableLeft;
        /// <summary>
        /// Changing this through VariableLeftType discards the current left-hand entity.
        /// </summary>
        private ComponentDataType _variableLeftType;

        private string _variableRight;
        private string _parenthesisLeft;
        private string _parenthesisRight;
        private CriteriaType _criteria;
        private OperandType _operand;
        private int _itemOrder;
        /// <summary>
        /// Null means the condition has no category link; ResolveDependencies remaps it only when
        /// it has a value.
        /// </summary>
        private Guid? _laborCostCategoriesID = null;
        /// <summary>
        /// Null means no calculation link; it is remapped on copy only when it holds a value.
        /// </summary>
        private Guid? _laborCostCalculationsID = null;

        private CalculationType _componentDetailOutputType;
        /// <summary>
        /// Also written by the full constructor, where it comes from stored data.
        /// </summary>
        private bool _isAttributeCondition;
        private Guid? _filterValueId;
        #endregion Private fields

        #region Public properties
        private string _outputDataType;
        public string OutputDataType
        {
            get
            {
                return _outputDataType;
            }
            set
            {
                _outputDataType = value;
            }
        }
        public Guid VariableLeftID
        {
            get { return _variableLeftID; }
            set
            {
                // The equality guard stops a repeated assignment from raising a second
                // notification.
                if (_variableLeftID != value)
                {
                    _variableLeftID = value;
                    OnPropertyChanged("VariableLeftID");
                }
            }
        }

        public BaseEntity VariableLeft
        {
            get { return _variableLeft; }
            set
            {
                if (_variableLeft != value)
                {
                    _variableLeft = value;
                    // Only a non-null entity updates the id, so assigning null leaves
                    // VariableLeftID at its previous Guid.
                    if (_variableLeft != null)
                    {
                        // Goes through the property, so VariableLeftID's change is raised before
                        // VariableLeft's own.
                        VariableLeftID = _variableLeft.Id;
                    }
                    OnPropertyChanged(VariableLeftPropertyName);
                }
            }
        }

        public ComponentDataType VariableLeftType
        {
            get { return _variableLeftType; }
            set
            {
                if (_variableLeftType != value)
                {
                    _variableLeftType = value;
                    // The type change is raised first, then the entity is cleared, which raises
                    // VariableLeft only if an entity was set.
                    OnPropertyChanged("VariableLeftType");
                    VariableLeft = null;
                }
            }
        }

        public CalculationType ComponentDetailOutputType
        {
            get { return _componentDetailOutputType; }
            set
            {
                if (_componentDetailOutputType != value)
                {
                    _componentDetailOutputType = value;
                    // The change is raised under this property's own name.
                    OnPropertyChanged("ComponentDetailOutputType");
                }
            }
        }

        public Guid? LaborCostCalculationsID
        {
            get
            {
                return _laborCostCalculationsID;
            }
            set
            {
                if (_laborCostCalculationsID != value)
                {
                    _laborCostCalculationsID = value;
                    OnPropertyChanged("LaborCostCalculationsID");
                }
            }
        }

        public Guid? LaborCostCategoriesID
        {
            get
            {
                return _laborCostCategoriesID;
            }
            set
            {
                if (_laborCostCategoriesID != value)
                {
                    _laborCostCategoriesID = value;
                    OnPropertyChanged("LaborCostCategoriesID");
                }
            }
        }

        public string VariableRight
        {
            get { return _variableRight; }
            set
            {
                if (_variableRight != value)
                {
                    _variableRight = value;
                    OnPropertyChanged("VariableRight");
                }
            }
        }

        public string ParenthesisLeft
        {
            get { return _parenthesisLeft; }
            set
            {
                if (_parenthesisLeft != value)
                {
                    _parenthesisLeft = value;
                    OnPropertyChanged("ParenthesisLeft");
                }
            }
        }

        public string ParenthesisRight
        {
            get { return _parenthesisRight; }
            set
            {
                if (_parenthesisRight != value)
                {
                    _parenthesisRight = value;
                    OnPropertyChanged("ParenthesisRight");
                }
            }
        }

        public CriteriaType Criteria
        {
            get { return _criteria; }
            set
            {
                if (_criteria != value)
                {
                    _criteria = value;
                    OnPropertyChanged("Criteria");
                }
            }
        }

        public OperandType Operand
        {
            get { return _operand; }
            set
            {
                if (_operand != value)
                {
                    _operand = value;
                    OnPropertyChanged("Operand");
                }
            }
        }

        public bool IsAttributeCondition
        {
            get { return _isAttributeCondition; }
            // Assigns without raising a change notification, unlike most setters here.
            set { _isAttributeCondition = value; }
        }

        ///<summary>
        ///Id of the ListItemValue which is stored in the TableLookup Model
        ///This property will be used to store the id of the equipment with which an attribute should match on the Filter Page
        ///</summary>
        public Guid? FilterValueId
        {
            get { return _filterValueId; }
            set { Set(ref _filterValueId, value); }
        }
        #endregion Public properties

        #region Constructors

        public ConditionBuilder()
        {
        }

        public ConditionBuilder(Guid id)
            : base(id)
        {
        }

        /// <summary>
        /// Builds the entity from stored values, taking enum codes as bytes. A byte with no
        /// matching enum member still casts, giving an unnamed enum value.
        /// </summary>
        public ConditionBuilder(Guid id, Guid variableLeftID, byte variableLeftType, byte calculationInputType, string variableRight,
            string parenthesisLeft, string parenthesisRight, byte criteria, byte operand, int listOrder, Guid? laborCostCategoriesID,
            Guid? laborCostCalculationsID, bool isAttributeCondition, Guid? filterValueId, System.Data.SqlTypes.SqlBinary timeStamp)
            : this(id)
        {
            // Fields are written directly, so loading raises no change notifications and
            // VariableLeftType's clearing of VariableLeft does not run.
            _variableLeftID = variableLeftID;
            _variableLeftType = (ComponentDataType)variableLeftType;
            _componentDetailOutputType = (CalculationType)calculationInputType;
            _variableRight = variableRight;
            _parenthesisLeft = parenthesisLeft;
            _parenthesisRight = parenthesisRight;
            _criteria = (CriteriaType)criteria;
            _operand = (OperandType)operand;
            _itemOrder = listOrder;
            _laborCostCategoriesID = laborCostCategoriesID;
            _laborCostCalculationsID = laborCostCalculationsID;
            _isAttributeCondition = isAttributeCondition;
            _filterValueId = filterValueId;
            // The row version from storage is handed to the base class property.
            TimeStamp = timeStamp;
        }

        #endregion

        #region IOrderable Members

        /// <summary>
        /// Order in which this instance should appear in an ordered collection
        /// </summary>
        public int ItemOrder
        {
            get { return _itemOrder; }
            set
            {
                // Only a real change of position is raised, so reordering code can reassign all
                // orders cheaply.
                if (_itemOrder != value)
                {
                    _itemOrder = value;
                    OnPropertyChanged("ItemOrder");
                }
            }
        }

        #endregion

        #region AbstractEntity Members

        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {            
            // The base class handles its own fields first; the two nullable links are remapped
            // afterwards.
            base.ResolveDependencies(copy, idDictionary);

            // Callers must pass a ConditionBuilder, otherwise this cast throws
            // InvalidCastException.
            ConditionBuilder cb = (ConditionBuilder)copy;

            // An id absent from the map makes the IDictionary indexer throw KeyNotFoundException,
            // so every linked category must already be mapped.
            if (_laborCostCategoriesID != null)
                cb._laborCostCategoriesID = idDictionary[_laborCostCategoriesID.Value];

            // The same rule holds for the calculation link: it must be present in the map whenever
            // it is set.
            if (_laborCostCalculationsID != null)
                cb._laborCostCalculationsID = idDictionary[_laborCostCalculationsID.Value];
        }

        #endregion

    }
}
