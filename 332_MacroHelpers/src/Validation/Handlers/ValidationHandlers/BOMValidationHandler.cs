/*
 * Provides a bill-of-materials validation that offers no tree nodes of its own and compares
 * against a baseline file. The handler's data object only carries the job portal. That same object
 * is used to recognise nodes as belonging to this handler and to write the baseline text through
 * BillOfMaterialsValidation.CreateBaseline.
 */
using System.Collections.Generic;
using System.Linq;
using MacroHelpers.Validation.Handlers.BaseClasses;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
   class BOMValidationHandler : BaseValidationHandler
   {
      public override ValidationCategory Category => ValidationCategory.BOM;
      public override bool UtilizesBaselineFile => true;

      public override bool HasChildNodes => false;

      /// <summary>
      /// Yields no nodes; both the selected-entities and the job cases produce the same portal-only
      /// data below instead.
      /// </summary>
      public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
      {
         yield break;
      }

      public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
      {
         yield break;
      }

      public override object GetValidationData_Job(IViewRouter view)
      {
         return new BillOfMaterialsValidationData(view.JobPortalEx());
      }

      public override object GetValidationData_SelectedEntities(IViewRouter view)
      {
         // Same data as the job case; the selection is not used.
         return new BillOfMaterialsValidationData(view.JobPortalEx());
      }

      public override bool IsMyValidation(IMacroValidationNode node)
      {
         // Exact type match, so a subclass of the data type would not be claimed.
         return node.ValidationData.GetType() == typeof(BillOfMaterialsValidationData);
      }

      public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath = null)
      {
         // Only the first node is inspected, and an empty sequence throws from First.
         if (nodes.First().ValidationData is BillOfMaterialsValidationData)
         {
            return new BillOfMaterialsValidation(baselineFilePath, "Bill Of Materials Validation");
         }

         return null;
      }

      public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
      {
         // On a match, the baseline text goes into fileData and the fixed base name is returned;
         // both are null for any other data.
         if (nodes.First().ValidationData is BillOfMaterialsValidationData data)
         {
            fileData = BillOfMaterialsValidation.CreateBaseline(data.Portal);
            return "BillOfMaterials";
         }

         fileData = null;
         return null;
      }

      internal class BillOfMaterialsValidationData
      {
         public IJobPortalEx Portal { get; private set; }

         public BillOfMaterialsValidationData(IJobPortalEx portal)
         {
            Portal = portal;
         }

         public override string ToString()
         {
            return "Bill Of Materials validation data";
         }
      }
   }
}
