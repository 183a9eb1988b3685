/*
 * Declares a configuration block element whose ElementId is a fixed Guid kept in a static field,
 * so every instance reports the same identifier.
 */
using System;
using LormeNix.Common.ConfigurationBlockComponent;

namespace LormeNix.MaterialManagement.ConfigurationBlocks.Elements
{
   public class MaterialCategoryConfigurationBlockElement: ConfigurationBlockElement
   {
      #region Constants

      private static readonly Guid _elementId = new Guid("99995B91-71C4-4A81-B643-4F7E7E1C3BBB");

      #endregion

      #region Properties

      public override Guid ElementId
      {
         get { return _elementId; }
      }

      #endregion
   }
}
