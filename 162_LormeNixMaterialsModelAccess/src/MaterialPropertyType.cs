using System;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// A property of a material as the grids and editors show it: its id, the field it reads, its
    /// display name (a resource key) and its kind of value. Predefined kinds are singletons in
    /// <see cref="PredefinedPropertyType"/>; a property a user declares on a category is a
    /// <see cref="UserDeclaredPropertyType"/>.
    /// </summary>
    public abstract class MaterialPropertyType : HandleBase
    {
        /// <summary>
        /// The kind of value a property holds.
        /// </summary>
        public enum TypeEnum
        {
            String,
            Real,
            Int,
            Bool,
            Enum,
            // The property kinds the materials API (part 159) reads as dates, aliases and database keys.
            Date,
            Alias,
            AliasCommonKey,
            AliasDBKey,
            Database,
        }

        public abstract Guid PropertyTypeID { get; }

        public abstract string FieldName { get; }

        /// <summary>
        /// The field name that user-defined values are matched by; the field name itself unless a
        /// subclass decorates it.
        /// </summary>
        public virtual string MatchFieldName => FieldName;

        public abstract string DisplayName { get; }

        /// <summary>
        /// The name used for the property in formulas; the display name unless a subclass has its
        /// own.
        /// </summary>
        public virtual string FormulaDisplayName => DisplayName;

        /// <summary>
        /// Whether values are resource keys built from <see cref="PropertyValueResString"/>.
        /// </summary>
        public virtual bool IsResourceString => false;

        /// <summary>
        /// The format of the resource key of a value ({0} is the value).
        /// </summary>
        public virtual string PropertyValueResString => string.Empty;

        public virtual string Name => FieldName;

        public abstract TypeEnum Type { get; }

        /// <summary>
        /// A new definition of this property for a category, with no display unit.
        /// </summary>
        public virtual PropertyDefinitionHandle CreateNewPropertyDefinition()
        {
            return new PropertyDefinitionHandle(PropertyTypeID, -1);
        }

        public override string ToString() => Name;
    }
}
