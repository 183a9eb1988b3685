using System.Text;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
   /// <summary>
   /// Collection of <see cref="DesignValue"/> values.
   /// </summary>
   internal class DesignValues : ObservableFacadeCollection<DesignValue, ReportEngine.Core.Expression>
   {
      #region Private Fields
      private ReportEngine.Core.Values _rdlValues;
      #endregion

      #region Internal Constructors
      /// <summary>
      /// Initializes a new instance of the <see cref="DesignValues"/> class.
      /// </summary>
      /// <param name="parent">The parent.</param>
      /// <param name="rdlValues">The RDL values.</param>
      internal DesignValues(BaseDesignItem parent, ReportEngine.Core.Values rdlValues)
         : base("Values", parent, rdlValues.Items)
      {
         _rdlValues = rdlValues;
      }
      #endregion

      #region Internal Properties
      /// <summary>
      /// Gets the link.
      /// </summary>
      /// <value>The link.</value>
      internal ReportLink Link
      {
         get
         {
            // This returns the RDL Values element that owns the items, not any single item.
            return _rdlValues;
         }
      } 
      #endregion

      #region Public Methods
      /// <summary>
      /// Returns a string representation of this element.
      /// </summary>
      /// <returns>A string representation of this element.</returns>
      public override string ToString()
      {
         StringBuilder builder = new StringBuilder();
         // This replaces the base count-based summary with the items themselves joined by ", ",
         // for example "A, B, C". An empty collection gives an empty string.
         foreach (DesignValue item in this)
         {
            if (builder.Length > 0)
               builder.Append(", ");

            builder.Append(item);
         }
         return builder.ToString();
      } 
      #endregion

      #region ObservableFacadeCollection<DesignValue, Expression> Members
      /// <summary>
      /// Creates the item.
      /// </summary>
      /// <param name="parent">The parent.</param>
      /// <param name="rdlItem">The RDL item.</param>
      /// <returns></returns>
      protected internal override DesignValue CreateItem(BaseDesignItem parent, Expression rdlItem)
      {
         // Used both when wrapping the initial RDL items and when restoring from a memento.
         return new DesignValue(parent, rdlItem);
      } 
      #endregion
   }
}
