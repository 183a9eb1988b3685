/*
 * Builds the top node of the settings dialog, with child containers for core groups, custom
 * groups, dockable views and filters, added in that order. It creates one "create dockable view"
 * action and hands it to the core and custom group containers, whose items can then raise it. The
 * handler turns the chosen group into a dockable view with a unique name. It adds that view to the
 * dockable view container, marked as new.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.UI
{
  internal class DisplaySnVDialogContainer : PropertyGridListContainer
  {
    #region Members

    DisplaySnVCoreGroupContainer coreGroupContainer;
    DisplaySnVCustomGroupContainer customGroupContainer;
    DisplaySnVDockableViewContainer dockableViewContainer;
    DisplaySnVFilterContainer filterContainer;

    /// <summary>
    /// Action list shared by both group containers; filled by Initialize.
    /// </summary>
    List<ObjectAction> _customChildrenActions = null;
    ObjectAction _createDockableView = null;

    #endregion

    #region Accessors

    [System.ComponentModel.Browsable(false)]
    public DisplaySnVCoreGroupContainer CoreGroupContainer { get { return coreGroupContainer; } }

    [System.ComponentModel.Browsable(false)]
    public DisplaySnVCustomGroupContainer CustomGroupContainer { get { return customGroupContainer; } }

    [System.ComponentModel.Browsable(false)]
    public DisplaySnVDockableViewContainer DockableViewContainer { get { return dockableViewContainer; } }

    [System.ComponentModel.Browsable(false)]
    public DisplaySnVFilterContainer FilterContainer { get { return filterContainer; } }

    #endregion

    #region Constructor

    public DisplaySnVDialogContainer(IEnumerable<ModelDataGroupKey> coreGroups, IEnumerable<ModelDataGroupKey> customGroups, IEnumerable<ModelDataGroupKey> dockableViews, IEnumerable<SearchAndViewFilter> filters)
    {
      // Must run first: the action list passed to the group containers below is null until
      // Initialize fills it.
      Initialize();
      coreGroupContainer = new DisplaySnVCoreGroupContainer(coreGroups, _customChildrenActions);
      // Custom groups also receive the core groups, which supply their list of choices.
      customGroupContainer = new DisplaySnVCustomGroupContainer(customGroups, coreGroups, _customChildrenActions);
      dockableViewContainer = new DisplaySnVDockableViewContainer(dockableViews);
      filterContainer = new DisplaySnVFilterContainer(filters);
      this.Add(coreGroupContainer);
      this.Add(customGroupContainer);
      this.Add(dockableViewContainer);
      this.Add(filterContainer);
    }

    #endregion

    /// <summary>
    /// The context item decides the new view's group types; any other item type leaves newProps
    /// null, and nothing is added.
    /// </summary>
    private void ActionHandler_CreateDockableView(IDisplayProperties context, IDisplayProperties container)
    {
      DisplaySnVDockableViewProperties newProps = null;
      if (context is DisplaySnVCoreGroupProperties)
      {
        DisplaySnVCoreGroupProperties coreGroup = context as DisplaySnVCoreGroupProperties;
        // The name is made unique against the non-deleted names already in the dockable view
        // container.
        string newName = UniqueNameHelper.MakeUniqueNewName(coreGroup.GroupKey.GroupName, dockableViewContainer.GetAllPropertyNames());
        newProps = new DisplaySnVDockableViewProperties(new ModelDataGroupKey(coreGroup.GroupKey.GroupTypes, newName), dockableViewContainer);
      }
      else if (context is DisplaySnVCustomGroupProperties)
      {
        DisplaySnVCustomGroupProperties customGroup = context as DisplaySnVCustomGroupProperties;
        string newName = UniqueNameHelper.MakeUniqueNewName(customGroup.Name, dockableViewContainer.GetAllPropertyNames());
        // A null key means a custom group that has not been saved yet.
        if (customGroup.GroupKey == null)
        {
          // With a selection, the view takes the selected groups; with none, it takes the core
          // type of every item in the core group container.
          if (customGroup.SelectedGroups.Any())
          {
            newProps = new DisplaySnVDockableViewProperties(new ModelDataGroupKey(customGroup.SelectedGroups.ToArray(), newName), dockableViewContainer);
          }
          else
          {
            // Clone all the core groups
            List<Shared.ModelDataGroup> coreGroups = new List<Shared.ModelDataGroup>();
            // Each child of the core group container is cast to core group properties.
            foreach (DisplaySnVCoreGroupProperties cgProp in CoreGroupContainer)
            {
              coreGroups.Add(cgProp.GroupKey.CoreGroupType);
            }

            newProps = new DisplaySnVDockableViewProperties(new ModelDataGroupKey(coreGroups.ToArray(), newName), dockableViewContainer);
          }
        }
        else
        {
          // A saved group with an empty selection falls back to the types stored in its key.
          if (customGroup.SelectedGroups.Any())
          {
            newProps = new DisplaySnVDockableViewProperties(new ModelDataGroupKey(customGroup.SelectedGroups.ToArray(), newName), dockableViewContainer);
          }
          else
          {
            newProps = new DisplaySnVDockableViewProperties(new ModelDataGroupKey(customGroup.GroupKey.GroupTypes, newName), dockableViewContainer);
          }
        }
        
        // Only custom groups pass their flag on; a view made from a core group keeps whatever its
        // new key gives.
        newProps.AutoExpandGroups = customGroup.AutoExpandGroups;
      }

      if (newProps != null)
      {
        // Actions are set before the view joins the container, and the added event fires only once
        // it is a member.
        newProps.PropertyState = LormeNix.DisplayProperties.DisplayPropertiesState.New;
        dockableViewContainer.SetDefaultActions(newProps);
        dockableViewContainer.Add(newProps);
        dockableViewContainer.TriggerItemAdded(newProps);
      }
    }

    private void Initialize()
    {
      // Holds a single action, shared by every group item that receives this list.
      _customChildrenActions = new List<ObjectAction>();
      _createDockableView = new ObjectAction(Strings.Text(Strings.ID.DisplaySnVDisplay_CreateDockableView),
        ActionType.View,
        new ObjectActionTriggeredEventHandler(ActionHandler_CreateDockableView));

      _customChildrenActions.Add(_createDockableView);
    }

    #region IDisplayProperties

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return Strings.Text(Strings.ID.DisplaySnVCategory_Contents); }
    }

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return DisplayPropertyName; }
    }

    #endregion
  }
}
