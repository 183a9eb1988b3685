using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.EngineeringProperties
{
   /// <summary>
   /// Represents a collection of IDesignValuesProperty objects. This collection is read/write.
   /// </summary>
   public interface IDesignValuesModifier : 
      System.Collections.ICollection, 
      System.Collections.IEnumerable,
      System.Collections.Generic.IEnumerable<IDesignValuesProperty>,
      System.ComponentModel.INotifyPropertyChanged
   {
      /// <summary>
      /// Gets a modifiable IDesignValueProperty by name
      /// </summary>
      /// <param name="name">Name of the property (case insensitive)</param>
      /// <returns>Returns the property if the property exists. null, otherwise</returns>
      IDesignValuesProperty this[string name] { get; }
   }

   /// <summary>
   /// Represents a IDesignValuesPropertyInfo with a settable value
   /// </summary>
   public interface IDesignValuesProperty: IDesignValuesPropertyInfo, 
      System.ComponentModel.INotifyPropertyChanged
   {
      /// <summary>
      /// Gets/sets the value of the property
      /// </summary>
      object Value { get; set; }
      /// <summary>
      /// Gets/sets the IDesignValueProperty value in its internal unit string form
      /// </summary>
      string StringValue { get; set; }
   }

   /// <summary>
   /// Represents the meta data for a design value property.
   /// </summary>
   public interface IDesignValuesPropertyInfo
   {
      /// <summary>
      /// Gets the name of the property
      /// </summary>
      string Name { get; }
      /// <summary>
      /// Gets the display name of the property
      /// </summary>
      string DisplayName { get; }
      /// <summary>
      /// Gets the external unit for the property
      /// </summary>
      /// <remarks>
      /// If the external unit is null, 90of the time the property will not be displayed (blank string).
      /// </remarks>
      IExternalUnit ExternalUnit { get; }
      /// <summary>
      /// Returns true if PropertyType is IsString, IsNumeric, IsBoolean, IsDateTime, IsType, or IsTypeEnum... also IsArray or IsArrayOfArrays where the value type is a simple type.
      /// </summary>
      bool IsSimpleType { get; }
      /// <summary>
      /// Gets whether or not the write will throw a InvalidOperationException
      /// </summary>
      bool IsReadOnly { get; }
      /// <summary>
      /// Gets the .NET type of the property
      /// </summary>
      /// <remarks>
      /// value type can be any of the following:
      ///    String
      ///    Boolean
      ///    Integer types: Byte, SByte, Int16, UInt16, Int32, UInt32, Int64, UInt64
      ///    Floating point types: Single, Double
      ///    Decimal
      ///    System.DateTime
      ///    System.Type
      ///    System.Enum and types inheriting Enum
      ///    Single dimensioned arrays of the above types
      ///    Two dimensions arrays of the above types
      ///    Other reference types
      /// </remarks>
      Type PropertyType { get; }
   }
}
