/*
 * Wraps one ground snow load location record for a property grid, showing its location name and,
 * for records that are not defaults, a separate display name, and supplying New and Delete
 * actions. The constructor passes the record to the base wrapper. Initialize then copies the
 * record's read-only flag and registers the actions, with Delete enabled only for editable
 * records. When an action fires, the static handlers create or remove wrappers in the owning
 * DisplayGroundSnowLoadLocationPropsCollection. They then raise that list's item-added or
 * item-deleted notification.
 */
using System.ComponentModel;


using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.DisplayProperties;

namespace LormeNix.Engineering.Loading.Display
{
	/// <summary>
	/// summary for Display Ground Snow Load Location Properties
	/// </summary>
	public class DisplayGroundSnowLoadLocationProperties : DisplayRegionGroundSnowLoadingProperties
	{
	#region Public Members
	/// <summary>
	/// Returns the base wrapper's ContainedProps cast to the location record type; the cast gives
	/// null if ContainedProps is of another type, and the members below that read this property
	/// dereference it directly.
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	internal GroundSnowLoadLocationProperties GroundSnowLoadLocProps
	{
		get { return ContainedProps as GroundSnowLoadLocationProperties; }
	}
	#endregion
	
	#region Enums	
	/// <summary>
	/// Selects which action GetObjectAction and GetEventHandler build; the list class reuses this
	/// enum for its own New action.
	/// </summary>
	public enum GroundSnowLoadLocAction:byte { New = 0, Delete }
	#endregion
	
	#region Constructors
	/// <summary>
	/// Builds a fresh record for the given region type and hands it to the other constructor, so
	/// both construction paths run Initialize.
	/// </summary>
	public DisplayGroundSnowLoadLocationProperties(RegionGroundSnowLoadingProperties.GeneralRegionType generalRegion) : this(new GroundSnowLoadLocationProperties(generalRegion))
	{
	}
	
	public DisplayGroundSnowLoadLocationProperties(GroundSnowLoadLocationProperties props) : base(props)
	{
		Initialize(props.ReadOnly);
	}
	#endregion

	#region Overrides
	[System.ComponentModel.Browsable(false)]
	public override string DisplayPropertyName
	{
		get 
		{ 	
			// Records that are not defaults are named by their display name; default records are
			// named by the raw Location value.
			if(IsUserModified)
				return GroundSnowLoadLocProps.LocationDisplayName; 
			
			return GroundSnowLoadLocProps.Location;
		}
	}

	[System.ComponentModel.Browsable(false)]
	public override string DisplayPropertyTypeName
	{
		get { return typeof(DisplayGroundSnowLoadLocationProperties).ToString(); }
	}	
	
	//This property is not browsedable - Only c# can get/set its value	
	[System.ComponentModel.Browsable(false)]
	public override string GroundSnowLoadDisplayName
	{
		// Both captions come from the localized string table rather than from the record, so every
		// location shows the same label and description.
		get { return LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.Caption_GroundSnowLoad_Name);}
	}
	
	//This property is not browsedable - Only c# can get/set its value	
	[System.ComponentModel.Browsable(false)]
	public override string GroundSnowLoadDesrciption
	{
		get { return LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.Caption_GroundSnowLoad_Desc);}
	}
	#endregion
	
	#region Public Methods
	/// <summary>
	/// True when the record is not a default; DynamicBrowsable on DisplayLocationName uses it to
	/// show that field, and DisplayPropertyName uses it to choose which name to report.
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	public bool IsUserModified
	{
		get { return !GroundSnowLoadLocProps.IsDefault; }
	}
	#endregion
	
	#region Public Properties
	[LormeNix.DisplayProperties.SortHint(0)]		
	[LormeNix.DisplayProperties.CategorySortHint(BuildingCodeStrings.GroundSnowLoadLocProps_GroundSnowValues_CategoryName, 50)]
	[LormeNix.DisplayProperties.LocDisplayName(BuildingCodeStrings.GroundSnowLoadLocProps_Location_Name)]
	[LormeNix.DisplayProperties.LocDescription(BuildingCodeStrings.GroundSnowLoadLocProps_Location_Descr)]
	public string DisplayLocation
	{
		get { return GroundSnowLoadLocProps.Location; }
		set 
		{ 
			// An unchanged or empty new name is ignored; otherwise the record is renamed first and
			// TriggerNameChanged is then given both the new and the old name.
			string oldName = GroundSnowLoadLocProps.Location;
			if(oldName != value && value.Length > 0)
			{
				GroundSnowLoadLocProps.Location = value;
				TriggerNameChanged(value, oldName);
			}
		}
	}
	
	[LormeNix.DisplayProperties.SortHint(1)]		
	[LormeNix.DisplayProperties.CategorySortHint(BuildingCodeStrings.GroundSnowLoadLocProps_GroundSnowValues_CategoryName, 50)]
	[LormeNix.DisplayProperties.LocDisplayName(BuildingCodeStrings.GroundSnowLoadLocProps_Display_Location_Name)]
	[LormeNix.DisplayProperties.LocDescription(BuildingCodeStrings.GroundSnowLoadLocProps_Display_Location_Name_Descr)]
	[LormeNix.DisplayProperties.DynamicBrowsable("IsUserModified")]
	public string DisplayLocationName
	{
		get { return GroundSnowLoadLocProps.LocationDisplayName;}
	}

	#endregion
	#region Event Handlers
	/// <summary>
	/// Pairs a localized caption with the handler from GetEventHandler; any enum value other than
	/// New or Delete gives null.
	/// </summary>
	private static ObjectAction GetObjectAction(GroundSnowLoadLocAction action)
	{
		switch (action)
		{
			case GroundSnowLoadLocAction.New:
				return new ObjectAction(LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.GroundSnowLoadLocProps_New_ActionName), ActionType.BeginText, GetEventHandler(GroundSnowLoadLocAction.New));					
			case GroundSnowLoadLocAction.Delete:
				return new ObjectAction(LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.GroundSnowLoadLocProps_Delete_ActionName), ActionType.BeginText, GetEventHandler(GroundSnowLoadLocAction.Delete));
			default:
				return null;
		}
	}
	
	public static ObjectActionTriggeredEventHandler GetEventHandler(GroundSnowLoadLocAction action)
	{
		switch (action)
		{
			case GroundSnowLoadLocAction.New:
				return new ObjectActionTriggeredEventHandler(NewGroundSnowLoadLocation);
			case GroundSnowLoadLocAction.Delete:
				return new ObjectActionTriggeredEventHandler(DeleteGroundSnowLoadLocation);
			default:
				return null;
		}
	}
	
	/// <summary>
	/// Item-level New: the container must be the owning list, otherwise nothing happens. If the
	/// action was started from an existing location, the new record copies that location's values
	/// through CopyProps, so the new entry starts from the selected one.
	/// </summary>
	public static void NewGroundSnowLoadLocation(IDisplayProperties context, IDisplayProperties container)
	{
		DisplayGroundSnowLoadLocationPropsCollection gSLLocCollection = container as DisplayGroundSnowLoadLocationPropsCollection;
		if(gSLLocCollection != null)
		{
			DisplayGroundSnowLoadLocationProperties newProps = GetDisplayProps(gSLLocCollection.ContainedProps.Name);
			if(context is DisplayGroundSnowLoadLocationProperties && (newProps.ContainedProps as GroundSnowLoadLocationProperties) != null)
			{
				(newProps.ContainedProps as GroundSnowLoadLocationProperties).CopyProps((context as DisplayGroundSnowLoadLocationProperties).ContainedProps as GroundSnowLoadLocationProperties, true);
			}
			
			// The New state is set before the item is added and before the added notification is
			// raised.
			newProps.PropertyState = DisplayPropertiesState.New;
			gSLLocCollection.Add(newProps);
			gSLLocCollection.TriggerItemAdded(newProps);
		}
	}
	
	public static DisplayGroundSnowLoadLocationProperties GetDisplayProps(string groundSnowLoadLocPropsCollName)
	{
		// The region type is chosen by comparing the list's name with localized group captions, so
		// a match needs the name to equal the text in the current language. A name matching
		// neither caption gets a record from the parameterless constructor.
		if(groundSnowLoadLocPropsCollName == LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.DisplayMyStateGroup))
		{
			return new DisplayGroundSnowLoadLocationProperties(RegionGroundSnowLoadingProperties.GeneralRegionType.AS);
		}
		else if(groundSnowLoadLocPropsCollName == LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.DisplayMyProvinceGroup))
		{
			return new DisplayGroundSnowLoadLocationProperties(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS);
		}
		else 
		{
			return new DisplayGroundSnowLoadLocationProperties(new GroundSnowLoadLocationProperties());
		}
	}
	
	/// <summary>
	/// Runs only when context is a location wrapper and container is its list; the wrapper is
	/// removed before the deleted notification is raised.
	/// </summary>
	public static void DeleteGroundSnowLoadLocation(IDisplayProperties context, IDisplayProperties container)
	{
		DisplayGroundSnowLoadLocationProperties dGroundSnowLoadLoc = context as DisplayGroundSnowLoadLocationProperties;
		DisplayGroundSnowLoadLocationPropsCollection dGroundSnowLoadLocPropsCollection = container as DisplayGroundSnowLoadLocationPropsCollection;
		if(dGroundSnowLoadLoc != null && dGroundSnowLoadLocPropsCollection != null)
		{
			dGroundSnowLoadLocPropsCollection.Remove(dGroundSnowLoadLoc);
			dGroundSnowLoadLocPropsCollection.TriggerItemDeleted(dGroundSnowLoadLoc);
		}
	}
	
	/// <summary>
	/// Delete is always registered but enabled only when the record is editable; New is added
	/// without an enable flag.
	/// </summary>
	private void AddLibraryActions(bool enableDeleteAction)
	{	
		ObjectAction delAction = GetObjectAction(GroundSnowLoadLocAction.Delete);
		Actions.AddAndEnable(delAction, enableDeleteAction);
		
		ObjectAction NewAction = GetObjectAction(GroundSnowLoadLocAction.New);
		Actions.Add(NewAction);
	}
	#endregion
	
	#region Private Methods
	/// <summary>
	/// ReadOnly is set from the record before the actions are built, and the same flag decides
	/// whether Delete is enabled.
	/// </summary>
	private void Initialize(bool readOnly)
	{
		this.ReadOnly = readOnly;
		bool enableDeleteAction = !readOnly;
		AddLibraryActions(enableDeleteAction);
	}
	#endregion
}
}
