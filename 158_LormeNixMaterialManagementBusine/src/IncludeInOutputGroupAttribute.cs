using System;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Used to include all properties in a supported output when the output for one of the specified output groups is being generated.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class IncludeInOutputGroupAttribute : Attribute
    {
        /// <summary>
        /// Never null or blank once constructed, because the constructor throws first.
        /// </summary>
        private readonly string _groupName;
        /// <summary>
        /// Constructs an instance of the class and sets the required group name.
        /// </summary>
        /// <param name="groupName">Specifies the output group name.</param>
        /// <exception cref="ArgumentNullException">thrown if groupName is null or whitespace.</exception>
        public IncludeInOutputGroupAttribute(string groupName)
        {
            // Null, empty and whitespace all raise ArgumentNullException, not ArgumentException.
            _groupName = !string.IsNullOrWhiteSpace(groupName) ? groupName : throw new ArgumentNullException("groupName");
        }

        /// <summary>
        /// Specifies the output group name. Can be specified from the IncludeInOutput attribute for individual properties to include them in multiple outputs.
        /// </summary>
        public string GroupName { get { return _groupName; } }
    }
}
