/*
 * Holds the grid wrappers for loading categories: DisplayLoadingCategoryProperties exposes one
 * category's name, description, uniform distributed action and concentrated floor live load, and
 * DisplayLoadingCategoryPropsCollection wraps a list of them. Each wrapper works on its own copy
 * of the record passed in, and several of its fields become read-only when that record is
 * read-only. New and Delete actions are registered only when the running configuration is not
 * BuildingCode. Their static handlers create or remove wrappers in the list and then raise its
 * item-added or item-deleted notification.
 */
using System;
using System.ComponentModel;

using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.Loading.Display;

namespace LormeNix.Engineering.Loading.Display
{
	/// <summary>
	/// summary for DisplayLoadingCategoryProperties
	/// </summary>
	public class DisplayLoadingCategoryProperties : DisplayPropertiesBase
	{
		#region Private Members
		/// <summary>
		/// Copy taken in the constructor; all getters and setters below read and write this copy,
		/// not the caller's record.
		/// </summary>
		private LoadingCategoryProperties loadingCategoryProps = null;
		#endregion	
		
		#region Public Members
		[System.ComponentModel.Browsable(false)]
		public LoadingCategoryProperties LoadingCategoryProps
		{
			get
			{
				return this.loadingCategoryProps;
			}
		}
		
		/// <summary>
		/// Bound by DynamicReadOnly on the name, description and uniform action fields, so a
		/// read-only record locks them in the grid.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool DispPropsReadOnly
		{
			get
			{
				return LoadingCategoryProps.ReadOnly;
			}
		}
		
		/// <summary>
		/// True means the concentrated load is shown: DynamicBrowsable on
		/// DisplayConcentratedLiveLoad displays it for a value of 0 or more and hides it for a
		/// negative value such as -1.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool HideConcFloorLiveLoad
		{
			get
			{
				return loadingCategoryProps.ConcentratedFloorLiveLoad >= 0.0f;
			}
		}
		#endregion
		
		#region Enums	
		/// <summary>
		/// Selects which action GetObjectAction and GetEventHandler build; the list class reuses it
		/// for its New action.
		/// </summary>
		public enum LoadingCategoryAction:byte { New = 0, Delete }
		#endregion
		
		#region Constructors
		public DisplayLoadingCategoryProperties() : this(new LoadingCategoryProperties())
		{
		}
		
		public DisplayLoadingCategoryProperties(LoadingCategoryProperties props)
		{
			this.loadingCategoryProps = new LoadingCategoryProperties(props);
			
			// Initialize takes the read-only flag from the argument record.
			Initialize(props.ReadOnly);
		}
		#endregion
		
		#region Properties
		[LormeNix.DisplayProperties.SortHint(0)]		
		[LormeNix.DisplayProperties.LocDisplayName(BuildingCodeStrings.LoadingCategoryProps_LoadCategoryName)]
		[LormeNix.DisplayProperties.LocDescription(BuildingCodeStrings.LoadingCategoryProps_LoadCategoryNameDescription)]
		[LormeNix.DisplayProperties.DynamicReadOnly("DispPropsReadOnly")]		
		public string DisplayLoadCategoryName 
		{
			get { return LoadingCategoryProps.LoadCategoryName; }
			set 
			{
				// An empty or unchanged name is ignored; otherwise the copy is renamed and
				// TriggerNameChanged receives the new and old names.
				string oldName = LoadingCategoryProps.LoadCategoryName; 
				if(oldName != value && value.Length > 0)
				{
					LoadingCategoryProps.LoadCategoryName = value;
					TriggerNameChanged(value, oldName);
				}
			}

		}
		[LormeNix.DisplayProperties.SortHint(2)]		
		[LormeNix.DisplayProperties.LocDisplayName(BuildingCodeStrings.LoadingCategoryProps_DescriptionName)]
		[LormeNix.DisplayProperties.LocDescription(BuildingCodeStrings.LoadingCategoryProps_DescriptionDescription)]		
		[LormeNix.DisplayProperties.DynamicReadOnly("DispPropsReadOnly")]		
		public string DisplayDescription 
		{
			get { return LoadingCategoryProps.Description; }
			// Stored as given, with no check for empty text.
			set { LoadingCategoryProps.Description = value; }
		}
		
		[LormeNix.DisplayProperties.SortHint(4)]		
		[LormeNix.DisplayProperties.LocDisplayName(BuildingCodeStrings.LoadingCategoryProps_UniformDistributedActionName)]
		[LormeNix.DisplayProperties.LocDescription(BuildingCodeStrings.LoadingCategoryProps_UniformDistributedActionDescription)]
		[LormeNix.DisplayProperties.DynamicReadOnly("DispPropsReadOnly")]		
		public Pressure DisplayUniformDistributedAction 
		{
			// Each read builds a new Pressure from the stored number, with 0 and 100 pounds per
			// square foot converted to internal units as its other two arguments. The setter keeps
			// only Value.
			get { return new Pressure(LoadingCategoryProps.UniformDistributedAction, 0.0f, LormeNix.Foundation.Units.UnitsAPI.ConvertToInternal(100.0f, LormeNix.Foundation.Units.PressureMeasurementUnit.PoundsPerSquareFeet)); }
			set { LoadingCategoryProps.UniformDistributedAction = value.Value; }
		}
		
		[LormeNix.DisplayProperties.SortHint(5)]		
		[LormeNix.DisplayProperties.LocDisplayName(BuildingCodeStrings.LoadingCategoryProps_ConcFloorLiveLoadName)]
		[LormeNix.DisplayProperties.LocDescription(BuildingCodeStrings.LoadingCategoryProps_ConcFloorLiveLoadDescription)]
		[LormeNix.DisplayProperties.DynamicBrowsable("HideConcFloorLiveLoad")]
		public ConcentratedLoad DisplayConcentratedLiveLoad 
		{
			// Built the same way as the uniform action, using 0 and 100 pounds of force converted
			// to internal units; again only Value is written back.
			get { return new ConcentratedLoad(LoadingCategoryProps.ConcentratedFloorLiveLoad, 0.0f, LormeNix.Foundation.Units.UnitsAPI.ConvertToInternal(100.0f, LormeNix.Foundation.Units.ForceMeasurementUnit.Pound)); }
			set { LoadingCategoryProps.ConcentratedFloorLiveLoad = value.Value; }
		}
		#endregion
		
		#region Overrides
		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				// The category name also serves as the item's grid name, so renaming through
				// DisplayLoadCategoryName changes it too.
				return LoadingCategoryProps.LoadCategoryName;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return typeof(DisplayLoadingCategoryProperties).ToString();
			}
		}	
		#endregion

		#region Event Handlers
		private static ObjectAction GetObjectAction(LoadingCategoryAction action)
		{
			switch (action)
			{
				case LoadingCategoryAction.New:
					// The System.Enum cast makes the call bind to the Strings.Text overload that
					// takes System.Enum.
					return new ObjectAction(LormeNix.Infrastructure.Resources.Strings.Strings.Text((System.Enum)(BuildingCodeStrings.LoadingCategoryProps_NewLoadingCategory_ActionName)), ActionType.BeginText, GetEventHandler(LoadingCategoryAction.New));					
				case LoadingCategoryAction.Delete:
					return new ObjectAction(LormeNix.Infrastructure.Resources.Strings.Strings.Text((System.Enum)(BuildingCodeStrings.LoadingCategoryProps_DeleteLoadingCategory_ActionName)), ActionType.BeginText, GetEventHandler(LoadingCategoryAction.Delete));
				default:
					return null;
			}
		}
		
		public static ObjectActionTriggeredEventHandler GetEventHandler(LoadingCategoryAction action)
		{
			switch (action)
			{
				case LoadingCategoryAction.New:
					return new ObjectActionTriggeredEventHandler(NewLoadingCategory);
				case LoadingCategoryAction.Delete:
					return new ObjectActionTriggeredEventHandler(DeleteLoadingCategory);
				default:
					return null;
			}
		}
		
		/// <summary>
		/// Item-level New: needs the list as container, ignores context and adds a category built
		/// from default values, with nothing copied from the selected one.
		/// </summary>
		public static void NewLoadingCategory(IDisplayProperties context, IDisplayProperties container)
		{
			DisplayLoadingCategoryPropsCollection dLoadCategoryCollection = container as DisplayLoadingCategoryPropsCollection;
			if(dLoadCategoryCollection != null)
			{
				DisplayLoadingCategoryProperties dispLoadCategory = new DisplayLoadingCategoryProperties();
				dispLoadCategory.PropertyState = DisplayPropertiesState.New;
				dLoadCategoryCollection.Add(dispLoadCategory);
				dLoadCategoryCollection.TriggerItemAdded(dispLoadCategory);
			}
		}
		
		/// <summary>
		/// Runs only when context is a category wrapper and container is its list; removal happens
		/// before the deleted notification.
		/// </summary>
		public static void DeleteLoadingCategory(IDisplayProperties context, IDisplayProperties container)
		{
			DisplayLoadingCategoryProperties dLoadCategory = context as DisplayLoadingCategoryProperties;
			DisplayLoadingCategoryPropsCollection dLoadCategoryCollection = container as DisplayLoadingCategoryPropsCollection;
			if(dLoadCategory != null && dLoadCategoryCollection != null)
			{
				dLoadCategoryCollection.Remove(dLoadCategory);
				dLoadCategoryCollection.TriggerItemDeleted(dLoadCategory);
			}
		}
		
		private void AddLibraryActions(bool enableDeleteAction)
		{
			// Under the BuildingCode configuration no actions are added, so the grid offers
			// neither New nor Delete for categories; otherwise Delete is enabled only for editable
			// records.
			if(!LormeNix.Settings.ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BuildingCode))
			{
				ObjectAction delAction = GetObjectAction(LoadingCategoryAction.Delete);
				Actions.AddAndEnable(delAction, enableDeleteAction);
				
				ObjectAction NewAction = GetObjectAction(LoadingCategoryAction.New);
				Actions.Add(NewAction);
			}
		}
		#endregion
		
		#region Private Methods
		private void Initialize(bool readOnly)
		{
			// ReadOnly is set before the actions are built, and the same flag decides whether
			// Delete is enabled.
			this.ReadOnly = readOnly;
			bool enableDeleteAction = !readOnly;
			AddLibraryActions(enableDeleteAction);
		}
		#endregion		
	}
	
	#region public class DisplayLoadingCategoryPropsCollection
  	/// <summary> 
	/// Overloaded PropertiesCollection for Display
	/// </summary>
	public class DisplayLoadingCategoryPropsCollection : DisplayPropertiesBase
	{
        #region Private Members
		/// <summary>
		/// Copy of the source list made in the constructor; the wrappers are built from the
		/// source's items.
		/// </summary>
		private LoadingCategoryPropsCollection loadingCategoryPropsCollection = null;
		#endregion
		
		#region Public Members
		[System.ComponentModel.Browsable(false)]
		public LoadingCategoryPropsCollection LoadingCategoryPropsCollection
		{
			get
			{
				return this.loadingCategoryPropsCollection;
			}
		}
		#endregion
		
		#region Constructors
		public DisplayLoadingCategoryPropsCollection() : this(new LoadingCategoryPropsCollection())
		{
		}			

		public DisplayLoadingCategoryPropsCollection(LoadingCategoryPropsCollection props)
		{
			this.loadingCategoryPropsCollection = new LoadingCategoryPropsCollection(props);
			AddLibraryActions();
			
			foreach(PropertiesBase p in props)
			{
				// Items that are not LoadingCategoryProperties fail the as-cast and are skipped.
				LoadingCategoryProperties loadCategoryProps = p as LoadingCategoryProperties;
				if (loadCategoryProps != null)
				{
					DisplayLoadingCategoryProperties displayProps = new DisplayLoadingCategoryProperties(loadCategoryProps);
					this.Add(displayProps);
				} 
			}
			// Sort runs once, after every wrapper has been added.
			Sort();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Unlike the ground snow list, every item is added with no name filter.
		/// </summary>
		public override void Add(IDisplayProperties a)
		{
			base.Add (a);
		}
		#endregion

		#region Overrides
		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return LoadingCategoryPropsCollection.Name; }
		}
		
		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return typeof(DisplayLoadingCategoryPropsCollection).ToString(); }
		}		
		#endregion
		
		#region Event Handlers
	 	/// <summary>
	 	/// Only New is mapped here; any other value, Delete included, gives null.
	 	/// </summary>
	 	public static ObjectAction GetObjectAction(DisplayLoadingCategoryProperties.LoadingCategoryAction action)
		{
			switch (action)
			{
				case DisplayLoadingCategoryProperties.LoadingCategoryAction.New:
					return new ObjectAction(LormeNix.Infrastructure.Resources.Strings.Strings.Text((System.Enum)(BuildingCodeStrings.LoadingCategoryProps_NewLoadingCategory_ActionName)), ActionType.BeginText, GetEventHandler(DisplayLoadingCategoryProperties.LoadingCategoryAction.New));
				default:
					return null;
			}
		}
		
		public static ObjectActionTriggeredEventHandler GetEventHandler(DisplayLoadingCategoryProperties.LoadingCategoryAction action)
		{
			switch (action)
			{
				case DisplayLoadingCategoryProperties.LoadingCategoryAction.New:
					return new ObjectActionTriggeredEventHandler(NewLoadingCategory);
				default:
					return null;
			}
		}
		
		/// <summary>
		/// List-level New: the list arrives as context, and a default category is added just as the
		/// item handler does.
		/// </summary>
		public static void NewLoadingCategory(IDisplayProperties context, IDisplayProperties container)
		{
			DisplayLoadingCategoryPropsCollection dLoadCategoryCollection = context as DisplayLoadingCategoryPropsCollection;
			if(dLoadCategoryCollection != null)
			{
				DisplayLoadingCategoryProperties dispLoadCategory = new DisplayLoadingCategoryProperties();
				dispLoadCategory.PropertyState = DisplayPropertiesState.New;
				dLoadCategoryCollection.Add(dispLoadCategory);
				dLoadCategoryCollection.TriggerItemAdded(dispLoadCategory);
			}
		}
			
		private void AddLibraryActions()
		{
			// Same configuration rule as the item wrapper: under BuildingCode the list has no New
			// action.
			if(!LormeNix.Settings.ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BuildingCode))
			{
                ObjectAction NewAction = new ObjectAction(LormeNix.Infrastructure.Resources.Strings.Strings.Text((System.Enum)(BuildingCodeStrings.LoadingCategoryProps_NewLoadingCategory_ActionName)), ActionType.BeginText, GetEventHandler(DisplayLoadingCategoryProperties.LoadingCategoryAction.New));
				Actions.Add(NewAction);
			}
		}
		#endregion
	}
	#endregion	
}
