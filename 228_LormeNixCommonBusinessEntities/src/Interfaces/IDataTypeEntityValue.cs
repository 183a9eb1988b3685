/*
 * Holds a text value or an optional id, with a fixed data type and configuration id.
 */
using System;

namespace LormeNix.Common.BusinessEntities.Interfaces
{
   public interface IDataTypeEntityValue
   {
      string Value { get; set; }
      Guid? ValueId { get; set; }
      DataType DataType { get; }
      Guid ConfigurationId { get; }
   }
}
