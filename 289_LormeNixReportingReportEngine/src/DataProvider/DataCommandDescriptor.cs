using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using ReportResources = LormeNix.Reporting.ReportEngine.Resources.EngineResourceHelper;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
   /// <summary>
   /// Class to contain a description of a command in the data command factory
   /// </summary>
   public class DataCommandDescriptor
   {
      #region Private Member Data

      private string _name;
      private string _category;
      private string _description;
      private string _displayName;
      private List<QueryParameterDescriptor> _parameters;
      private bool _supportsExternalFiltering;
      private List<DataContextType> _supportedContextTypes;

      #endregion

      #region Constructors

      /// <summary>
      /// Constructor
      /// </summary>
      public DataCommandDescriptor(string name)
      {
         _name = name;
      }

      #endregion

      #region Properties

      /// <summary>
      /// Name of the queryDescriptor
      /// </summary>
      public string Name
      {
         get { return _name; }
      }

      /// <summary>
      /// The category of the queryDescriptor command
      /// </summary>
      public string Category
      {
         get { return _category; }
         set { _category = value; }
      }

      /// <summary>
      /// A human readable display name for the queryDescriptor command
      /// </summary>
      public string DisplayName
      {
         get
         {
            // A null or empty display name falls back to the command name.
            if (string.IsNullOrEmpty(_displayName))
            {
               return _name;
            }
            else
            {
               return _displayName;
            }
         }
         set { _displayName = value; }
      }

      /// <summary>
      /// A human readable longer description of the query command
      /// </summary>
      public string Description
      {
         get { return _description; }
         set { _description = value; }
      }

      /// <summary>
      /// The list of queryDescriptor parameters for the query command.  This includes all named parameters.
      /// </summary>
      public List<QueryParameterDescriptor> Parameters
      {
         get { return _parameters; }
         set { _parameters = value; }
      }

      /// <summary>
      /// Does this queryDescriptor command support external filtering.
      /// </summary>
      public bool SupportsExternalFiltering
      {
         get { return _supportsExternalFiltering; }
         set { _supportsExternalFiltering = value; }
      }

      /// <summary>
      /// The types of data that this command supports
      /// </summary>
      public List<DataContextType> SupportedContextTypes
      {
         get { return _supportedContextTypes; }
         set { _supportedContextTypes = value; }
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// Determines if the command supports the given type of context data
      /// </summary>
      public bool SupportsContextType(DataContextType contextType)
      {
         if (_supportedContextTypes != null)
         {
            return _supportedContextTypes.Contains(contextType);
         }

         return false;
      }

      #endregion

      #region Comparing

      /// <summary>
      /// Implementation of a comparer to sort the data descriptor by Category/Name
      /// </summary>
      public class DataCommandDescriptorByDisplayNameComparer : IComparer<DataCommandDescriptor>
      {
         private static readonly string NoCategoryCategory = ReportResources.GetResourceString("DataSet_NoCategory");

         public int Compare(DataCommandDescriptor lhs, DataCommandDescriptor rhs)
         {
            // Categories are compared by ordinal, and commands in the same category are then
            // ordered by display name.
            int result = string.CompareOrdinal(lhs.Category, rhs.Category);

            if (result == 0)
            {
               return string.CompareOrdinal(lhs.DisplayName, rhs.DisplayName);
            }
            else if (string.CompareOrdinal(lhs.Category, NoCategoryCategory) == 0)
            {
               result = 1;
            }
            else if (string.CompareOrdinal(rhs.Category, NoCategoryCategory) == 0)
            {
               result = -1;
            }

            return result;
         }
      }

      #endregion
   }
}
