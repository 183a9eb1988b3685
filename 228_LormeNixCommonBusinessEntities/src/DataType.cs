using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities
{
    /// <summary>
    /// Provides information about the type of data contained in formula arguments, 
    /// formula result properties and comparison properties.
    /// </summary>
    [PersistentlySerializable]
    public enum DataType
    {
        /// <summary>
        /// Data contains boolean data.
        /// </summary>
        Boolean = 0,

        /// <summary>
        /// Data contains monetary data.
        /// </summary>
        Currency,

        /// <summary>
        /// Data contains date data.
        /// </summary>
        Date,

        /// <summary>
        /// Data contains numeric data.
        /// </summary>
        Numeric,

        /// <summary>
        /// Data contains linear measurement data.
        /// </summary>
        Length,

        /// <summary>
        /// Data contains ratio data.
        /// </summary>
        Percentage,

        /// <summary>
        /// Data contains selection-list data.
        /// </summary>
        SelectionList,

        /// <summary>
        /// Data contains text.
        /// </summary>
        Text,

        /// <summary>
        /// Data contains Employee Type
        /// </summary>
        Employee,

        /// <summary>
        /// Data contains formula expression
        /// </summary>
        Formula,

        /// <summary>
        /// Data contains volumetric data.
        /// </summary>
        Volume,

        /// <summary>
        /// Data is force
        /// </summary>
        Force,

        // The calculated values' whole number and whole number percent types (part 155); appended.
        Int,
        WholeNumberPercent,
        Decimal,
        Int16,
        Twitter,
        // The kinds the admin screens (part 135) name that have none above, appended; then the names they read for kinds above.
        DateTime,
        Double,
        Float,
        Guid,
        ListOfValues,
        Long,
        MaterialProperty,
        MaterialThickness,
        NoteProperty,
        Quantity,
        Time,
        UserDefinedField,
        // The kinds the projects screens' import and export (part 182) name that have none above, appended; then the name they read for a kind above.
        Angle = UserDefinedField + 1,
        Weight,
        Price,
        Cost,
        Area,
        EmployeeListOfSkills,
        EmployeeSkillsSelectionList,
        ProductivityFormula,
        DynamicFormula,
        // An image, which a tract release does not copy from its master project's values (part 182); appended.
        Image = DynamicFormula + 1,
        // The kinds the management integration (part 153) hands on to its user defined field data that have none above; appended.
        TextArea,
        PositiveDecimal,
        PositiveInteger,
        Facility,
        Company,
        Miscellaneous
    }
}
