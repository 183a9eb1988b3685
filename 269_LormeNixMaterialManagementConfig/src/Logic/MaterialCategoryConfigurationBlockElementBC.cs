/*
 * Binds the material-category element type to a BC whose Insert, Delete and Merge never touch the
 * database. Each of them returns null, so lifecycle events for this element report no broken
 * rules.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.Validation;
using LormeNix.MaterialManagement.ConfigurationBlocks.Elements;

namespace LormeNix.MaterialManagement.ConfigurationBlocks.Logic
{
   public class MaterialCategoryConfigurationBlockElementBC : BaseConfigurationBlockElementBC
   {
      protected override Type ElementType
      {
         get { return typeof(MaterialCategoryConfigurationBlockElement); }
      }

      /// <summary>
      /// Null is the same no-broken-rules result that the application-category BC returns on
      /// success.
      /// </summary>
      public override IList<BrokenRule> Insert(IConfigurationBlock block, IConfigurationBlock parentBlock)
      {
         return null;
      }

      public override IList<BrokenRule> Delete(IConfigurationBlock block)
      {
         return null;
      }

      public override IList<BrokenRule> Merge(IConfigurationBlock source, IConfigurationBlock destination)
      {
         return null;
      }
   }
}
