using System.Windows;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
   /// <summary>
   /// An implementation of IContextManagerAdvanced which provides full support for advanced context manager features.
   /// </summary>
   public abstract class BaseContextManagerAdvanced : BaseContextManager, IContextManagerAdvanced, IContextManager
   {
      
      #region IContextManagerAdvanced Implementation

      /// <summary>
      /// Selects the primary context from the allowed primary types.
      /// </summary>
      /// <param name="ownerWindow">The owner window provided by the ContextManagerMonitor.</param>
      /// <param name="currentPrimaryContext">The current primary context provided by the ContextManagerMonitor.</param>
      /// <param name="defaultPrimaryType">The default primary type provided by the engine caller.</param>
      /// <param name="allowedPrimaryTypes">The allowed primary types provided by the engine caller in the allowedPrimaryTypes parameter of the GetDataSelectionWithUI method.</param>
      /// <returns>A DataContextPart containing the data provider's selected primary context.</returns>
      public abstract DataContextPart SelectPrimaryContext(Window ownerWindow,
                                                           DataContextPart currentPrimaryContext,
                                                           DataContextType defaultPrimaryType,
                                                           System.Collections.Generic.IList<DataContextType> allowedPrimaryTypes);
      #endregion //IContextManagerAdvanced Implementation
   }
}
