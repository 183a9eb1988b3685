using System;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Used to include the property in a supported output when the output for the specified output group is being generated.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IncludeInOutputAttribute : Attribute
    {
        private readonly string _groupName;
        private readonly string _propertyName;
        private readonly bool _useToString;
        /// <summary>
        /// Mark a property for inclusion in an output group. Specify one or both of groupName and proertyName.
        /// </summary>
        /// <param name="groupName">Specifies the output group name. If the groupName is not set, the output group name will be set to the value of propertyName.</param>
        /// <param name="propertyName">Specifies the output property name. If the propertyName is not set, the output property name will be set to the value of groupName.</param>
        /// <param name="useToString">if the property should use a toString value of the object instead of the property value or any children. Meant for primitive or complex object that has a meaningful toString.</param>
        /// <exception cref="ArgumentException">thrown if both groupName and propertyName are not set.</exception>
        /// <example>
        /// [IncludeInOutput("Model")]
        /// [IncludeInOutput("BOMParameters")]
        /// [IncludeInOutput("Calculation", "CostCategories")]
        /// [IncludeInOutput("Material", null, true)]
        /// [IncludeInOutput(null, "Description")]
        /// </example>
        public IncludeInOutputAttribute(string groupName = null, string propertyName = null, bool useToString = false)
        {
            // Whitespace-only names count as missing; at least one real name is required.
            if (string.IsNullOrWhiteSpace(groupName) && string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentException("At least one of groupName and propertyName must be a non-empty string.");
            }
            // Blank names are stored as null, so readers test only for null; the fallback to the
            // other name described above is not done here.
            _groupName = string.IsNullOrWhiteSpace(groupName) ? null : groupName;
            _propertyName = string.IsNullOrWhiteSpace(propertyName) ? null : propertyName;
            _useToString = useToString;
        }

        /// <summary>
        /// Used to group multiple outputs together.
        /// </summary>
        public string GroupName { get { return _groupName; } }
        /// <summary>
        /// The name of the property in the output.
        /// </summary>
        public string PropertyName { get { return _propertyName; } }
        /// <summary>
        /// Whether the object should serialize its toString value for this property.
        /// </summary>
        public bool UseToString { get { return _useToString; } }
    }
}
