/*
 * Wraps a list of ground snow load locations for the property grid. The constructor copies the
 * source list, wraps each location record in a DisplayGroundSnowLoadLocationProperties, filters
 * some names out through Add and sorts the result. A single New action at list level adds a
 * location whose region type follows the list's name, reusing the item class's factory
 * GetDisplayProps.
 */
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.DisplayProperties;

namespace LormeNix.Engineering.Loading.Display
{
  	/// <summary> 
	/// Overloaded PropertiesCollection for Display
	/// </summary>
	public class DisplayGroundSnowLoadLocationPropsCollection : DisplayPropertiesBase
	{
        #region Private Members
		/// <summary>
		/// Copy of the source list made in the constructor; the display wrappers are built from the
		/// items of the source, not of this copy.
		/// </summary>
		private GroundSnowLoadLocationPropsCollection groundSnowLoadLocPropsCollection = null;
		#endregion
		#region Public Members
		[System.ComponentModel.Browsable(false)]
		public GroundSnowLoadLocationPropsCollection GroundSnowLoadLocPropsCollection
		{
			get
			{
				return this.groundSnowLoadLocPropsCollection;
			}
		}
		#endregion
		
		#region Constructors
		public DisplayGroundSnowLoadLocationPropsCollection() : this(new GroundSnowLoadLocationPropsCollection())
		{
		}			

		public DisplayGroundSnowLoadLocationPropsCollection(GroundSnowLoadLocationPropsCollection props)
		{
			this.groundSnowLoadLocPropsCollection = new GroundSnowLoadLocationPropsCollection(props);
			AddLibraryActions();
			
			// The foreach variable's declared type already casts each item, so the null check
			// below only skips null entries.
			foreach(GroundSnowLoadLocationProperties p in props)
			{
				GroundSnowLoadLocationProperties groundSnowLoadProps = p as GroundSnowLoadLocationProperties;
				if (groundSnowLoadProps != null)
				{
					DisplayGroundSnowLoadLocationProperties displayProps = new DisplayGroundSnowLoadLocationProperties(groundSnowLoadProps);
					this.Add(displayProps);
				} 
			}
			// Sort runs once, after every wrapper has gone through Add.
			Sort();
		}
		#endregion

		#region Methods		
		/// <summary>
		/// An item whose display name is one of the eight listed codes is dropped without being
		/// added or reported; all others go to the base list. For a location wrapper,
		/// DisplayPropertyName is its display name when the record is user-modified and its raw
		/// location otherwise, so the test follows that choice.
		/// </summary>
		public override void Add(IDisplayProperties a)
		{	
			//Previously reserved Regions (ACT, NSW, NT, QLD, SA, TAS, VIC, WA) are not being showed in "My State" section in the LEditor
			if ( (a.DisplayPropertyName ==  "ACT") || (a.DisplayPropertyName ==  "NSW") || (a.DisplayPropertyName ==  "NT") || (a.DisplayPropertyName ==  "QLD") || (a.DisplayPropertyName ==  "SA") || (a.DisplayPropertyName ==  "TAS") || (a.DisplayPropertyName ==  "VIC") || (a.DisplayPropertyName ==  "WA") )
			{
				return;
			}
			
			base.Add (a);
		}
		#endregion

		#region Overrides
		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return GroundSnowLoadLocPropsCollection.Name; }
		}
		
		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return typeof(DisplayGroundSnowLoadLocationPropsCollection).ToString(); }
		}		
		#endregion
		
		#region Event Handlers
		private static ObjectAction GetObjectAction(DisplayGroundSnowLoadLocationProperties.GroundSnowLoadLocAction action)
		{
			switch (action)
			{
				case DisplayGroundSnowLoadLocationProperties.GroundSnowLoadLocAction.New:
					return new ObjectAction(LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.GroundSnowLoadLocationName), ActionType.BeginText, GetEventHandler(DisplayGroundSnowLoadLocationProperties.GroundSnowLoadLocAction.New));
				default:
					return null;
			}
		}
		
		public static ObjectActionTriggeredEventHandler GetEventHandler(DisplayGroundSnowLoadLocationProperties.GroundSnowLoadLocAction action)
		{
			switch (action)
			{
				case DisplayGroundSnowLoadLocationProperties.GroundSnowLoadLocAction.New:
					return new ObjectActionTriggeredEventHandler(NewGroundSnowLoadLocation);
				default:
					return null;
			}
		}
		
		/// <summary>
		/// List-level New: unlike the item handler, the list arrives as context, and the new record
		/// starts from its region defaults with nothing copied.
		/// </summary>
		public static void NewGroundSnowLoadLocation(IDisplayProperties context, IDisplayProperties container)
		{
			DisplayGroundSnowLoadLocationPropsCollection gSLLocCollection = context as DisplayGroundSnowLoadLocationPropsCollection;
			if(gSLLocCollection != null)
			{
				DisplayGroundSnowLoadLocationProperties newProps = DisplayGroundSnowLoadLocationProperties.GetDisplayProps(gSLLocCollection.ContainedProps.Name);
				newProps.PropertyState = DisplayPropertiesState.New;
				gSLLocCollection.Add(newProps);
				gSLLocCollection.TriggerItemAdded(newProps);
			}
		}
			
		private void AddLibraryActions()
		{
			// Built inline with the same caption and handler that GetObjectAction would produce
			// for New.
			ObjectAction NewAction = new ObjectAction(LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.GroundSnowLoadLocationName), ActionType.BeginText, GetEventHandler(DisplayGroundSnowLoadLocationProperties.GroundSnowLoadLocAction.New));

			Actions.Add(NewAction);
		}
		#endregion
	}


}
