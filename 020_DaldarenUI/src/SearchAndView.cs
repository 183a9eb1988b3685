using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents;
using DevComponents.DotNetBar;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Shared.DebugTools;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Settings;


namespace Daldaren.UI
{
	/// <summary>
	/// This view implements all functionality associated with the Search and View tab integrated into the application. This view provides grid based representations of the elements defined in the loaded jobs
	/// organized by Entity Type. Users are able to select elements and trigger various model operation then select those items.
	/// </summary>
	public class SearchAndView : BaseView, ISecondaryView
	{
			#region Member Variables
			/// <summary>Control shown representing the Search and View interface.</summary>
			private SnVControl					_svControl;
			/// <summary>Instance of the presenter currentl ybeing shown/handled by the control.</summary>
			private SearchAndViewPresenter		_currentPresenter;
			/// <summary>Flag to determine whether or not the view should be updating or not.</summary>
			private Boolean						_allowUpdate;
			/// <summary>Data about the job that's currently being represented.</summary>
			private JobComparisonData			_currentJobData;
			/// <summary>List of Presenters that have been used to represent jobs.</summary>
			private Dictionary< JobComparisonData, SearchAndViewPresenter > _presenters;
			#endregion

			#region Constructor
			/// <summary>Initializes a new instance of the <see cref="SearchAndView"/> class.</summary>
			/// <param name="parent">The form that will host this view.</param>
			public SearchAndView( MainFrame parent ) : base( parent, ViewType.SearchNView, -1, false )
			{
				_svControl = new SnVControl( this );
				_allowUpdate = true;
				_presenters = new Dictionary< JobComparisonData, SearchAndViewPresenter >();

				// Prepare our display control.
				_svControl.Dock = DockStyle.Fill;
				_svControl.Visible = false;
				Controls.Add( _svControl );
				
				DisplayTitlebar();
			}
			#endregion

			#region Overrides
			/// <summary>Gets the type of view that this view represents.</summary>
			/// <value>The type of view.</value>
			public override ViewType ViewType
			{
				get
				{
					// While another view is active this view reports that view's type, so its
					// input is handled as if from the active tab.
					BaseView activeView = mainFrame.ActiveView;
					if ( ( activeView == null ) || ( this == activeView ) )
						return base.ViewType;
					else
						return activeView.ViewType;
				}
			}

			/// <summary>Display the results of user selections to view the latest layout.</summary>
			public override void OnAppIdleBufferUpdate()
			{
				UpdateData();
			}

			/// <summary>Passes the job change notification on when updates are allowed.</summary>
			public override void JobChanged()
			{
				if ( AllowUpdate == true )
				{
					base.JobChanged();
				}
			}

			/// <summary>Determines whether this instance supports a particular job-based application style.</summary>
			/// <param name="style">Job-based style to verify.</param>
			/// <returns>
			/// <c>True</c> if the specified application style is supported; otherwise, <c>False</c>.
			/// </returns>
			public override Boolean SupportsJobStyle( JobApplicationStyle style )
			{
				// Production entry style is the only job style not supported.
				return !style.HasFlag( JobApplicationStyle.ProductionEntry );
			}

			/// <summary>
			/// Handles custom view state persistence that should occur before general view state is saved (even whether or not it has changed).
			/// </summary>
			public override void OnBeforeSaveWindowState()
			{
				base.OnBeforeSaveWindowState();

				if ( mainFrame.IsClosing )
				{
					// The list is copied first because unregistering changes the DockControls
					// collection that GetAllSupplimentalViews enumerates.
					foreach ( SnVGroupControl supplView in GetAllSupplimentalViews().ToList() )
					{
						DockContainerItem item = MainFrm.CommandUI.FindBarItem( supplView );
						// Only group views that are closed or hidden at shutdown are unregistered
						// and removed from their bar; visible ones stay so their layout is kept.
						if ( ( item == null ) || ( item.Visible == false ) )
						{
							MainFrm.VisibilityManager.UnRegister( supplView );

							if ( ( item != null ) && ( item.ContainerControl is DevComponents.DotNetBar.Bar == true ) )
							{
								DevComponents.DotNetBar.Bar bar = item.ContainerControl as DevComponents.DotNetBar.Bar;
								bar.Items.Remove( item );
								// A bar left with no items is removed so no empty docked bar is
								// restored on the next start.
								if ( bar.Items.Count == 0 )
									MainFrm.CommandUI.BarManager.RemoveBar( bar );
							}
						}
					}
				}
			}
	
			/// <summary>
			/// Handles the custom logic necessary to restore a particular view type to it's default display configuration.
			/// </summary>
			public override void OnBeforeRestoreDefaultWindowState()
			{
				base.OnBeforeRestoreDefaultWindowState();

				// Existing group views are unregistered before the defaults are re-created,
				// otherwise the old and new views would both stay registered.
				foreach ( SnVGroupControl supplView in GetAllSupplimentalViews().ToList() )
				{
					MainFrm.VisibilityManager.UnRegister( supplView );
				}

				SearchAndViewSettings key = Program.Services.GetProgramSetting< SearchAndViewSettings >();
				String id = CreateMainframeWindowID();
				// The stored entries for this frame are dropped first and replaced only by the
				// frame's defaults; with no defaults the frame ends up with no group views.
				key.SupplementalViews.Remove( id );

				Guid settingsType = RuntimeSettingTypes.GetSettingTypeID( typeof( DisplaySearchAndViewSettings ) );
				SearchAndViewSettings defaults = ( SearchAndViewSettings )Program.Services.GetLormeNixDefaults( settingsType );
				if ( ( defaults != null ) && ( defaults.SupplementalViews.ContainsKey( id ) ) )
				{
					key.SupplementalViews.AddRange( id, defaults.SupplementalViews.GetValues( id ) );
				}
				Program.Services.SetProgramSetting< SearchAndViewSettings >( key );


				// Runs after the setting is saved because CreateAllSupplimentalViews reads the
				// views back from the program setting.
				CreateAllSupplimentalViews();
			}

			/// <summary>Raises the <see cref="E:System.Windows.Forms.Form.Closing"/> event.</summary>
			/// <param name="e">A <see cref="T:System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
			protected override void OnClosing( System.ComponentModel.CancelEventArgs e )
			{
				base.OnClosing( e );

				// Group view layouts are saved after the base closing logic, whether or not the
				// close is cancelled.
				SaveCurrentSupplimentalViewState();
			}
			#endregion

			#region Member variable helpers
			/// <summary>Triggers the Supplimental Views to save their grid state for this view type.</summary>
			internal void SaveCurrentSupplimentalViewState()
			{
				SearchAndViewSettings key = Program.Services.GetProgramSetting< SearchAndViewSettings >();
				string id = CreateMainframeWindowID();
				var currentViews = key.SupplementalViews.GetValues( id );
				var views = GetAllSupplimentalViews();

				// Clear our any *possible* stored states if neither key has active values.
				// This allows for optimized no-op when the standard view is used and we're asked to save
				// the layout.
				if ( ( currentViews.Any() == true ) || ( views.Any() == true ) )
				{
					// All stored entries for this frame are replaced by the open views, so a view
					// closed since the last save drops out of the setting.
					key.SupplementalViews.Remove( id );

					foreach ( SnVGroupControl view in views )
					{
						ModelDataGroupKey groupKey = view.GroupKey;
						// Core groups are stored by their core type, others by their type list and
						// name, so the key can be rebuilt by ModelDataGroupKey on restore.
						SearchAndViewGroupDefinition groupDefinition = groupKey.IsCoreGroup ? new SearchAndViewGroupDefinition( groupKey.CoreGroupType ) :
																							  new SearchAndViewGroupDefinition( groupKey.GroupTypes, groupKey.GroupName );
						groupDefinition.AutoExpandGroupRows = groupKey.AutoExpandGroupRows;

						SearchAndViewGroupSettings settings = new SearchAndViewGroupSettings( groupDefinition );
						settings.Visible = true;
						settings.OptionsLayoutStoreAllOptions = true;
						settings.GridLayout = view.SaveGridState();
						key.SupplementalViews.Add( id, settings );
					}


					Program.Services.SetProgramSetting< SearchAndViewSettings >( key );
				}
			}

			/// <summary>Create our necessary controls to start using this view.</summary>
			private void Initialize()
			{
				{
					// One presenter is kept per job, so returning to a job reuses its presenter
					// and its grid state.
					if ( Presenters.ContainsKey( CurrentJobData ) == true )
						CurrentPresenter = Presenters[ CurrentJobData ];
					else
						CurrentPresenter = new SearchAndViewPresenter( _svControl.GetDisplayedData,
																	   _svControl.CurrentDisplayedGroups );
					// The control is initialised and shown only on first use; until then it stays
					// hidden as set in the constructor.
					if ( _svControl.Initialized == false )
					{
						_svControl.Initialize();
						_svControl.Visible = true;
					}

					// The router must get the presenter before LoadPresenter so the control is
					// bound to the presenter the router drives.
					viewRouter.ViewPresenter = CurrentPresenter;
					Presenters[ CurrentJobData ] = CurrentPresenter;
					_svControl.LoadPresenter( CurrentPresenter );
				}
			}

			/// <summary>Handles any custom actions the view needs to configure itself to use the available job data.</summary>
			/// <param name="factory">Factory necessary to configure functionality for a particular job/design.</param>
			/// <param name="newJobData">Data about the job that should be set.</param>
			/// <returns>
			/// <c>True</c> if the presenter logic has been updated and an update should occur; 
			/// otherwise <c>False</c> if no logic has changed.
			/// </returns>
			public override Boolean SetJob( IViewRouterFactory factory, JobComparisonData newJobData )
			{
				Boolean setNewJob = false;
				// A null factory means no job is available, so the view is emptied while the
				// cached presenters are kept.
				if ( factory == null )
				{
					CurrentJobData = JobComparisonData.Empty;
					Clear( false );
				}
				else if ( newJobData != CurrentJobData )
				{
					StatusListener.UpdateStatus( "SnV SetJob" );

					// Clear our existing data.
					if ( viewRouter != null )
					{
						// The old router is unsubscribed before being replaced so it stops sending
						// events to this view.
						viewRouter.Unsubscribe( this );
						Clear(false);
					}

					// Create a new IViewRouter to manage this View from the factory.
					viewRouter = factory.NewViewRouter();
					SubscribeToViewRouter( viewRouter );

					CurrentJobData = newJobData;
					// When neither this tab nor a group view is visible, set-up is put off until
					// OnVisibleChanged.
					if ( ShouldPerformUpdate() == true )
					{
						Initialize();
						CurrentPresenter.JobHasChanged();
					}

					setNewJob = true;
				}

				return setNewJob;
			}

			/// <summary>Handles any custom actions the view needs to do in response to the selected job being closed.</summary>
			/// <param name="closedJobData">Object that represents the job whose was closed.</param>
			public override void OnJobClosed( JobComparisonData closedJobData )
			{
				base.OnJobClosed( closedJobData );

				// The closed job's presenter is discarded even when it is not the current job.
				Presenters.Remove( closedJobData );
				if ( closedJobData == CurrentJobData )
				{
					Clear( false );
				}
			}

			/// <summary>Handles any custom actions the view needs to clear it's data in response to the selected job being reset/cleared.</summary>
			public override void OnClear()
			{
				// Unlike a job close, a reset also drops every cached presenter.
				Clear( true );
			}

			/// <summary>Triggers a view to update its content even if there have been no direct changes.</summary>
			public override void InvalidateView()
			{
				if ( CurrentPresenter != null )
				{
					_svControl.BeginUpdate();
					CurrentPresenter.Flush();
					_svControl.EndUpdate();
				}
			}
      
			/// <summary>Display the viewname in the titlebar.</summary>
			protected override void DisplayTitlebar()
			{
				// The name and caption share one localised string.
				Name = Text = Strings.Text( Strings.ID.SearchNViewViewName );
			}

			/// <summary>Passes the details of mouse actions to the view.</summary>
			/// <param name="info">Information regarding the mouse events.</param>
			/// <returns><c>True</c> if the event was handled; otherwise, <c>False</c>.</returns>
			public override Boolean MouseButton( UserInput info )
			{
				Boolean eventHandled = false;

				if ( ( info != null ) && ( ViewRouter != null ) )
				{
					// The router is given this view's reported type, which is the active tab's
					// type when another view is active.
					ViewRouter.ViewType = this.ViewType;
					AppPortal.ProcessMouseButton( ref info, ViewRouter );
					eventHandled = true;
				}

				return eventHandled;
			}

			/// <summary>Saves the view state as needed so it can be restored later.</summary>
			internal void SaveUIViewState()
			{
				_svControl.SaveLastActiveUserFilter();
			}

			/// <summary>Notify the view that the view has changed some of its properties.  This is called as a direct result of the view layer
			/// receiving notification that the current viewed entity has changed.</summary>
			/// <param name="args">Event args that contain the previous and current ViewDetails, the two events that caused the change, and
			/// the event that caused the change.</param>
			public override void OnCurrentViewedEntityChanged( ViewChangedEventArgs args )
			{
				_svControl.BeginUpdate();
				
				// Filters are kept per view type, so the filter is swapped only when the type ID
				// changes, for example from "MainTableView|Wall" to a different object type.
				String prevFilterTypeID = GenerateFilterTypeID( args.PrevDetails );
				String currFilterTypeID = GenerateFilterTypeID( args.CurrDetails );
				if ( prevFilterTypeID != currFilterTypeID )
					_svControl.SetFilterForActiveViewType( prevFilterTypeID, currFilterTypeID );

				if ( CurrentPresenter != null )
				{
					CurrentPresenter.UpdateEntitySpecificInformation( args );
					MainFrm.RequestAppIdleBufferUpdate( this );
				}

				_svControl.EndUpdate();

				// Scrolling runs after EndUpdate so the row exists in the refreshed grid; a
				// job-level selection has no row to show.
				if ( ( args.CurrDetails.IsJob == false ) && ( ShouldPerformUpdate() == true ) )
					_svControl.MakeRowVisible( args.CurrDetails.ObjectID );
			}

			/// <summary>Creates an ID that can be used to distinguish various main/peripheral views and object types that have different styles of filters specified.</summary>
			/// <param name="viewInfo">Object whose ID information should be generated.</param>
			/// <returns>Unique ID for this configuration of view/object type.</returns>
			internal static String GenerateFilterTypeID( ViewDetails viewInfo )
			{
				// An empty ViewDetails yields null, which still compares unequal to a real ID and
				// triggers a filter swap.
				if ( viewInfo.IsEmpty() == false )
				{
					ViewType viewType = viewInfo.ViewType;
					String objName = viewInfo.ObjectTypeName;

					// Planar records in the main table get the model style added, giving three
					// parts such as "MainTableView|Name|Planar".
					if ( ( viewType == ViewType.MainTableView ) && ( viewInfo.ModelStyle == ModelingStyle.Planar ) )
						objName = String.Format( "{0}|{1}", objName, viewInfo.ModelStyle );	// plats & plys appear differently when being used (both record type) so we need to seperate them
					
					return String.Format( "{0}|{1}", viewType, objName );
				}

				return null;
			}

			/// <summary>
			/// Handles the common logic to perform whenever we go a SetJob call.
			/// Handles the common logic to perform whenever we go a OnJobClosed call, or a SetJob call with a null Factory.
			/// </summary>
			private void Clear( Boolean clearPresenters )
			{
				// With no router nothing is cleared, so the current job data and presenter are
				// left as they are.
				if ( viewRouter != null )
				{
					if ( CurrentPresenter != null )
					{
						_svControl.UnloadPresenter();
					}

					viewRouter.Unsubscribe( this );
					viewRouter = null;
					CurrentJobData = JobComparisonData.Empty;
					CurrentPresenter = null;
					if ( clearPresenters == true )
						_presenters.Clear();
				}
			}
			#endregion

			#region Properties
			/// <summary>Flag to determine whether or not the view should be updating or not.</summary>
			internal Boolean AllowUpdate
			{
				get { return _allowUpdate; }
				set { _allowUpdate = value; }
			}

			/// <summary>Instance of the presenter currentl ybeing shown/handled by the control.</summary>
			internal SearchAndViewPresenter CurrentPresenter
			{
				get { return _currentPresenter; }
				set { _currentPresenter = value; }
			}

			/// <summary>Data about the job that's currently being represented.</summary>
			private JobComparisonData CurrentJobData
			{
				get { return _currentJobData; }
				set { _currentJobData = value; }
			}

			/// <summary>List of Presenters that have been used to represent jobs.</summary>
			private Dictionary< JobComparisonData, SearchAndViewPresenter > Presenters
			{
				get { return _presenters; }
			}
			#endregion

			#region Util
			/// <summary>Requests the latest data from the presenter.</summary>
			private void UpdateData()
			{
				if ( CurrentPresenter != null )
				{
					// When no grid is shown the presenter is told the update was skipped rather
					// than being updated.
					if ( ShouldPerformUpdate() == true )
					{
						StatusListener.UpdateStatus( "Updating SnV" );

						_svControl.BeginUpdate();
						CurrentPresenter.Update( false );
						_svControl.EndUpdate();
						// FinishedUpdating is called after EndUpdate, once the grid has been
						// redrawn.
						CurrentPresenter.FinishedUpdating();
					}
					else
					{
						_svControl.BeginUpdate();
						CurrentPresenter.SkipUpdate( true );
						_svControl.EndUpdate();
					}
				}
			}

			/// <summary>Determines if the view should be updating its data or not.</summary>
			/// <remarks>The view should update if the main view is visible, or if there are Supplimental view active.</remarks>
			/// <returns>True if the view should update, otherwise false.</returns>
			private Boolean ShouldPerformUpdate()
			{
				// Docked group views can be visible while this tab is hidden, so the data is still
				// refreshed for them; only with neither visible is the update skipped.
				return ( this.Visible == true ) || ( GetAllSupplimentalViews().Any() == true );
			}

			/// <summary>Gets all supplimental views.</summary>
			internal IEnumerable< SnVGroupControl > GetAllSupplimentalViews()
			{
				// Matches by runtime type among every registered dock control, so any
				// SnVGroupControl in the visibility manager counts, not only ones this view
				// created.
				return MainFrm.VisibilityManager.DockControls.Where( ( v ) => (v is SnVGroupControl) ).Cast<SnVGroupControl>();
			}
			
			/// <summary>Create all supplimental Views</summary>
			internal void CreateAllSupplimentalViews()
			{
				SearchAndViewSettings key = Program.Services.GetProgramSetting< SearchAndViewSettings >();
				String id = CreateMainframeWindowID();
				foreach ( SearchAndViewGroupSettings settings in key.SupplementalViews.GetValues( id ) )
				{
					ModelDataGroupKey groupKey = new ModelDataGroupKey( settings.GroupDefinition );
					SnVGroupControl view = _svControl.CreateSupplimentalView( groupKey, settings.GridLayout );
					MainFrm.VisibilityManager.Register( view );
				}
			}

			/// <summary>Creates a string that can be used to uniquely identify this view in persisted data structures.</summary>
			private String CreateMainframeWindowID()
			{
				// The key is the frame's type name, with ":" and the peripheral view name appended
				// for peripheral frames, so each frame stores its own set of group views.
				String id = MainFrm.GetType().Name;
				if ( MainFrm.IsPeripheralViewFrame == true )
				{
					id = id + ":" + MainFrm.ViewFrameOptions.PeripheralViewName;
				}
				return id;
			}

			/// <summary>Processes the selection changed event triggered by the grid when a selection has changed.</summary>
			/// <param name="sender">Control triggering the event.</param>
			/// <param name="data">Arguments describing the change event.</param>
			internal void OnSelectionChanged( Object sender, SelectionChangeEventArgs data )
			{
				UserInput mouseInfo = new UserInput()
				{
					ViewType = this.ViewType,
					SelectedEntityIDs = data.SelectedIds.ToList(),
					EventDetails = UserInput.InputEvent.NonRenderWindowInput,
					CommandModelUpdateInfo = data.CommandModelUpdateInfo,
				};

				MouseButton( mouseInfo );
			}

			/// <summary>Processes the show menu command from the grid used to trigger a menu to be displayed from a right click.</summary>
			/// <param name="location">Location within the parent control whose context menu should be displayed.</param>
			/// <param name="parent">Control whose context menu is being displayed.</param>
			internal void DisplayContextMenu( Point location, Control parent )
			{
				// Command states are refreshed before the menu is built so the menu shows current
				// enabled states.
				OnAppIdleUIUpdate();
				CommandArray cmdArray = GetViewCommands( true );
				MainFrm.CommandUI.CreatePopupMenuFromCommands( location, parent, cmdArray );
			}

			/// <summary>Handles the double clicked event triggered by the view to allow users to trigger edits.</summary>
			/// <param name="id">Identifier of the element that was double clicked.</param>
			internal void DoubleClicked( Guid id )
			{
				// Send a left button down event because it is known to trigger a select and then edit (with specific data fields, not just import data).
				UserInput mouseInfo = new UserInput()
				{
					LeftButtonDown = true,
					ViewType = this.ViewType,
					EventDetails = UserInput.InputEvent.NonRenderWindowInput,
					SelectedEntityIDs = new List< Guid >() { id },
				};

				// These two flags always need to be provided to ensure edit dialogs get shown.
				mouseInfo.Details |= UserInput.InputDetails.DoubleClick;
				// Only the double-clicked element is used, even when more rows are selected.
				mouseInfo.UseFirstEntityOnly = true;

				// Carefully apply modifier keys just like the system does normally.
				if ( ( Control.ModifierKeys & Keys.Shift ) != 0 )
					mouseInfo.Details |= UserInput.InputDetails.ShiftIsDown;
				if ( ( Control.ModifierKeys & Keys.Control ) != 0 )
					mouseInfo.Details |= UserInput.InputDetails.ControlIsDown;
				if ( ( Control.ModifierKeys & Keys.Alt ) != 0 )
					mouseInfo.Details |= UserInput.InputDetails.AltIsDown;

				// Send it off!
				MouseButton( mouseInfo );
			}
			#endregion

			#region Overloaded Event Handlers
			/// <summary>Raises the <see cref="E:System.Windows.Forms.Control.VisibleChanged"/> event.</summary>
			/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
			protected override void OnVisibleChanged( EventArgs e )
			{
				base.OnVisibleChanged( e );

				// Don't execute this if the ViewRouter hasn't been initialized yet.
				if ( ( Visible == true ) && ( ViewRouter != null ) )
				{
					// Initialize runs before UpdateData so a set-up put off while hidden is done
					// before the data is fetched.
					Initialize();
					UpdateData();
				}
			}
			#endregion

			#region ISecondaryView Members
			IViewRouter ISecondaryView.ActiveTabViewRouter
			{
				get
				{
					BaseView mainView = MainFrm.ActiveView;
					return ( mainView != null ) ? mainView.ViewRouter : null;
				}
			}

			ViewType ISecondaryView.ActiveTabViewType
			{
				get
				{
					IViewRouter activeTabViewRouter = ( this as ISecondaryView ).ActiveTabViewRouter;
					// With no active tab router this falls back to this view's own reported type.
					return ( activeTabViewRouter != null ) ? activeTabViewRouter.ViewType : this.ViewType;
				}
			}

			/// <summary>
			/// Always SearchNView, whatever view is active, unlike the ViewType property.
			/// </summary>
			ViewType ISecondaryView.ActualViewType { get { return ViewType.SearchNView; } }
			#endregion // ISecondaryView Members
 	}
}
