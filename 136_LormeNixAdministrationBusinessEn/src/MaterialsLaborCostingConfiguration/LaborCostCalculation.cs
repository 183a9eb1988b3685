/*
 * Describes one labor cost calculation step. It covers the component data it reads, an optional
 * distribution mapping, a factor and how it is applied, and the labor rate. The rate is either a
 * typed value or a constant. It also covers work type, cost level, output types and position
 * within a category. Paired properties keep an object and its id in step, and the setters enforce
 * two exclusive choices: a factor value versus a factor id, and a typed labor rate versus a
 * constant rate. The step owns ordered lists of conditions and attribute conditions plus a set of
 * matrix parameters. ResolveDependencies deep-copies these lists and remaps the category id when
 * the step is copied.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
    [Serializable]
    [PersistentlySerializable]
    public class LaborCostCalculation : CacheableEntity, IOrderable
    {
        /// <summary>
        /// The change name raised by ComponentDataOutputType, exposed so listeners avoid a string
        /// literal.
        /// </summary>
        public static readonly string ComponentDataOutputTypePropertyName = "ComponentDataOutputType";

        #region Fields

        private string _name;
        /// <summary>
        /// New steps multiply by the factor unless another operator is chosen or loaded.
        /// </summary>
        private OperatorType _factorOperator = OperatorType.Multiply;

        /// <summary>
        /// Can hold an id while _componentData is null; the ComponentDataId setter drops the object
        /// only when the ids disagree.
        /// </summary>
        private Guid? _componentDataId;
        [Associate("_componentDataId", true)]
        private BaseEntity _componentData;
        public readonly static string ComponentDataPropertyName = "ComponentData";

        private Guid? _distributionId;
        [Associate("_distributionId", true)]
        private ComponentDetailMapping _distribution;

        /// <summary>
        /// Changing this through its property clears the component data object and id.
        /// </summary>
        private ComponentDataType _componentDataType;
        private CalculationLevel _calculationLevel;
        public readonly static string CalculationLevelPropertyName = "CalculationLevel"; 
        /// <summary>
        /// Null when the factor comes from FactorId; setting a non-null value clears FactorId.
        /// </summary>
        private decimal? _factor;
        private FactorType _factorType;
        private Guid? _factorId;
        private Guid? _laborRateId;
        /// <summary>
        /// Written without a change notification.
        /// </summary>
        private double _weightedRatio;
        [Associate("_laborRateId")]
        private Constant _constantLaborRate;
        /// <summary>
        /// Exclusive with _constantLaborRate: the LaborRate setter clears the constant and its id.
        /// </summary>
        private decimal? _laborRate;
        private Guid _laborWorkTypeId;
        [Associate("_laborWorkTypeId")]
        private LaborWorkType _laborWorkType;
        private CostLevel _costLevel;
        private CalculationType _calculationType;
        private Guid _laborCostCategoryId;
        private int _itemOrder;
        /// <summary>
        /// Created by the parameterless constructor; copies receive fresh collections in
        /// ResolveDependencies.
        /// </summary>
        private OrderedEntityCollection<ConditionBuilder> _conditions;
        private OrderedEntityCollection<ConditionBuilder> _attributeConditions;
        private EntityCollection<MatrixParameter> _matrixParameters;
        private CalculationType _componentDataOutputType;

        #endregion Fields

        public OperatorType FactorOperator
        {
            get { return _factorOperator; }
            set { Set(ref _factorOperator, value); }
        }

        public string ComponentDetailMappingName
        {
            get
            {
                // Requires ComponentData to be a ComponentDetailMapping, since that property
                // returns null for any other type.
                return ComponentDetailMapping.Name;
            }
        }

        public ComponentDetailMapping ComponentDetailMapping
        {
            get
            {
                // The as-cast yields null when the component data is another kind of entity.
                return _componentData as ComponentDetailMapping;
            }
            set
            {
                if (_componentData != value)
                {
                    _componentData = value;
                    // The object is stored first, so the ComponentDataId setter sees a matching id
                    // and keeps it. For example, assigning mapping M with Id X sets the id to X
                    // and raises ComponentDataId, then ComponentDetailMapping.
                    ComponentDataId = _componentData == null ? (Guid?)null : _componentData.Id;
                    OnPropertyChanged("ComponentDetailMapping");
                }
            }
        }

        public CalculationType ComponentDataOutputType
        {
            get
            {
                return _componentDataOutputType;
            }
            set
            {
                if (_componentDataOutputType != value)
                {
                    _componentDataOutputType = value;
                    OnPropertyChanged(ComponentDataOutputTypePropertyName);
                }
            }
        }
        public CalculationLevel CalculationLevel
        {
            get { return _calculationLevel; }
            // Passes the name explicitly so the notification matches the public constant.
            set { Set(ref _calculationLevel, value, CalculationLevelPropertyName); }
        }
        public OrderedEntityCollection<ConditionBuilder> ConditionsCollection
        {
            get
            {
                return _conditions;
            }
        }

        /// <summary>
        /// A new read-only wrapper over the live list is made on each call, so later changes to the
        /// list show through it.
        /// </summary>
        public ReadOnlyObservableCollection<ConditionBuilder> Conditions
        {
            get
            {
                return new ReadOnlyObservableCollection<ConditionBuilder>(_conditions);
            }
        }

        /// <summary>
        /// Internal mutable access to the attribute list; the public side only gets the read-only
        /// view.
        /// </summary>
        internal OrderedEntityCollection<ConditionBuilder> AttributeConditionsCollection
        {
            get
            {
                return _attributeConditions;
            }
        }

        public ReadOnlyObservableCollection<ConditionBuilder> AttributeConditions
        {
            get
            {
                return new ReadOnlyObservableCollection<ConditionBuilder>(_attributeConditions);
            }
        }

        public EntityCollection<MatrixParameter> MatrixParametersCollection
        {
            get
            {
                return _matrixParameters;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public Guid? ComponentDataId
        {
            get
            {
                return _componentDataId;
            }
            set
            {
                if (_componentDataId != value)
                {
                    _componentDataId = value;
                    // Clearing the id clears the object through ComponentData. That setter assigns
                    // a null id back, and the guard ends the loop because the id is already null.
                    if (!value.HasValue)
                    {
                        ComponentData = null;
                    }
                    else if (_componentData != null && value.Value != _componentData.Id)
                    {
                        _componentData = null;
                        OnPropertyChanged("ComponentData");
                    }
                    OnPropertyChanged("ComponentDataId");
                }
            }
        }

        public BaseEntity ComponentData
        {
            get
            {
                return _componentData;
            }
            set
            {
                if (_componentData != value)
                {
                    _componentData = value;
                    // Stores the object before setting the id, so the id setter's mismatch check
                    // keeps it.
                    ComponentDataId = value == null ? (Guid?)null : value.Id;
                    OnPropertyChanged("ComponentData");
                }
            }
        }

        public ComponentDataType ComponentDataType
        {
            get
            {
                return _componentDataType;
            }
            set
            {
                if (_componentDataType != value)
                {
                    _componentDataType = value;
                    // Switching type discards the current data, which also nulls ComponentDataId
                    // through the ComponentData setter.
                    ComponentData = null;
                    OnPropertyChanged("ComponentDataType");
                }
            }
        }

        public Guid? DistributionId
        {
            get
            {
                return _distributionId;
            }
            set
            {
                if (_distributionId != value)
                {
                    _distributionId = value;
                    // Mirrors ComponentDataId: a null id clears the distribution object, and a
                    // differing id drops the stale one.
                    if (!value.HasValue)
                    {
                        Distribution = null;
                    }
                    else if (_distribution != null && value.Value != _distribution.Id)
                    {
                        _distribution = null;
                        OnPropertyChanged("Distribution");
                    }
                    OnPropertyChanged("DistributionId");
                }
            }
        }
        public ComponentDetailMapping Distribution
        {
            get
            {
                return _distribution;
            }
            set
            {
                if (_distribution != value)
                {
                    _distribution = value;
                    // The object is already stored, so the DistributionId setter finds matching
                    // ids and keeps it.
                    DistributionId = value == null ? (Guid?)null : value.Id;                    
                    OnPropertyChanged("Distribution");
                }
            }
        }

        public FactorType FactorType
        {
            get { return _factorType; }
            set { Set(ref _factorType, value); }
        }

        public decimal? Factor
        {
            get
            {
                return _factor;
            }
            set
            {
                if (_factor != value)
                {
                    // A typed factor forces FactorType to InputValue and clears FactorId. The
                    // fields are set directly, so the FactorId setter, which would null the factor
                    // again, is not entered.
                    if (value != null)
                    {
                        _factorType = FactorType.InputValue;
                        _factorId = null;
                        OnPropertyChanged("FactorType");
                        OnPropertyChanged("FactorId");
                    }
                    _factor = value;
                    OnPropertyChanged("Factor");
                }
            }
        }

        public Guid? FactorId
        {
            get
            {
                return _factorId;
            }
            set
            {
                if (_factorId != value)
                {
                    _factorId = value;
                    // Nulls the typed factor but leaves FactorType as it is. For example, with
                    // Factor 2.5, setting FactorId G clears 2.5 and raises Factor, then FactorId.
                    Factor = null;
                    OnPropertyChanged("FactorId");
                }
            }
        }

        public Guid? LaborRateId
        {
            get
            {
                return _laborRateId;
            }
            set
            {
                if (_laborRateId != value)
                {
                    _laborRateId = value;                    
                    OnPropertyChanged("LaborRateId");
                }
            }
        }

        public Constant ConstantLaborRate
        {
            get
            {
                return _constantLaborRate;
            }
            set
            {
                if (_constantLaborRate != value)
                {
                    // Setting null while no typed rate exists changes nothing. A non-null
                    // constant, or any assignment while a typed rate exists, replaces the typed
                    // rate.
                    if (value != null 
                        || _laborRate.HasValue)
                    {
                        _constantLaborRate = value;
                        _laborRate = null;
                        // Goes through the property, so LaborRateId raises its own notification
                        // before ConstantLaborRate's.
                        LaborRateId = _constantLaborRate == null ? (Guid?)null : _constantLaborRate.Id;
                        OnPropertyChanged("ConstantLaborRate");
                    }
                }
            }
        }

        public decimal? LaborRate
        {
            get
            {
                return _laborRate;
            }
            set
            {
                if (_laborRate != value)
                {
                    _laborRate = value;
                    // The constant and its id are cleared through fields, so only LaborRate is
                    // reported as changed.
                    _constantLaborRate = null;
                    _laborRateId = null;
                    OnPropertyChanged("LaborRate");
                }
            }
        }

        public Guid LaborWorkTypeId
        {
            get
            {
                return _laborWorkTypeId;
            }
            set
            {
                if (_laborWorkTypeId != value)
                {
                    _laborWorkTypeId = value;
                    OnPropertyChanged("LaborWorkTypeId");
                }
            }
        }

        public LaborWorkType LaborWorkType
        {
            get
            {
                return _laborWorkType;
            }
            set
            {
                if (_laborWorkType != value)
                {
                    _laborWorkType = value;
                    // A null value sets LaborWorkTypeId to Guid.Empty.
                    LaborWorkTypeId = _laborWorkType == null ? Guid.Empty : _laborWorkType.Id;
                    OnPropertyChanged("LaborWorkType");
                }
            }
        }

        public CostLevel CostLevel
        {
            get
            {
                return _costLevel;
            }
            set
            {
                if (_costLevel != value)
                {
                    _costLevel = value;
                    OnPropertyChanged("CostLevel");
                }
            }
        }

        /// <summary>
        /// The type of output
        /// </summary>
        public CalculationType CalculationType
        {
            get
            {
                return _calculationType;
            }
            set
            {
                if (_calculationType != value)
                {
                    _calculationType = value;
                    OnPropertyChanged("CalculationType");
                }
            }
        }

        public Guid LaborCostCategoryId
        {
            get
            {
                return _laborCostCategoryId;
            }
            set
            {
                if (_laborCostCategoryId != value)
                {
                    _laborCostCategoryId = value;
                    OnPropertyChanged("LaborCostCategoryId");
                }
            }
        }

        /// <summary>
        /// Ratio between the cost of each labor type and the total cost used to weight the unit pricing
        /// </summary>
        public double WeightedRatio
        {
            // Written without a change notification.
            get { return _weightedRatio; }
            set { _weightedRatio = value; }
        }

        #region Constructors

        public LaborCostCalculation()
        {
            // Only constructors chaining to this one start with these collections; the id-only
            // constructor does not chain here.
            _conditions = new OrderedEntityCollection<ConditionBuilder>();
            _attributeConditions = new OrderedEntityCollection<ConditionBuilder>();
            _matrixParameters = new EntityCollection<MatrixParameter>();
        }

        public LaborCostCalculation(Guid id)
            : base(id)
        {
        }

        /// <summary>
        /// Fixes the step's position at construction while still getting the empty collections.
        /// </summary>
        public LaborCostCalculation(int order)
            : this()
        {
            _itemOrder = order;
        }

        public LaborCostCalculation(Guid id, string name, Guid? componentDataId, ComponentDataType componentDataType,
            CalculationType componentDataOutputType, decimal? factor, Guid? factorId, decimal? laborRate, Guid? laborRateId,
            Guid laborWorkTypeId, CostLevel costLevel, CalculationType calculationType, int order, Guid laborCostCategoryId, FactorType factorType, OperatorType factorOperator,
            Guid? distributionId, CalculationLevel CalculationLevel, SqlBinary timeStamp)
            : this()
        {
            // Set through the field because this constructor chains to this() rather than
            // base(id).
            _id = id;
            _name = name;
            _componentDataId = componentDataId;
            _componentDataType = componentDataType;
            _factor = factor;
            _laborRate = laborRate;
            _factorId = factorId;
            _laborRateId = laborRateId;
            _laborWorkTypeId = laborWorkTypeId;           
            _costLevel = costLevel;
            _calculationType = calculationType;
            _itemOrder = order;
            _laborCostCategoryId = laborCostCategoryId;
            _componentDataOutputType = componentDataOutputType;
            _factorType = factorType;
            _factorOperator = factorOperator;
            _distributionId = distributionId;
            // The parameter shares the enum's type name; it is still the value being assigned.
            _calculationLevel = CalculationLevel;
            // Passes the stored row version to the base class property.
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
                if (_itemOrder != value)
                {
                    // A change is raised only when the position actually differs.
                    _itemOrder = value;
                    OnPropertyChanged("ItemOrder");
                }
            }
        }

        #endregion

        #region AbstractEntity Members

        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            // Base fields are resolved first, then this step's category id and child collections.
            base.ResolveDependencies(copy, idDictionary);

            LaborCostCalculation c = (LaborCostCalculation)copy;
            
            // Remapped without a null check, so the category id must be in the map or the indexer
            // throws KeyNotFoundException.
            c._laborCostCategoryId = idDictionary[_laborCostCategoryId];
            // Each condition is copied through GetCopy with the same id map, so its own links are
            // remapped too. The copies are built in enumeration order into a new collection, and
            // no child is shared with the original.
            c._conditions = new OrderedEntityCollection<ConditionBuilder>(
                _conditions.Select(cb => (ConditionBuilder)cb.GetCopy(idDictionary)).ToArray());

            c._attributeConditions = new OrderedEntityCollection<ConditionBuilder>(
               _attributeConditions.Select(cb => (ConditionBuilder)cb.GetCopy(idDictionary)).ToArray());

            // Matrix parameters are deep-copied the same way into a new collection.
            c._matrixParameters = new EntityCollection<MatrixParameter>
                (_matrixParameters.Select(mp => (MatrixParameter)mp.GetCopy(idDictionary)).ToArray());
        }

        #endregion

    }
}
