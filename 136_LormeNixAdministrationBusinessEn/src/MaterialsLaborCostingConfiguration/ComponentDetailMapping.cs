/*
 * Serializable entity that describes how one component detail value is mapped: where it comes from
 * (source type, container and field), whether a condition or dynamic parameters apply, and which
 * data type, unit and converter the output uses. Three string constants name fixed templates.
 * Every property reads and writes its field directly, with no Set helper or OnPropertyChanged
 * call, so changing a value here raises no change notice, unlike the OperationsCostsManagement
 * entities. Only the Guid constructor passes an id to BaseEntity.
 */
using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
  [Serializable]
  public class ComponentDetailMapping :BaseEntity
  {
    #region Templates

    /// <summary>
    /// These are compile-time constants, so assemblies that use them build the string into their
    /// own code and must be rebuilt if a value changes.
    /// </summary>
    public const String WallLocationTemplateIdentifier = "WallLocation";
    public const String AssemblyWorkstationTemplateIdentifier = "AssemblyWorkstation";
    public const String ChangeoverValueTemplateIdentifier = "ChangeoverValue";

    #endregion

    #region Private Properties

    private String _sourceName;
    private String _name;
    private String _description;
    private ComponentDetailMappingSourceType _sourceType;
    private ComponentDetailMappingContainerType _containerType;
    private String _containerField;
    private String _container;
    private bool _hasCondition;
    private String _conditionName;
    private bool _hasDynamicParameters;
    private String _outputDataType;
    private String _outputUnitType;
    private String _converterType;
    private String _productCategory;
    /// <summary>
    /// Nullable, so a mapping can exist with no filter condition id; every constructor leaves it
    /// null.
    /// </summary>
    private Guid? _filterConditionId;
    private QuantityPlyDependency _quantityPlyDependency;
    private Guid? _parentId;
    private ComponentDetailMappingComparisonType _comparisonType;

    #endregion

    #region Constructors

    // used for variable serializer
    public ComponentDetailMapping() { }

    public ComponentDetailMapping(Guid id) : base(id) { }

    /// <summary>
    /// Sets only the eight given values. SourceName, Description, ContainerField, ConverterType,
    /// ProductCategory, FilterConditionId, ParentId, QuantityPlyDependency, ComparisonType and
    /// HasDynamicParameters keep their defaults until assigned. It does not chain to base(id), so
    /// the id comes from BaseEntity's parameterless constructor.
    /// </summary>
    public ComponentDetailMapping(String name, ComponentDetailMappingSourceType sourceType, ComponentDetailMappingContainerType containerType, String container, bool hasCondition, String conditionName, String outputDataType, String outputUnitType)
    {
      this._name = name;
      this._sourceType = sourceType;
      this._containerType = containerType;
      this._container = container;
      this._hasCondition = hasCondition;
      this._conditionName = conditionName;
      this._outputDataType = outputDataType;
      this._outputUnitType = outputUnitType;
    }

    #endregion

    #region Public Mapping Properties

    /// <summary>
    /// Specify if for the convert type such as it is expressed as Currency for the convert type money or is expressed as Weight (Lbs, KLbs, Kilograms, enum LengthUnitType) see enum ResultLengthUnitType
    /// </summary>
    public String ConverterType { get { return _converterType; } set { _converterType = value; } }

    public QuantityPlyDependency QuantityPlyDependency { get { return _quantityPlyDependency; } set { _quantityPlyDependency = value; } }

    public String OutputUnitType { get { return _outputUnitType; } set { _outputUnitType = value; } }

    public String ProductCategory { get { return _productCategory; } set { _productCategory = value; } }

    public Guid? FilterConditionId { get { return _filterConditionId; } set { _filterConditionId = value; } }

    public String OutputDataType { get { return _outputDataType; } set { _outputDataType = value; } }

    #endregion

    #region Public Mapping Calculation Sequence Properties

    public String SourceName { get { return _sourceName; } set { _sourceName = value; } }

    public String Name { get { return _name; } set { _name = value; } }

    public String Description { get { return _description; } set { _description = value; } }

    public ComponentDetailMappingSourceType SourceType { get { return _sourceType; } set { _sourceType = value; } }

    public ComponentDetailMappingContainerType ContainerType { get { return _containerType; } set { _containerType = value; } }

    public String ContainerField { get { return _containerField; } set { _containerField = value; } }

    public String Container { get { return _container; } set { _container = value; } }

    /// <summary>
    /// HasCondition and ConditionName are stored independently; nothing here ties a true flag to a
    /// non-null name.
    /// </summary>
    public bool HasCondition { get { return _hasCondition; } set { _hasCondition = value; } }

    public String ConditionName { get { return _conditionName; } set { _conditionName = value; } }

    public bool HasDynamicParameters { get { return _hasDynamicParameters; } set { _hasDynamicParameters = value; } }

    /// <summary>
    /// Nullable parent link that every constructor leaves null.
    /// </summary>
    public Guid? ParentId { get { return _parentId; } set { _parentId = value; } }

    /// <summary>
    /// Holds the type of comparison to perform inside an if statement
    /// </summary>
    public ComponentDetailMappingComparisonType ComparisonType { get { return _comparisonType; } set { _comparisonType = value; } }

    #endregion
  }
}
