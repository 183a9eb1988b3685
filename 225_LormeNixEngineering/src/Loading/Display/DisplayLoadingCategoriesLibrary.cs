/*
 * Wraps a loading categories library for the property grid, turning each collection it contains
 * into the matching display collection and wrapping nested libraries recursively. Before wrapping,
 * each collection has its default entries removed and then passes through
 * LoadingCategoriesLibrary.AppendSystemDefaultsToCollection. It reports storage size through a
 * PropertiesStorageSize helper. GetBaseProperties writes display edits back into the held library
 * through Update before returning it.
 */
using System;

namespace LormeNix.Engineering.Loading.Display
{
	/// <summary>
	/// summary for Display Loading Categories Library
	/// </summary>
	public class DisplayLoadingCategoriesLibrary : LormeNix.DisplayProperties.PropertyGridListContainer, LormeNix.Settings.ILibrarySettings, LormeNix.DisplayProperties.Interfaces.IDisplayPropertiesStorageSize
	{
	
	#region Private Members
	/// <summary>
	/// Copy of the source library made in the constructor; GetBaseProperties returns this copy
	/// after updating it.
	/// </summary>
	private LoadingCategoriesLibrary loadingCategoriresLibrary = null;
	#endregion	
	
	#region Public Members
	[System.ComponentModel.Browsable(false)]
	public LoadingCategoriesLibrary LoadingCategoriesLibrary
	{
		get
		{
			return this.loadingCategoriresLibrary;
		}
	}
	#endregion
		
	#region Constructors
	public DisplayLoadingCategoriesLibrary() : this(new LoadingCategoriesLibrary())
	{
	}
	
	public DisplayLoadingCategoriesLibrary(LoadingCategoriesLibrary props)
	{
		this.loadingCategoriresLibrary = new LoadingCategoriesLibrary(props);
		// The storage helper is created before any children are added; NonSerialized keeps it out
		// of serialized state.
		_storageSize = new LormeNix.DisplayProperties.PropertySettings.PropertiesStorageSize(this);

		foreach (LormeNix.DisplayProperties.PropertiesBase propCollection in props)
		{
			LormeNix.DisplayProperties.PropertiesBase pc = propCollection;
			// Stored default entries are stripped first, so the defaults in each collection come
			// from AppendSystemDefaultsToCollection rather than from the stored data.
			RemoveDefaultEntries(ref pc);
			LormeNix.Engineering.Loading.LoadingCategoriesLibrary.AppendSystemDefaultsToCollection(ref pc);
			
			// Type tests run in this order and each match ends at continue; a collection of none
			// of the four types gets no display wrapper.
			LoadingCategoryPropsCollection loadCategoryProps = propCollection as LoadingCategoryPropsCollection;
			if (loadCategoryProps != null) 
			{	// if library is Load Category
				DisplayLoadingCategoryPropsCollection dispLoadCategoryProps = new DisplayLoadingCategoryPropsCollection(loadCategoryProps);
				this.Add(dispLoadCategoryProps);
				continue;
			}
			
			GroundSnowLoadLocationPropsCollection groundSnowLoadLocProps = propCollection as GroundSnowLoadLocationPropsCollection;
			if (groundSnowLoadLocProps != null) 
			{	// if library is Ground Snow Load Location
				DisplayGroundSnowLoadLocationPropsCollection dispGroundSnowLoadLocProps = new DisplayGroundSnowLoadLocationPropsCollection(groundSnowLoadLocProps);
				this.Add(dispGroundSnowLoadLocProps);
				continue;
			}
			
			WindLoadPropsCollection windLoadProps = propCollection as WindLoadPropsCollection;
			if (windLoadProps != null) 
			{	// if library is WindLoad
				DisplayWindLoadPropsCollection dispWindLoadProps = new DisplayWindLoadPropsCollection(windLoadProps);
				this.Add(dispWindLoadProps);
				continue;
			}

			LoadingCategoriesLibrary loadCategoriesLibraryProps = propCollection as LoadingCategoriesLibrary;
			if (loadCategoriesLibraryProps != null)
			{	//if library is loadCategoriesLibrary
				// A nested library recurses through this constructor, so its collections get the
				// same default handling.
				DisplayLoadingCategoriesLibrary dispLoadCategoriesLibraryProps = new DisplayLoadingCategoriesLibrary(loadCategoriesLibraryProps);
				this.Add(dispLoadCategoriesLibraryProps);
			}
		}
		
		Sort();		
		// The library shows in the grid only when the running configuration is BuildingCode.
		this.Browsable = LormeNix.Settings.ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BuildingCode);
	}
	#endregion
	
	#region Methods
	public LormeNix.DisplayProperties.DefaultActionCollection GetDefaultActions()
	{
		return new LormeNix.DisplayProperties.DefaultActionCollection();
	}
	#endregion
	
	#region Display Storage Information (IDisplayPropertiesStorageSize)
	[System.NonSerialized()]
	private readonly LormeNix.DisplayProperties.PropertySettings.PropertiesStorageSize _storageSize;
	
	[System.ComponentModel.Browsable(false)]
	public System.Guid SettingsID 
	{ 
		get 
		{ 
			// A new Guid is parsed from the same literal on each call, so every instance reports
			// the same ID.
			return new System.Guid("2a1e8221-3b15-42f1-b647-b2eb6c37abaf");
		} 
	}
		
	[System.ComponentModel.Browsable(false)]
	public bool DisplayStorageData
	{
		get { return _storageSize.DisplayStorageData; }
	}		
	
	[System.ComponentModel.Browsable(false)]
	public LormeNix.DisplayProperties.PropertySettings.PropertiesStorageSize StorageSize
	{
		get {	return _storageSize; }
	}
	
	/// <summary>
	/// Shown only when the storage helper's DisplayStorageData is true, as is the GB figure below.
	/// </summary>
	[LormeNix.DisplayProperties.SortHint(10)]
	[LormeNix.DisplayProperties.DynamicBrowsable("DisplayStorageData")]
	[LormeNix.DisplayProperties.LocDisplayName(LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings.StorageSizeMB)]
	[LormeNix.DisplayProperties.LocDescription(LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings.LoadingCategoryLibraryStorageSizeMBDesc)]
	public string StorageSizeMB
	{
		get {	return _storageSize.StorageSizeMB; }
	}	
	
	[LormeNix.DisplayProperties.SortHint(20)]
	[LormeNix.DisplayProperties.DynamicBrowsable("DisplayStorageData")]
	[LormeNix.DisplayProperties.LocDisplayName(LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings.StorageSizeGB)]
	[LormeNix.DisplayProperties.LocDescription(LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings.LoadingCategoryLibraryStorageSizeGBDesc)]
	public string StorageSizeGB
	{
		get {	return _storageSize.StorageSizeGB; }
	}
	#endregion

	
	#region Overrides
	
	public override void Add(LormeNix.DisplayProperties.IDisplayProperties a)
    {
		base.Add (a);
	}

	
	[System.ComponentModel.Browsable(false)]
	public override string DisplayPropertyName
	{
		get
		{
			
			if (LoadingCategoriesLibrary != null )
			{
				// The name comes from the held library when there is one, otherwise from a
				// localized placeholder.
				return LoadingCategoriesLibrary.Name;
			}
			return LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCode.Display.BuildingCodeStrings.UnknownLoadingCategoryTypeLibraryDisplayName);
		}
	}

	[System.ComponentModel.Browsable(false)]
	public override string DisplayPropertyTypeName
	{
		// Reports the library's name as its type name, so libraries with different names report
		// different type names.
		get { return DisplayPropertyName; }
	}
	
	
	public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
	{
		// Update runs first so the returned library carries the current grid edits.
		Update(this);
		return this.LoadingCategoriesLibrary;
	}

	#endregion
		
	#region Methods
	public void Update(DisplayLoadingCategoriesLibrary dispLoadCategoriesLibProps)
    	{
        		this.LoadingCategoriesLibrary.Update(dispLoadCategoriesLibProps);
    	}
	#endregion
	
	#region Private Methods
	/// <summary>
	/// Walks each list by index and steps the index back after a removal, so the item that shifts
	/// into the freed slot is also checked. For example, from [default, default, user] both
	/// defaults are removed and the user entry stays. Only the three collection kinds tested here
	/// are changed; any other kind is left as it is.
	/// </summary>
	private static void RemoveDefaultEntries(ref LormeNix.DisplayProperties.PropertiesBase pb)
	{
  		if(pb is LoadingCategoryPropsCollection)
  		{
  			for(int c = 0; c< ((LoadingCategoryPropsCollection)pb).Count; ++c)
			{
  				if(((LoadingCategoryProperties)((LoadingCategoryPropsCollection)pb)[c]).IsDefault)
				{
  					((LoadingCategoryPropsCollection)pb).RemoveAt(c--);
				}			
			}
  		}
  		else if(pb is GroundSnowLoadLocationPropsCollection)
  		{
  			for(int c = 0; c< ((GroundSnowLoadLocationPropsCollection)pb).Count; ++c)
			{
  				if(((GroundSnowLoadLocationProperties)((GroundSnowLoadLocationPropsCollection)pb)[c]).IsDefault)
				{
  					((GroundSnowLoadLocationPropsCollection)pb).RemoveAt(c--);
				}			
			}
  		}  		
  		else if(pb is WindLoadPropsCollection)
  		{
  			for(int c = 0; c< ((WindLoadPropsCollection)pb).Count; ++c)
			{
  				if(((WindLoadProperties)((WindLoadPropsCollection)pb)[c]).IsDefault)
				{
  					((WindLoadPropsCollection)pb).RemoveAt(c--);
				}			
			}
  		}
	}
	#endregion
	
}
}
