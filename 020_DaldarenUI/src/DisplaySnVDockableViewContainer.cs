/*
 * Holds the dockable views shown in the dialog, building one properties item per key and attaching
 * copy and delete actions to each. The two actions are static, so all items share them. Each
 * constructor rebuilds them, and SetDefaultActions attaches whichever were built last. A copy gets
 * a unique copy name and joins as a new item. Deletion only marks an item, so it stays in the list
 * but drops out of the name checks.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;
using System.Collections;
using System.Collections.Generic;

namespace Daldaren.UI
{
  internal class DisplaySnVDockableViewContainer : PropertyGridListContainer
  {
    #region Actions

    static ObjectAction _copyDockableView = null;
    static ObjectAction _deleteDockableView = null;

    #endregion

    public DisplaySnVDockableViewContainer(IEnumerable<ModelDataGroupKey> dockableViews)
    {
      Initialize();
      foreach (ModelDataGroupKey key in dockableViews)
      {
        DisplaySnVDockableViewProperties viewProps = new DisplaySnVDockableViewProperties(key, this);
        SetDefaultActions(viewProps);
        Add(viewProps);
      }
    }

    /// <summary>
    /// Static, so it reaches the container through its parameter rather than through this.
    /// </summary>
    private static void ActionHandler_CopyDockableView(IDisplayProperties context, IDisplayProperties container)
    {
      DisplaySnVDockableViewProperties dvViewProps = context as DisplaySnVDockableViewProperties;
      DisplaySnVDockableViewContainer dvContainer = container as DisplaySnVDockableViewContainer;

      // Uses the copy-name helper rather than the new-name one, checked against non-deleted names.
      string newName = UniqueNameHelper.MakeUniqueCopyName(dvViewProps.Name, dvContainer.GetAllPropertyNames());
      // The copy takes the source key's group types under the new name.
      DisplaySnVDockableViewProperties newProps = new DisplaySnVDockableViewProperties(new ModelDataGroupKey(dvViewProps.GroupKey.GroupTypes, newName), dvContainer);
      newProps.PropertyState = LormeNix.DisplayProperties.DisplayPropertiesState.New;
      dvContainer.SetDefaultActions(newProps);
      dvContainer.Add(newProps);
      dvContainer.TriggerItemAdded(newProps);
    }

    private static void ActionHandler_DeleteDockableView(IDisplayProperties context, IDisplayProperties container)
    {
      DisplaySnVDockableViewProperties dvViewProps = context as DisplaySnVDockableViewProperties;
      DisplaySnVDockableViewContainer dvContainer = container as DisplaySnVDockableViewContainer;

      // The item is marked rather than removed, so GetAllPropertyNames skips it and its name
      // becomes free again.
      dvViewProps.PropertyState = LormeNix.DisplayProperties.DisplayPropertiesState.Deleted;
      dvContainer.TriggerItemDeleted(dvViewProps);
    }

    private void Initialize()
    {
      _copyDockableView = new ObjectAction(Strings.Text(Strings.ID.DisplaySnVDisplay_CopyCustomDockableView),
        ActionType.View,
        new ObjectActionTriggeredEventHandler(ActionHandler_CopyDockableView));
      _deleteDockableView = new ObjectAction(Strings.Text(Strings.ID.DisplaySnVDisplay_DeleteCustomDockableView),
        ActionType.View,
        new ObjectActionTriggeredEventHandler(ActionHandler_DeleteDockableView));
    }

    public void SetDefaultActions(DisplaySnVDockableViewProperties displayDockableView)
    {
      // Clearing first keeps repeated calls from adding the actions twice.
      displayDockableView.Actions.Clear();
      displayDockableView.Actions.Add(_copyDockableView);
      displayDockableView.Actions.Add(_deleteDockableView);
    }

    /// <summary>
    /// Collects the display names of items not marked deleted, including the item being renamed;
    /// the name helpers use this list to check uniqueness.
    /// </summary>
    public ArrayList GetAllPropertyNames()
    {
      ArrayList nameList = new ArrayList();
      foreach (DisplayPropertiesBase dvProp in this)
      {
        if (dvProp.PropertyState != LormeNix.DisplayProperties.DisplayPropertiesState.Deleted)
          nameList.Add(dvProp.DisplayPropertyName);
      }
      return nameList;
    }

    #region IDisplayProperties

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return DisplayPropertyName; }
    }

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return Strings.Text(Strings.ID.DisplaySnVDisplay_CustomDockableViews); }
    }

    #endregion
  }
}
