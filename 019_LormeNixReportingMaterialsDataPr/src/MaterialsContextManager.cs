using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.MaterialsDataProvider
{
	/// <summary>
	/// Declares the contexts, traversal paths and empty sort, filter, command and symbol lists that
	/// reports over material costs may use.
	/// </summary>
	public class MaterialsContextManager : BaseContextManager
	{
		public MaterialsContextManager()
		{
			// Each step passes its list to the base class, so the engine sees empty collections
			// rather than unset ones for sorts, filters, commands and symbols.
			PopulateSorts();
			PopulateFilters();
			PopulateTraversalPaths();
			PopulateContextSymbols();
            PopulateProcessingCommands();
            PopulateSupportedContextTypes();
            PopulateIncludeFiles();
		}
		
		/// <summary>
		/// Returns null, so this manager offers no selection dialog for a primary context.
		/// </summary>
		public override DataContextPart SelectPrimaryContext(Window ownerWindow, DataContextPart currentPrimaryContext, DataContextType primaryType)
		{
			return null;
		}
		
		/// <summary>
		/// Returns null, so this manager offers no selection dialog for secondary contexts.
		/// </summary>
		public override ReadOnlyCollection<DataContextPart> SelectSecondaryContext(Window ownerWindow, 
            DataContextPart currentPrimaryContext,
            ReadOnlyCollection<DataContextPart> currentSecondaryContext, 
            DataContextType primaryType,
            DataContextType secondaryType)
		{
			return null;
		}


		/// <summary>
		/// Reports may select only material cost category, organization and effective date
		/// contexts.
		/// </summary>
		private void PopulateSupportedContextTypes()
        {
            List<DataContextType> supportedTypes = new List<DataContextType>();

            supportedTypes.Add(DataContextType.MaterialCostCategory);
            supportedTypes.Add(DataContextType.Organization);
            supportedTypes.Add(DataContextType.EffectiveDate);
			
			PopulateSupportedContextTypes(supportedTypes);
 		}

		/// <summary>
		/// Populate our data traversal path information
		/// </summary>
		private void PopulateTraversalPaths()
		{
			List<DataTraversalPath> traversalPaths = new List<DataTraversalPath>();

            DataTraversalPath path = new DataTraversalPath();
            // Links a material cost category context to an organization context, in that order.
            path.SetPath(new DataContextType[] { DataContextType.MaterialCostCategory, DataContextType.Organization });
            // Weight the engine uses to rank this path against others; with only one path it has
            // nothing to compete with.
            path.Weight = 10;
            traversalPaths.Add(path);
            
			// set our data set
			PopulateDataTraversalPaths(traversalPaths);
		}

		/// <summary>
		/// Populate a local filter list and then call the base implementation with our list
		/// </summary>
		private void PopulateFilters()
		{
			List<DataFilter> localList = new List<DataFilter>();                        
                        
			// set our data set
			PopulateFilters(localList);
		}
		
		/// <summary>
		/// Populate a local sort list and then call the base implementation with our list
		/// </summary>
		private void PopulateSorts()
		{
			List<DataSort> localList = new List<DataSort>();
			
			// set our data set
			PopulateSorts(localList);
		}

        /// <summary>
        /// Populate a local processing command list and then call the base implementation with our list
        /// </summary>
        private void PopulateProcessingCommands()
        {
            List<ProcessingCommand> localList = new List<ProcessingCommand>();

            // set our data set
            PopulateProcessingCommands(localList);
        }

        /// <summary>
        /// Populate a local context symbol list and then call the base implementation with our list
        /// </summary>
        private void PopulateContextSymbols()
        {
            List<DataContextSymbol> localList = new List<DataContextSymbol>();
            
            // set our data set
            PopulateContextSymbols(localList);
        }

        private void PopulateIncludeFiles()
        {
            // none at this time
        }

        #region Utility Methods

        /// <summary>
        /// Only organizations the cost API reports as having a costing block are returned.
        /// </summary>
        private static IEnumerable<LormeNix.Common.IOrganization> GetOrganizationsWithCostingBlock()
        {
            return LormeNix.Materials.API.MaterialApi.Costs.GetOrganizationsWithBlock();
        }

        private static List<LormeNix.MaterialManagement.BusinessModel.MaterialCostCategoryModel> GetMaterialCostCategories(LormeNix.Common.IOrganization organization)
        {
            return LormeNix.Materials.API.MaterialApi.Costs.GetCostCategoryModels(organization);
        }

        #endregion


    }

}
