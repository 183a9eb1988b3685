namespace LormeNix.Reporting.ReportEngine.DataProvider
{
	using System.Collections.Generic;
	using LormeNix.Reporting.ReportEngine.Resources;

	/// <summary>
	/// Provides helper methods and properties used with external data providers.
	/// </summary>
	public static class DataProviderPreloadingHelper
	{
		/// <summary>
		/// Gets a mapping between pre-loaded data providers and their associated context managers.
		/// </summary>
		/// <value>The set of pre-loaded context managers and data providers.</value>
		internal static Dictionary<IPreloadableDataProvider, IContextManager> PreloadedDataProviderMap
		{
			get { return _preloadedDataProviderMap; }
		}

		/// <summary>
		/// Adds a pre-loaded data provider and associated context manager to the report engine.
		/// </summary>
		/// <param name="dataProvider">The data provider.</param>
		/// <param name="contextManager">The context manager.</param>
		/// <exception cref="System.ArgumentNullException">If either the data provider or context manager are not supplied.</exception>
		public static void AddPreloadedDataProvider(IPreloadableDataProvider dataProvider, IContextManager contextManager)
		{
			if(dataProvider == null || contextManager == null)
				throw new System.ArgumentNullException(EngineResourceHelper.GetResourceString("DataProviderPreloadingHelper_DataProviderMustBeSupplied"));
			if(string.IsNullOrWhiteSpace(dataProvider.AssemblyName))
				throw new System.ArgumentException(EngineResourceHelper.GetResourceString("DataProviderPreloadingHelper_AssemblyNameMustBeSupplied"));

			_preloadedDataProviderMap.Add(dataProvider, contextManager);
		}
		
		/// <summary>
		/// Holds a mapping between pre-loaded data providers and their associated context managers.
		/// </summary>
		private static Dictionary<IPreloadableDataProvider, IContextManager> _preloadedDataProviderMap = new Dictionary<IPreloadableDataProvider, IContextManager>();
	}
}
