/*
 * Presents a report engine TableGroups list as an observable collection of DesignTableGroup items,
 * which the base constructor builds through CreateItem and then keeps in step with the engine list
 * on later edits.
 */
namespace LormeNix.Reporting.DesignerModel.Facade
{
   internal class DesignTableGroups : ObservableFacadeCollection<DesignTableGroup, LormeNix.Reporting.ReportEngine.Core.TableGroup>
   {
      private LormeNix.Reporting.ReportEngine.Core.TableGroups _rdlTableGroups;

      /// <summary>
      /// The "TableGroups" name passed to the base wraps the written XML and must match a memento's
      /// root element for it to be restored.
      /// </summary>
      internal DesignTableGroups(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.TableGroups rdlTableGroups)
         : base("TableGroups", parent, rdlTableGroups.Items)
      {
         _rdlTableGroups = rdlTableGroups;
      }

      protected internal override DesignTableGroup CreateItem(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.TableGroup rdlItem)
      {
         return new DesignTableGroup(parent, rdlItem);
      }
   }
}
