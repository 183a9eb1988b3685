/*
 * Handles costing materials for the application-category element during configuration block
 * lifecycle events. Insert copies material data from the parent block through ConfigBlockBCHelper,
 * Delete removes the block's material data, and Merge reuses Insert. Failures come back as lists
 * of BrokenRule, and null means no broken rules.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.Validation;
using LormeNix.MaterialManagement.ConfigurationBlocks.Elements;

namespace LormeNix.MaterialManagement.ConfigurationBlocks.Logic
{
   public class ApplicationCategoryConfigurationBlockElementBC: BaseConfigurationBlockElementBC
   {
      protected override Type ElementType
      {
         get { return typeof(ApplicationCategoryConfigurationBlockElement); }
      }

      public override IList<BrokenRule> Insert(IConfigurationBlock block, IConfigurationBlock parentBlock)
      {
         // A new block without a parent has nothing to copy, so it reports no broken rules.
         if (parentBlock == null)
            return null;

         try
         {
            // Any failure here, including an invalid cast or a failed copy, is caught and its
            // message returned as one broken rule.
            BusinessLogic.ConfigBlockBCHelper.GetInstance(DataContext).InitializingMMSObjectsForNewBlock((ConfigurationBlock)block, (ConfigurationBlock)parentBlock);
         }
         catch (Exception ex)
         {
            return new List<BrokenRule>
                            {
                                new BrokenRule(ex.Message, null, null)
                            };
         }

         return null;
      }

      public override IList<BrokenRule> Delete(IConfigurationBlock block)
      {
          // Only a false result is reported as a broken rule; exceptions rethrown by the data
          // layer are not caught here.
          if (!BusinessLogic.ConfigBlockBCHelper.GetInstance(DataContext).DatabaseDeleteMaterialEntitiesInBlock(block.Id))
          {
              return new List<BrokenRule>
                     {
                         new BrokenRule("TechnicalException", null, null)
                     };
          }
          return null;
      }

      public override IList<BrokenRule> Merge(IConfigurationBlock source, IConfigurationBlock destination)
      {
         // The destination takes the place of the new block and the source the place of the
         // parent, so the source's costing materials are copied into the destination.
         return Insert(destination, source);
      }
   }
}
