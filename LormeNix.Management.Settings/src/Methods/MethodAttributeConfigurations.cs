using System;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Methods;
using LormeNix.Common.BusinessEntities.UserDefinedFields;

namespace LormeNix.Management.Settings.Methods
{
    /// <summary>
    /// What the attributes that a method can target or test share: the product categories their
    /// business object belongs to, and that a text attribute can only be tested.
    /// </summary>
    public abstract class MethodAttributeConfiguration : IMethodAttributeConfiguration
    {
        private const MethodProductCategories ComponentCategories = MethodProductCategories.Items | MethodProductCategories.RoofTrusses
            | MethodProductCategories.FloorTrusses | MethodProductCategories.WallPanels;

        public abstract Tuple<Guid?, Guid?> CompositeProperty { get; }

        public abstract DataType DataType { get; }

        public abstract string DisplayName { get; }

        public abstract AttributeSourceType SourceType { get; }

        public abstract Guid BusinessObjectId { get; }

        public bool MethodAttributeFilter(MethodProductCategories productCategory, bool isConditionAttribute)
        {
            if (!isConditionAttribute && DataType == DataType.Text)
            {
                return false;
            }

            return (productCategory & ProductCategories) != MethodProductCategories.None;
        }

        /// <summary>
        /// Pieces have their own properties, transaction services serve the service methods, and
        /// every other business object is a component's.
        /// </summary>
        private MethodProductCategories ProductCategories
        {
            get
            {
                if (BusinessObjectId == Metadata.BusinessObjectPiece)
                {
                    return MethodProductCategories.Piece;
                }

                return BusinessObjectId == Metadata.BusinessObjectTransactionService
                    ? MethodProductCategories.Services | MethodProductCategories.CustomerService
                    : ComponentCategories;
            }
        }

        /// <summary>
        /// The data type of a property's values: text, a yes/no, a date or, for any other value, a
        /// number of its kind.
        /// </summary>
        protected static DataType ToDataType(Type type, bool isCurrency)
        {
            if (isCurrency)
            {
                return DataType.Currency;
            }

            type = type == null ? typeof(double) : Nullable.GetUnderlyingType(type) ?? type;

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.String: return DataType.Text;
                case TypeCode.Boolean: return DataType.Boolean;
                case TypeCode.DateTime: return DataType.Date;
                case TypeCode.Int16: return DataType.Int16;
                case TypeCode.Int32: return DataType.Int;
                case TypeCode.Int64: return DataType.Long;
                case TypeCode.Single: return DataType.Float;
                case TypeCode.Decimal: return DataType.Decimal;
                default: return type == typeof(Guid) ? DataType.Guid : DataType.Double;
            }
        }
    }

    /// <summary>
    /// A business object's property as a method attribute.
    /// </summary>
    public class BusinessPropertyMethodAttributeConfiguration : MethodAttributeConfiguration
    {
        private readonly BusinessPropertyMetadata _property;

        public BusinessPropertyMethodAttributeConfiguration(BusinessPropertyMetadata property)
        {
            _property = property;
        }

        public override Tuple<Guid?, Guid?> CompositeProperty => Tuple.Create<Guid?, Guid?>(_property.Id, null);

        public override DataType DataType => ToDataType(_property.DataType, _property.IsCurrency);

        public override string DisplayName => _property.Name;

        public override AttributeSourceType SourceType => AttributeSourceType.BusinessObjectMetadata;

        public override Guid BusinessObjectId => _property.BusinessObjectMetadataId;
    }

    /// <summary>
    /// An item level user defined field (numeric) as a method attribute.
    /// </summary>
    public class UserDefinedFieldMethodAttributeConfiguration : MethodAttributeConfiguration
    {
        private readonly UserDefinedField _userDefinedField;

        public UserDefinedFieldMethodAttributeConfiguration(UserDefinedField userDefinedField)
        {
            _userDefinedField = userDefinedField;
        }

        public override Tuple<Guid?, Guid?> CompositeProperty => Tuple.Create<Guid?, Guid?>(null, _userDefinedField.Id);

        /// <summary>
        /// A field typed as another field is taken as a number (only numeric fields are listed).
        /// </summary>
        public override DataType DataType => _userDefinedField.DataType == DataType.UserDefinedField ? DataType.Double : _userDefinedField.DataType;

        public override string DisplayName => _userDefinedField.FieldName;

        public override AttributeSourceType SourceType => AttributeSourceType.UserDefinedField;

        public override Guid BusinessObjectId => Metadata.BusinessObjectItem;
    }

    /// <summary>
    /// One cost breakdown property (work units or unit cost) of a labor work type as a method
    /// attribute.
    /// </summary>
    public class LaborWorkTypeMethodAttributeConfiguration : MethodAttributeConfiguration
    {
        private readonly LaborWorkType _laborWorkType;
        private readonly BusinessPropertyMetadata _property;

        public LaborWorkTypeMethodAttributeConfiguration(LaborWorkType laborWorkType, BusinessPropertyMetadata property)
        {
            _laborWorkType = laborWorkType;
            _property = property;
        }

        public override Tuple<Guid?, Guid?> CompositeProperty => Tuple.Create<Guid?, Guid?>(_property.Id, _laborWorkType.Id);

        public override DataType DataType => ToDataType(_property.DataType, _property.IsCurrency);

        public override string DisplayName => _laborWorkType.Name + " - " + _property.Name;

        public override AttributeSourceType SourceType => AttributeSourceType.LaborWorkType;

        public override Guid BusinessObjectId => _property.BusinessObjectMetadataId;
    }
}
