using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using LormeNix.Utilities.Configuration;

namespace LormeNix.DisplayProperties
{
  /// <summary>
  ///   Represents a single Action that appears on the menus of the property grid, included is the event that should be
  ///   fired when the action is called
  /// </summary>
  [Serializable]
  public class ObjectAction
  {
    /// <summary>
    ///   Name of the Action (and is what will show up in the menu). Also, this name corresponds to the name that you give
    ///   your attribute setting in the configuration file.
    /// </summary>
    private string _name;

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    /// <summary>
    ///   <b>Optional:</b> If you wish to assign an object to this action that will be passed to the event when it is
    ///   triggered. You can assign this property directly after instantiating the object and are done with it. The event can
    ///   only get to this object through the IDisplayProperties interface else you will need to cast the object to your
    ///   specific type.
    ///   The object must be serializable
    /// </summary>
    private object associatedObject;

    public object AssociatedObject
    {
      get { return associatedObject; }
    }

    /// <summary>
    ///   Holds the final state of this action (used only for ActionType.List)
    /// </summary>
    private bool selected;

    public bool Selected
    {
      get { return selected; }
    }

    /// <summary>
    ///   This event is triggered when the associated menu item is selected from the parent PropertyGridExt Control.
    ///   The actual raising of the event is actually done in the control when it receives the MenuItem Click event.
    ///   The control figures out which action was fired from the click event of the menu item.
    ///   The Event is only triggered if it is assigned something (i.e. an event handler).
    /// </summary>
    private event ObjectActionTriggeredEventHandler Triggered;

    /// <summary>
    ///   This event is triggered when the associated menu item is selected from the parent PropertyGridExt Control
    /// </summary>
    private event ObjectActionSelectedTriggeredEventHandler TriggeredWithSelected;

    /// <summary>
    ///   This event is triggered when the associated menu item is selected from the parent PropertyGridExt Control
    /// </summary>
    private event ObjectActionGridItemSelectedTriggeredEventHandler TriggeredWithGridItemSelected;

    /// <summary>
    ///   This event is triggered when the selection list for the property has changed
    /// </summary>
    private event ObjectActionSelectionListChangedTriggeredEventHandler TriggeredSelectionChanged;

    /// <summary>
    ///   This event is triggered when the the action is is associated with an object and also has been assigned an Associated
    ///   Object (i.e. the use of the AssociatedObject property
    /// </summary>
    private event ObjectActionAssociatedObjectTriggeredEventHandler TriggeredAssociatedObject;

    /// <summary>
    ///   This event is triggered when the action takes priority over what the properties should be shown at the top level
    /// </summary>
    private event ObjectActionUpdatePropertiesTreeTriggeredEventHandler TriggeredUpdatePropertiesTree;

    /// <summary>
    ///   <b>Optional:</b> Use this event if your action will require a user to select an object on screen and then the action
    ///   will act on the selected object.
    /// </summary>
    public static event NotifyObjectActionTriggeredEvent NotifyObjectActionTriggeredEvent;

    /// <summary>
    ///   <b>Optional:</b> Use this event if your action will require a user to select an item in the
    ///   property grid and then execute an action on the selected property.
    /// </summary>
    public static event NotifyObjectActionGridItemSelectedTriggeredEvent NotifyObjectActionGridItemSelectedTriggeredEvent;

    /// <summary>
    ///   <b>Optional:</b> Use this event if your action requires the user to display a list of items that can
    ///   be checked or a related banner set of items that can be checked. The banner set assumed to be a full
    ///   list of the available items
    /// </summary>
    public static event NotifyObjectActionSelectionListChangedTriggeredEvent NotifyObjectActionSelectionListChangedTriggeredEvent;

    /// <summary>
    ///   <b>Optional:</b> Use this event if your action associates an object with this action via the AssociatedObject
    ///   property.
    /// </summary>
    public static event NotifyObjectActionAssociatedObjectTriggeredEvent NotifyObjectActionAssociatedObjectTriggeredEvent;

    /// <summary>
    ///   <b>Optional:</b> Use this event if your action results in a change to the property tree
    /// </summary>
    public static event NotifyObjectActionUpdatePropertiesTreeTriggeredEvent NotifyObjectActionUpdatePropertiesTreeTriggeredEvent;

    /// <summary>
    ///   <b>Optional:</b> Use this event if your action requires a user to select a file. This event will return the full
    ///   path the selected file
    /// </summary>
    public static event NotifyObjectActionSelectedTriggeredEvent NotifyObjectActionSelectedTriggeredEvent;

    /// <summary>
    ///   ID that identifies this action
    /// </summary>
    private int id;

    public int ActionID
    {
      get { return id; }
      set { id = value; }
    }

    /// <summary>
    ///   Weather the action is displayed enabled or displayed as disabled
    /// </summary>
    private bool enabled;

    public bool Enabled
    {
      get { return enabled; }
      set { enabled = value; }
    }

    /// <summary>
    /// By default, focus returns to the grid after the action runs. Set this to false to keep focus
    /// elsewhere.
    /// </summary>
    private bool setFocusToGridAfterAction = true;

    public bool SetFocusToGridAfterAction
    {
      get { return setFocusToGridAfterAction; }
      set { setFocusToGridAfterAction = value; }
    }

    /// <summary>
    ///   Instructs the component to reload the property page after this action has occurred
    /// </summary>
    private bool reloadPropertyGridAfterAction;

    public bool ReloadPropertyGridAfterAction
    {
      get { return reloadPropertyGridAfterAction; }
      set { reloadPropertyGridAfterAction = value; }
    }

    /// <summary>
    ///   The type of action this is
    /// </summary>
    private ActionType action;

    public ActionType Action
    {
      get { return action; }
      set { action = value; }
    }

    /// <summary>
    ///   The type of common operation this object action mimics
    /// </summary>
    private CommonActionOperation commonOperationType;

    public CommonActionOperation CommonOperation
    {
      get { return commonOperationType; }
      set { commonOperationType = value; }
    }

    /// <summary>
    ///   The type of object this is targeted for
    /// </summary>
    private TargetObjectType targetObject;

    public TargetObjectType TargetObject
    {
      get { return targetObject; }
      set { targetObject = value; }
    }

    /// <summary>
    ///   The image that gets displayed if we have an image
    /// </summary>
    private Image actionImage;

    public Image DisplayImage
    {
      get { return actionImage; }
      set { actionImage = value; }
    }

    /// <summary>
    ///   Quick check to see if the object action has sub actions
    /// </summary>
    public bool HasSubActions
    {
      // Sub actions count only for ContextMenu actions. A null or empty array also means there are
      // none.
      get { return ((action == ActionType.ContextMenu) && (subActions != null) && (subActions.Length != 0)); }
    }

    /// <summary>
    ///   Holds an array of sub actions
    /// </summary>
    private ObjectAction[] subActions;

    public ObjectAction[] SubActions
    {
      get { return subActions; }
      set { subActions = value; }
    }

    /// <summary>
    ///   Generic Trigger method (Used with id's like previous version)
    ///   The way this optimally works is the PropertyGridExt control hooks into a static event (NotifyTriggered), when the user
    ///   calls
    ///   Action.TriggerEvent(...) (which calls NotifyTriggered with a "this"). Since the PropertyGridExt hooked into the
    ///   NotifiyTriggered event, it
    ///   has the ability to check whether the "sender" is one of its ObjectActions that it is displaying, and if so it can the
    ///   call
    ///   the action's Triggered method with all the right parameters.
    ///   The Triggered event will only be attempted to be fired if it has an event attached to it and nothing attached to the
    ///   NotifyTriggered event
    /// </summary>
    /// <returns>True if the action actually fired, False if nothing happened</returns>
    public bool TriggerEvent(IDisplayProperties selectedObject, IDisplayPropertiesTree container, PropertyDescriptor selectedPropertyGridItem)
    {
      // Only one kind of handler runs per call, checked in this order: associated object, selected
      // property, then plain. An action built with one constructor has only that kind set.
      if (TriggeredAssociatedObject != null)
      {
        // Pop the event off so that we can see what the overridden behavior is
        if (NotifyObjectActionAssociatedObjectTriggeredEvent != null)
        {
          // Fire the static method for overriding
          NotifyObjectActionAssociatedObjectTriggeredEvent(this, selectedObject, container, AssociatedObject);
        }

        // The static notification, which is shared by every ObjectAction, fires before this
        // instance's own handler. Both run when both are attached.
        TriggeredAssociatedObject(selectedObject, container, AssociatedObject);
        return true;
      }

      if (TriggeredWithSelected != null)
      {
        // Pop the event off so that we can see what the overridden behavior is
        if (NotifyObjectActionSelectedTriggeredEvent != null)
        {
          // Fire the static method for overriding
          NotifyObjectActionSelectedTriggeredEvent(this, selectedObject, container, selectedPropertyGridItem);
        }

        // This is a different method to handle the case where the action triggered also has
        // to have a selection check (select box, Add Pads, etc) from the user
        TriggeredWithSelected(selectedObject, container, selectedPropertyGridItem);
        return true;
      }

      if (Triggered != null)
      {
        // Pop the event off so that we can see what the overridden behavior is
        if (NotifyObjectActionTriggeredEvent != null)
        {
          // Fire the static method for overriding
          NotifyObjectActionTriggeredEvent(this, selectedObject, container);
        }

        Triggered(selectedObject, container);
        return true;
      }

      // False means this action has no handler of any kind that this overload dispatches to.
      return false;
    }

    /// <summary>
    ///   Generic Trigger method that also includes a list of selected objects and the source property
    ///   (The way this optimally works is the PropertyGridExt control hooks into a static event
    ///   (NotifyTriggered), when the user calls
    ///   Action.TriggerEvent(...) (which calls NotifyTriggered with a "this"). Since the PropertyGridExt hooked into the
    ///   NotifiyTriggered event, it
    ///   has the ability to check whether the "sender" is one of its ObjectActions that it is displaying, and
    ///   if so it can the call
    ///   the action's Triggered method with all the right parameters.
    ///   The Triggered event will only be attempted to be fired if it has an event attached to it and nothing an event attached
    ///   to the
    ///   NotifyTriggered event)
    /// </summary>
    /// <returns>True if the action actually fired, False if nothing happened</returns>
    public bool TriggerEvent(IDisplayProperties selectedObject, IDisplayPropertiesTree container, PropertyDescriptor selectedProperty, PropertyGridArgs selectedPropertyGridItems)
    {
      // The grid-item handler has top priority in this overload. The remaining checks repeat the
      // order of the three-argument overload, with the single property passed to the
      // selected-property handler.
      if (TriggeredWithGridItemSelected != null)
      {
        // Pop the event off so that we can see what the overridden behavior is
        if (NotifyObjectActionGridItemSelectedTriggeredEvent != null)
        {
          // Fire the static method for overriding
          NotifyObjectActionGridItemSelectedTriggeredEvent(this, selectedObject, container, selectedPropertyGridItems);
        }

        // This is a different method to handle the case where the action triggered also has
        // to have a selection check (select box, Add Pads, etc) from the user
        TriggeredWithGridItemSelected(selectedObject, container, selectedPropertyGridItems);
        return true;
      }

      if (TriggeredAssociatedObject != null)
      {
        // Pop the event off so that we can see what the overridden behavior is
        if (NotifyObjectActionAssociatedObjectTriggeredEvent != null)
        {
          // Fire the static method for overriding
          NotifyObjectActionAssociatedObjectTriggeredEvent(this, selectedObject, container, AssociatedObject);
        }

        TriggeredAssociatedObject(selectedObject, container, AssociatedObject);
        return true;
      }

      if (TriggeredWithSelected != null)
      {
        // Pop the event off so that we can see what the overridden behavior is
        if (NotifyObjectActionSelectedTriggeredEvent != null)
        {
          // Fire the static method for overriding
          NotifyObjectActionSelectedTriggeredEvent(this, selectedObject, container, selectedProperty);
        }

        TriggeredWithSelected(selectedObject, container, selectedProperty);
        return true;
      }

      if (Triggered != null)
      {
        // Pop the event off so that we can see what the overridden behavior is
        if (NotifyObjectActionTriggeredEvent != null)
        {
          // Fire the static method for overriding
          NotifyObjectActionTriggeredEvent(this, selectedObject, container);
        }

        Triggered(selectedObject, container);
        return true;
      }

      // False means no handler of any of the four kinds was attached.
      return false;
    }

    /// <summary>
    ///   Routine called when a user changes the items of the banner or checkbox list
    /// </summary>
    public void TriggerEvent(PropertyGridComplexListStyle gridStyle)
    {
      // If no selection-changed handler is attached, nothing happens, and the static notification
      // is not raised either.
      if (TriggeredSelectionChanged != null)
      {
        // Pop the event off so that we can see what the overridden behavior is
        if ((NotifyObjectActionSelectionListChangedTriggeredEvent != null))
        {
          // Fire the static method for overriding
          NotifyObjectActionSelectionListChangedTriggeredEvent(this, gridStyle, AssociatedObject);
        }

        TriggeredSelectionChanged(gridStyle, AssociatedObject);
      }
    }

    /// <summary>
    ///   This event is fired when an action is called that resides at the root of the properties tree
    ///   meaning that any action assigned to the base properties results in a complete change of what the
    ///   object shows
    /// </summary>
    public IDisplayPropertiesTree TriggeredUpdatePropertiesTreeEvent()
    {
      // The static notification fires first. The instance handler's return value then becomes the
      // new properties tree.
      if (TriggeredUpdatePropertiesTree != null)
      {
        // Pop the event off so that we can see what the overridden behavior is
        if (NotifyObjectActionUpdatePropertiesTreeTriggeredEvent != null)
        {
          // Fire the static method for overriding
          NotifyObjectActionUpdatePropertiesTreeTriggeredEvent(this);
        }

        return TriggeredUpdatePropertiesTree();
      }

      // A null return means this action supplies no replacement tree.
      return null;
    }

    /// <summary>
    ///   Simple constructor used mainly used to get constructors of this class when serializing and desearializing. This is a work around
    ///   for getting dynamic delegates to be passed into binary process tied with not being able to set delegates after building an instance.
    /// </summary>
    public ObjectAction(string name, ActionType act, ObjectActionTriggeredEventHandler handler, bool isEnabled, int actionID)
    {
      _name = name;
      // Only the plain Triggered handler is set here, so TriggerEvent reaches it only when no
      // handler with higher priority exists.
      Triggered += handler;
      action = act;
      enabled = isEnabled;
      id = actionID;
    }

    /// <summary>
    ///   Simple constructor used mainly used to get constructors of this class when serializing and desearializing. This is a work around
    ///   for getting dynamic delegates to be passed into binary process tied with not being able to se delegates after building an instance.
    /// </summary>
    public ObjectAction(string name, ActionType act, ObjectActionTriggeredEventHandler handler, bool isEnabled)
      : this(name, act, handler, isEnabled, 0)
    {
    }

    /// <summary>
    ///   Simple constructor used mainly used to get constructors of this class when serializing and desearializing. This is a work around
    ///   for getting dynamic delegates to be passed into binary process tied with not being able to se delegates after building an instance.
    /// </summary>
    public ObjectAction(string name, ActionType act, ObjectActionTriggeredEventHandler handler)
      : this(name, act, handler, true)
    {
    }

    /// <summary>
    ///   Instantiates the class with a Common Action Type
    /// </summary>
    /// <param name="name">Text that displays in the menus</param>
    /// <param name="act">The ActionType</param>
    /// <param name="handler">Your event handler for when this action has been fired</param>
    /// <param name="commonActionType">The Common Action Type of this action</param>
    public ObjectAction(string name, ActionType act, ObjectActionTriggeredEventHandler handler, CommonActionOperation commonActionType)
      : this(name, act, handler)
    {
      commonOperationType = commonActionType;
    }

    /// <summary>
    ///   Public constructor that allows you to instantiate (dynamically too) that does not allow you to associate a specific
    ///   object to this event. If
    ///   you want to pass along an object that you want to do something with in your event, set the AssociatedObject property
    ///   after instantiating. Setting this
    ///   property after instantiating does not fire an event of any sort of fire the ObjectActionAssociatedObjectEvent.
    /// </summary>
    /// <param name="name">Text that displays in the menus</param>
    /// <param name="act">The ActionType</param>
    /// <param name="handler">Your event handler for when this action has been fired</param>
    public ObjectAction(string name, ActionType act, ObjectActionUpdatePropertiesTreeTriggeredEventHandler handler)
    {
      // Like the other single-purpose constructors, this one makes the action enabled with id 0.
      enabled = true;
      id = 0;
      _name = name;
      TriggeredUpdatePropertiesTree += handler;
      action = act;
    }

    /// <summary>
    ///   Copy constructor
    /// </summary>
    /// <param name="oa">ObjectAction for copy</param>
    public ObjectAction(ObjectAction oa)
    {
      _name = oa._name;
      // The handler delegates are copied as they are, so the copy and the original invoke the same
      // subscribers.
      Triggered = oa.Triggered;
      TriggeredAssociatedObject = oa.TriggeredAssociatedObject;
      TriggeredSelectionChanged = oa.TriggeredSelectionChanged;
      TriggeredWithSelected = oa.TriggeredWithSelected;
      TriggeredWithGridItemSelected = oa.TriggeredWithGridItemSelected;
      TriggeredUpdatePropertiesTree = oa.TriggeredUpdatePropertiesTree;
      associatedObject = oa.associatedObject;
      action = oa.action;
      enabled = oa.enabled;
      id = oa.id;
      subActions = oa.subActions;
    }

    /// <summary>
    ///   Overridden constructor to instantiate a selected type action
    /// </summary>
    /// <param name="name">The name of the action</param>
    /// <param name="act">The action type</param>
    /// <param name="handler">The handler to notify</param>
    public ObjectAction(string name, ActionType act, ObjectActionSelectedTriggeredEventHandler handler)
    {
      _name = name;
      // Only the selected-property handler is set. The grid-item overload of TriggerEvent still
      // reaches it after its own higher-priority checks.
      TriggeredWithSelected += handler;
      action = act;
      enabled = true;
      id = 0;
    }

    /// <summary>
    ///   Overridden constructor to instantiate a selected type action that exposes a PropertyDescriptor
    ///   that is selected in the Property Grid (used by the Force Property Update settings
    /// </summary>
    /// <param name="name">The name of the action</param>
    /// <param name="act">The action type</param>
    /// <param name="handler">The handler to notify</param>
    public ObjectAction(string name, ActionType act, ObjectActionGridItemSelectedTriggeredEventHandler handler)
    {
      _name = name;
      TriggeredWithGridItemSelected += handler;
      action = act;
      enabled = true;
      id = 0;
    }

    /// <summary>
    ///   Overridden constructor to instantiate a selected list action
    /// </summary>
    /// <param name="name">The name of the action</param>
    /// <param name="act">The action type</param>
    /// <param name="handler">The handler to notify</param>
    /// <param name="associatedObject">The object to associate this action with</param>
    /// <param name="selected">The state of the checkbox to set</param>
    public ObjectAction(string name, ActionType act, ObjectActionSelectionListChangedTriggeredEventHandler handler, object associatedObject, bool selected)
    {
      _name = name;
      // This is the only constructor that sets the checked state, and that state is reported
      // through Selected.
      TriggeredSelectionChanged += handler;
      action = act;
      this.associatedObject = associatedObject;
      enabled = true;
      id = 0;
      this.selected = selected;
    }

    /// <summary>
    ///   Overridden constructor to instantiate an associated object action
    /// </summary>
    /// <param name="name">The name of the action</param>
    /// <param name="act">The action type</param>
    /// <param name="handler">The handler to notify</param>
    /// <param name="associatedObject">The object to associate this action with</param>
    public ObjectAction(string name, ActionType act, ObjectActionAssociatedObjectTriggeredEventHandler handler,
                        object associatedObject)
    {
      _name = name;
      // The associated-object handler outranks the selected-property and plain handlers in both
      // TriggerEvent overloads.
      TriggeredAssociatedObject += handler;
      action = act;
      this.associatedObject = associatedObject;
      enabled = true;
      id = 0;
    }

    /// <summary>
    ///   Does a search down the tree of actions to find a matching action
    /// </summary>
    /// <param name="action">The name of the action to find</param>
    /// <param name="matchedAction">The action that matched the action name</param>
    /// <returns>True if the action was found, otherwise; False</returns>
    public bool FindAction(ObjectAction action, out ObjectAction matchedAction)
    {
      // Use this here in case we wan to move the function up to the OactionCollection
      matchedAction = null;

      // First test me
      if ((Name == action.Name) && (TargetObject == action.TargetObject))
      {
        // A match needs both the same Name and the same TargetObject. Identity and ActionID are
        // not compared.
        matchedAction = this;
        return true;
      }

      // Then test my children
      if (HasSubActions)
      {
        // The search is depth-first, and the first match found in sub action order wins.
        foreach (ObjectAction oa in subActions)
        {
          if (oa.FindAction(action, out matchedAction))
          {
            return true;
          }
        }
      }

      // Didn't find it
      return false;
    }
  }

  /// <summary>
  ///   Maintains a collection of ObjectActions that are displayed in the PropertyGrid as menus with specific items.
  /// </summary>
  [Serializable]
  public class ObjectActionCollection : CollectionBase
  {
    /// <summary>
    ///   Public method that adds an Object Action
    /// </summary>
    /// <param name="a">this one to add</param>
    /// <returns>index of the new action</returns>
    public int Add(ObjectAction a)
    {
      return List.Add(a);
    }

    /// <summary>
    ///   Add a range of actions
    /// </summary>
    /// <param name="objectActions">Several actions to add</param>
    public void AddRange(ObjectActionCollection objectActions)
    {
      foreach (ObjectAction ret in objectActions)
      {
        List.Add(ret);
      }
    }

    /// <summary>
    ///   Add a range of actions
    /// </summary>
    /// <param name="objectActions">Several actions to add</param>
    public void AddRange(ObjectAction[] objectActions)
    {
      foreach (ObjectAction ret in objectActions)
      {
        List.Add(ret);
      }
    }

    /// <summary>
    ///   Public method that adds an Object Action and updates it's Enabled state
    /// </summary>
    /// <param name="a">this one to add</param>
    /// <param name="isEnabled">weather the action should be enabled or not</param>
    /// <returns>index of the new action</returns>
    public int AddAndEnable(ObjectAction a, bool isEnabled)
    {
      // The passed action itself is modified before it is added, not a copy of it.
      a.Enabled = isEnabled;
      return List.Add(a);
    }

    /// <summary>
    ///   Gets a ObjectAction, based on the index
    /// </summary>
    /// <param name="index">The location of the object</param>
    /// <returns>The ObjectAction at that location</returns>
    public ObjectAction GetItem(int index)
    {
      return (ObjectAction)List[index];
    }

    /// <summary>
    ///   Find's a common action by type
    /// </summary>
    /// <param name="commonActionType">The common action type to search for</param>
    /// <returns>The action</returns>
    public ObjectAction GetCommonAction(CommonActionOperation commonActionType)
    {
      // This returns the first action with the requested common operation, or null when none has
      // it.
      ObjectAction act = null;
      foreach (ObjectAction found in this)
      {
        if (found.CommonOperation == commonActionType)
        {
          act = found;
          break;
        }
      }

      return act;
    }

    /// <summary>
    ///   [] is easier than calling Get
    /// </summary>
    /// <param name="index">Index of the element you want to work with</param>
    /// <returns>ObjectAction</returns>
    public ObjectAction this[int index]
    {
      get { return GetItem(index); }
    }
  }
}
