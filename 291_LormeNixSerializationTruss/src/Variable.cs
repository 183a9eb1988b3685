/*
 * Holds a named float value together with an integer unit type and a description.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Serializable type of class Variable
    /// </summary>
    public sealed class Variable
    {
        #region Properties

        public string Name { get; set; }
        /// <summary>
        /// Value is a float, so a number such as 0.1 is stored with single-precision rounding.
        /// </summary>
        public float Value { get; set; }
        public int UnitType { get; set; }
        public string Description { get; set; }

        #endregion Properties
         
        #region Constructors

        /// <summary>
        /// Leaves Name and Description null, and leaves Value and UnitType at 0 because those two
        /// are non-nullable.
        /// </summary>
        public Variable() { }

        public Variable(
            string name,
            float value,
            int unitType,
            string description)
        {
            Name = name;
            Value = value;
            UnitType = unitType;
            Description = description;            
        }
        
        #endregion
    }
}
