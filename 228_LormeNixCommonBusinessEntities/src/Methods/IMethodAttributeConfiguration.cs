using System;
using System.Linq;

namespace LormeNix.Common.BusinessEntities.Methods
{
   /// <summary>
   /// This interface provides a flexible way of defining an attribute( user defined field or business object value)
   /// that can be assigned to a method as a delimiter/target
   /// </summary>
   public interface IMethodAttributeConfiguration
   {
      /// <summary>
      /// define a composite property as a pair of optional ids
      /// </summary>
      Tuple<Nullable<Guid>, Nullable<Guid>> CompositeProperty { get; }

      /// <summary>
      /// The type of field/value this attribute holds
      /// </summary>
      DataType DataType { get; }

      /// <summary>
      /// The UI display name of this attribute
      /// </summary>
      string DisplayName { get; }

      /// <summary>
      /// The source type of the attribute
      /// </summary>
      AttributeSourceType SourceType { get; }

      /// <summary>
      /// The business object Id this attribute is associated with
      /// </summary>
      Guid BusinessObjectId { get; }

      /// <summary>
      /// This defines the rules by which attributes are listed in relation
      /// to the context of the method (whether it was called from a condition
      /// or an operation screen) as well as what type of conditions the method is
      /// being applied to, down to the product category level
      /// </summary>
      bool MethodAttributeFilter(MethodProductCategories productCategory, bool isConditionAttribute);
   }
}
