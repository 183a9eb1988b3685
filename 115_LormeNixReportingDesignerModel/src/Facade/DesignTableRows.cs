using System;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
   /// <summary>
   /// A collection of <see cref="DesignTableRow"/> elements.
   /// </summary>
   [Serializable()]
   internal class DesignTableRows : ObservableFacadeCollection<DesignTableRow, TableRow>
   {
      #region Private Fields
      /// <summary>
      /// The base class edits rdlTableRows.Items directly. This field holds the owning rows element
      /// itself.
      /// </summary>
      private TableRows _rdlTableRows;
      #endregion

      #region Internal Constructors
      /// <summary>
      /// Initializes a new instance of the <see cref="DesignTableRows"/> class.
      /// </summary>
      /// <param name="parent">The parent.</param>
      /// <param name="rdlTableRows">The RDL table rows.</param>
      internal DesignTableRows(BaseDesignItem parent, TableRows rdlTableRows)
         : base("TableRows", parent, rdlTableRows.Items)
      {
         _rdlTableRows = rdlTableRows;
      }
      #endregion

      #region ObservableFacadeCollection<DesignTableRow, TableRow> - Protected Internal Methods
      /// <summary>
      /// Creates the item.
      /// </summary>
      /// <param name="parent">The parent.</param>
      /// <param name="rdlItem">The RDL item.</param>
      /// <returns>The item.</returns>
      protected internal override DesignTableRow CreateItem(BaseDesignItem parent, TableRow rdlItem)
      {
         // Called by the base constructor for every existing RDL row, and by AddRange when a
         // memento is restored.
         return new DesignTableRow(parent, rdlItem);
      }
      #endregion
   }
}
